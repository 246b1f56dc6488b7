using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene by way of the Waiting scene, with the waiting UI up meanwhile when asked. Without
/// autoDestroy the loader stays after loading, until WebRequestHandler has handed out the last
/// request predicted for the new scene.
/// </summary>
public class AsyncSceneLoader : MonoBehaviour
{
	/// <summary>
	/// Set by the test scenes, which must stay loaded.
	/// </summary>
	public static bool NeverLoadScene;

	public static void LoadLevel(string name, bool autoDestroy, bool showWaiting)
	{
		AsyncSceneLoader loader = new GameObject("AsyncSceneLoader").AddComponent<AsyncSceneLoader>();
		DontDestroyOnLoad(loader.gameObject);
		loader.StartCoroutine(loader.Load(name, autoDestroy, showWaiting));
	}

	IEnumerator Load(string name, bool autoDestroy, bool showWaiting)
	{
		WaitingManager waiting = AutoSingleton<WaitingManager>.Instance;
		if (showWaiting)
			waiting.Add(WaitingFor.UNLOADING_CURRENT_SCENE);
		yield return SceneManager.LoadSceneAsync(Scenes.Waiting);

		if (showWaiting)
		{
			waiting.Add(WaitingFor.LOADING_NEXT_SCENE);
			waiting.Remove(WaitingFor.UNLOADING_CURRENT_SCENE);
		}
		yield return SceneManager.LoadSceneAsync(name);

		if (showWaiting)
			waiting.Remove(WaitingFor.LOADING_NEXT_SCENE);
		if (autoDestroy)
			Destroy(gameObject);
	}
}
