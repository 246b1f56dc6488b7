using UnityEngine;

/// <summary>
/// A look that can be applied to a GameObject, and optionally to its children.
/// </summary>
public abstract class UIStyle : MonoBehaviour
{
	public abstract void Apply(GameObject gameObject, bool applyToChildren);
}
