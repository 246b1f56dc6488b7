using UnityEngine;

/// <summary>
/// Marks where an instance of Prefab goes: it is created under this transform on Awake.
/// </summary>
public abstract class PrefabLocation<T> : MonoBehaviour where T : Component
{
	public T Prefab;

	void Awake()
	{
		if (Prefab != null)
			OnPrefabInstantiated(Instantiate(Prefab, transform, false));
	}

	protected virtual void OnPrefabInstantiated(T instance)
	{
	}
}
