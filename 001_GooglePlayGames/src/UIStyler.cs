using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current styles of an element, at most one of each style type for the element and its
/// children (defaults) and one of each type per target object (pairs), and applies them.
/// </summary>
public class UIStyler : MonoBehaviour
{
	readonly List<UIStyle> defaults = new List<UIStyle>();
	readonly List<KeyValuePair<GameObject, UIStyle>> pairs = new List<KeyValuePair<GameObject, UIStyle>>();

	public void SwapOrAddDefault(UIStyle style)
	{
		if (style == null)
			return;
		defaults.RemoveAll(s => s.GetType() == style.GetType());
		defaults.Add(style);
	}

	public void SwapOrAddPair(GameObject target, UIStyle style)
	{
		if (style == null)
			return;
		pairs.RemoveAll(p => p.Key == target && p.Value.GetType() == style.GetType());
		pairs.Add(new KeyValuePair<GameObject, UIStyle>(target, style));
	}

	public void Apply()
	{
		foreach (UIStyle style in defaults)
			style.Apply(gameObject, true);
		foreach (var pair in pairs)
			pair.Value.Apply(pair.Key, false);
	}
}
