/*
 * Item holding one value; SetValue stores it and calls the subclass's Refresh.
 */
using UnityEngine;

public abstract class IPrefabCollectionItem : MonoBehaviour
{
	public object Value {
		get;
		private set;
	}

	public void SetValue(object value) {
		Value = value;
		Refresh();
	}

	public abstract void Refresh();
}
