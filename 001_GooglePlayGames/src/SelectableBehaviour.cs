using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Raises OnSelected with itself when the Button on its GameObject is clicked.
/// </summary>
public abstract class SelectableBehaviour<T> : MonoBehaviour where T : SelectableBehaviour<T>
{
	public UnityEvent<T> OnSelected = new UnityEvent<T>();

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() => OnSelected.Invoke((T)this));
	}
}
