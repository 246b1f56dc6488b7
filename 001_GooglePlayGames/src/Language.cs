using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, read from Resources/Language.txt: one KEY=Text a line (the text runs to the
/// end of the line, \n in it is a line break; lines without '=' are skipped). A key missing from
/// the table is shown as itself. An enum value's key is its type name and value in upper case,
/// e.g. WAITINGFOR_LOGGING_IN, with an optional suffix: MESSAGE_STATUS_ACCEPTED_TITLE.
/// </summary>
public static class Language
{
	private static Dictionary<string, string> texts;

	public static void Init()
	{
		texts = new Dictionary<string, string>();
		TextAsset table = Resources.Load<TextAsset>("Language");
		if (table == null)
			return;

		foreach (string line in table.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
				texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
	}

	public static bool Has(string key)
	{
		if (texts == null)
			Init();
		return texts.ContainsKey(key);
	}

	public static string Get(string key, params object[] args)
	{
		string text = Has(key) ? texts[key] : key;
		return args.Length == 0 ? text : string.Format(text, args);
	}

	/// <summary>
	/// The text of an enum value, also called as value.GetEnum().
	/// </summary>
	public static string GetEnum(this Enum value, string suffix = null)
	{
		return GetEnum((object)value, suffix);
	}

	/// <summary>
	/// Enum values held as object (e.g. a collection's selected value) come here.
	/// </summary>
	public static string GetEnum(object value, string suffix = null)
	{
		return Get(GetEnumIconID(value) + (suffix == null ? string.Empty : "_" + suffix));
	}

	/// <summary>
	/// The value's key, which also names its icon sprite.
	/// </summary>
	public static string GetEnumIconID(object value)
	{
		return (value.GetType().Name + "_" + value).ToUpper();
	}
}
