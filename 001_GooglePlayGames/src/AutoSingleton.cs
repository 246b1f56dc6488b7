using UnityEngine;

/// <summary>
/// A singleton made on first use, on a GameObject of its own that outlives scene loads.
/// </summary>
public abstract class AutoSingleton<T> : MonoBehaviour where T : AutoSingleton<T>
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public static bool Exists
	{
		get { return instance != null; }
	}
}
