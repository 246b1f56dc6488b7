/*
 * Keeps one instantiated Prefab child for each value a subclass's GetValues yields, and tracks a
 * selected and a default value. Start calls Refresh, which reuses existing items in order, creates
 * more as needed and destroys extras. Select and Default store their value and make every item
 * refresh itself; Select raises OnValueSelected first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A generic abstract Class that handles an array of classes, which can be instantiated
/// </summary>
public abstract class IPrefabCollection<I> : MonoBehaviour where I : IPrefabCollectionItem
{
	public event Action OnValueSelected;

	public object SelectedValue {
		get;
		private set;
	}

	public object DefaultValue {
		get;
		private set;
	}

	public I Prefab;
	private List<I> Items = new List<I>();

	protected virtual void Start()
	{
		this.Refresh();
	}

	public void Clear()
	{
		for (int i = 0; i < Items.Count; i++)
		{
			var item = Items[i];
			Destroy(item.gameObject);
		}
		Items.Clear();
	}

	public void Refresh()
	{
		int index = 0;
		// Items are matched to values by position, so a reordered value list reassigns existing
		// items instead of recreating them.
		foreach (var value in GetValues())
		{
			if (index < Items.Count)
			{
				var item = Items[index];
				item.SetValue(value);
			}
			else
			{
				Items.Add(Create(value));
			}
			index++;
		}
		while (index < Items.Count)
		{
			var item = Items[index];
			Destroy(item.gameObject);
			Items.RemoveAt(index);
		}
	}

	private I Create(object value)
	{
		var item = Instantiate(this.Prefab);

		item.transform.SetParent(this.transform);
		item.transform.localScale = Vector3.one;
		// Runs before SetValue so that whatever a subclass sets up here is in place when the
		// item's first Refresh runs.
		this.OnItemCreated(item);

		item.SetValue(value);

		return item;
	}

	protected virtual void OnItemCreated(I item)
	{
		// Empty
	}

	public virtual void Select(object value)
	{
		SelectedValue = value;

		if (OnValueSelected != null)
		{
			OnValueSelected();
		}

		foreach (var item in Items)
		{
			item.Refresh();
		}
	}

	public virtual void Default(object value) {
		DefaultValue = value;

		foreach (var item in Items)
		{
			item.Refresh();
		}
	}

	protected abstract IEnumerable GetValues();

	public I GetSelectedItem() {
		foreach (var item in Items)
		{
			if (object.Equals(item.Value, SelectedValue))
			{
				return item;
			}
		}
		return null;
	}
}
