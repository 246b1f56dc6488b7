using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Raises OnSelected with itself and the new state whenever its Toggle changes.
/// </summary>
[RequireComponent(typeof(Toggle))]
public abstract class TogglableBehaviour<T> : MonoBehaviour where T : TogglableBehaviour<T>
{
	public UnityEvent<T, bool> OnSelected = new UnityEvent<T, bool>();

	Toggle toggle;

	public Toggle Toggle
	{
		get
		{
			if (toggle == null)
			{
				toggle = GetComponent<Toggle>();
				toggle.onValueChanged.AddListener(on => OnSelected.Invoke((T)this, on));
			}
			return toggle;
		}
	}

	void Awake()
	{
		toggle = Toggle;
	}
}
