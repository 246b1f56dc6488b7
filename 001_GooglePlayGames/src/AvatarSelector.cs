/*
 * Avatar catalogue loaded lazily from the Resources asset "AvatarDefinitions". The first access
 * through any static accessor runs EnsureLoaded, which puts premium definitions in the locked list
 * and the rest in the unlocked list, and indexes all of them by Id. The lists are static and
 * shared, and Unlock moves an entry from locked to unlocked. Lookups by string or int fall back to
 * the first definition when the id is unknown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AvatarDefinition : RenrivanObject<AvatarDefinition>
{
    public Sprite Foreground;
    public Color defaultFgCol = new Color(1, 1, 1, 1);
    public Action onChanged;
    public int Id;
    public int Price;
    public int FullPrice;
    public bool Premium = true;

    /// <summary>
    /// Unity calls OnValidate after inspector edits; this passes the event on to onChanged when a
    /// listener is set.
    /// </summary>
    void OnValidate()
    {
        if (onChanged != null)
            onChanged();
    }
}

public class AvatarDefinitions : RenrivanObject<AvatarDefinitions>
{
    [SerializeField]
    Sprite defaultBackground;
    [SerializeField]
    private AvatarDefinition[] definitions;

    static AvatarDefinitions instance = null;
    static List<AvatarDefinition> unlocked = new List<AvatarDefinition>();
    static List<AvatarDefinition> locked = new List<AvatarDefinition>();
    static Dictionary<int, AvatarDefinition> byID = new Dictionary<int, AvatarDefinition>();

    public static List<AvatarDefinition> Unlocked
    {
        get
        {
            EnsureLoaded();
            return unlocked;
        }
    }

    public static List<AvatarDefinition> Locked
    {
        get
        {
            EnsureLoaded();
            return locked;
        }
    }

    public static Sprite DefaultBackground
    {
        get { EnsureLoaded(); return instance.defaultBackground; }
    }

	static void EnsureLoaded()
	{
		if (instance == null)
		{
			instance = Resources.Load<AvatarDefinitions>("AvatarDefinitions");
			foreach (AvatarDefinition def in instance.definitions)
			{
				if (def.Premium)
					locked.Add(def);
				else
					unlocked.Add(def);

				// A duplicate Id makes Dictionary.Add throw, which stops the load partway through.
				byID.Add(def.Id, def);
			}
		}
	}

    public static int Count
    {
        get
        {
            EnsureLoaded();
            return instance.definitions.Length;
        }
    }

    public static AvatarDefinition GetDef(string id)
    {
        int number = 0;
        // Text that does not parse, such as "abc", becomes id 0 and is then looked up like any
        // other id.
        if (!int.TryParse(id, out number))
            number = 0;

        return GetDef(number);
    }

    public static AvatarDefinition GetDef(int id)
    {
        EnsureLoaded();
        AvatarDefinition def;
        if (!byID.TryGetValue(id, out def))
            def = instance.definitions[0];

        return def;
    }

    /// <summary>
    /// Definitions not in the locked list are ignored, so calling this again does not add
    /// duplicates.
    /// </summary>
    public static void Unlock(AvatarDefinition def)
    {
        if (locked.Contains(def))
        {
            unlocked.Add(def);
            locked.Remove(def);
        }
    }

    public static void SetPrice(AvatarDefinition def, int price, int fullPrice)
    {
        def.Price = price;
        def.FullPrice = fullPrice;
    }
}
