/*
 * Badge catalogue and decal sprites, loaded lazily from the Resources asset "BadgeDefinitions". On
 * first access, EnsureLoaded puts a definition in the unlocked list when AvailiableAtStart is set,
 * otherwise in the shop list when it is Premium. It also indexes every definition by Id. The lists
 * are static and shared by all callers. GetDef falls back to the first definition for unknown ids,
 * and GetDecal clamps indices into the decal array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BadgeDefinition : RenrivanObject<BadgeDefinition>
{
    public UnityEngine.Sprite layer1;
    public UnityEngine.Sprite layer2;
    public UnityEngine.Sprite layer3;
    public UnityEngine.Vector2 emblemAnchor = new UnityEngine.Vector2(0.5f, 0.5f);
    public float emblemScale = 1f;
    public System.Action onChanged;
    public int Id;
    public bool AvailiableAtStart;
    public int FullPrice;
    public int Price;
    public bool Premium = true;

    void OnValidate()
    {
        if (onChanged != null)
            onChanged();
    }
}

public class BadgeDefinitions : RenrivanObject<BadgeDefinitions>
{
    [SerializeField]
    private BadgeDefinition[] definitions;

    [SerializeField]
    private UnityEngine.Sprite[] decals;

    static BadgeDefinitions instance = null;

    static List<BadgeDefinition> unlockedBadges = new List<BadgeDefinition>();
    static List<BadgeDefinition> shopBadges = new List<BadgeDefinition>();
    static Dictionary<int, BadgeDefinition> badgesByID = new Dictionary<int, BadgeDefinition>();

    public static List<BadgeDefinition> UnlockedBadges
    {
        get
        {
            EnsureLoaded();
            return unlockedBadges;
        }
    }

    public static BadgeDefinition[] AllBadges
    {
        get
        {
            EnsureLoaded();
            return instance.definitions;
        }
    }


    public static List<BadgeDefinition> ShopBadges
    {
        get
        {
            EnsureLoaded();
            return shopBadges;
        }
    }
    

	static void EnsureLoaded()
	{
		if (instance == null)
		{
			instance = Resources.Load<BadgeDefinitions>("BadgeDefinitions");
			foreach (BadgeDefinition def in instance.definitions)
			{
				// A badge that is neither available at start nor premium ends up in neither list,
				// but AllBadges and GetDef still reach it.
				if (def.AvailiableAtStart)
					unlockedBadges.Add(def);
                else if(def.Premium)
                    shopBadges.Add(def);

				// A duplicate Id makes Dictionary.Add throw, which stops the load partway through.
				badgesByID.Add(def.Id, def);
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

    public static BadgeDefinition GetDef(string id)
    {
        int number = 0;
        if (!int.TryParse(id, out number))
            number = 0;

        return GetDef(number);
    }

    public static BadgeDefinition GetDef(int id)
    {
        EnsureLoaded();
        BadgeDefinition def;
        if (!badgesByID.TryGetValue(id, out def))
            def = instance.definitions[0];

        return def;
    }

    /// <summary>
    /// Accepts any definition: it is added to the unlocked list once and removed from the shop
    /// list. A second call leaves both lists unchanged.
    /// </summary>
    public static void Unlock(BadgeDefinition def)
    {
        if (!unlockedBadges.Contains(def))
            unlockedBadges.Add(def);

        if (shopBadges.Contains(def))
            shopBadges.Remove(def);
    }

    public static int CountDecals
    {
        get
        {
            EnsureLoaded();
            return instance.decals.Length;
        }
    }

    public static Sprite GetDecal(string id)
    {
        int number = 0;
        if (!int.TryParse(id, out number))
            number = 0;

        return GetDecal(number);
    }

    public static Sprite GetDecal(int index)
    {
        EnsureLoaded();

        // Example: with 5 decals, -3 maps to index 0 and 9 maps to index 4. Non-numeric string ids
        // arrive here as 0.
        if (index < 0)
            index = 0;

        if (index >= instance.decals.Length)
            index = instance.decals.Length - 1;

        return instance.decals[index];
    }
}
