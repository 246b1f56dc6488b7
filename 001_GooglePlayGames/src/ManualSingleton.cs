using UnityEngine;

/// <summary>
/// A singleton placed in the scene by hand: the instance registers itself in Awake, and Instance
/// is null while none exists (before its Awake, or once it has been destroyed).
/// </summary>
public abstract class ManualSingleton<T> : MonoBehaviour where T : ManualSingleton<T>
{
	private static T instance;

	public static T Instance
	{
		get { return instance != null ? instance : null; }
	}

	public static bool Exists
	{
		get { return instance != null; }
	}

	public static T Create()
	{
		instance = new GameObject(typeof(T).Name).AddComponent<T>();
		return instance;
	}

	public static void Destroy()
	{
		if (instance != null)
			Destroy(instance.gameObject);
		instance = null;
	}

	protected virtual void Awake()
	{
		instance = (T)this;
	}
}
