using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A toggle tab of an enum collection; closing it (toggle off) applies the changes made in it.
/// </summary>
[RequireComponent(typeof(Toggle))]
public abstract class Tab : EnumPrefabCollectionItem
{
	protected virtual void Start()
	{
		GetComponent<Toggle>().onValueChanged.AddListener(OnToggle);
	}

	protected virtual void OnToggle(bool enabled)
	{
		if (!enabled)
			ApplyChanges();
	}

	protected abstract void ApplyChanges();
}
