using UnityEngine.SceneManagement;

/// <summary>
/// AsyncSceneLoader passes through the empty Waiting scene between two scenes, so that the old
/// scene is gone before the next one loads; listeners of persistent objects are dropped there and
/// registered again when the next scene has loaded.
/// </summary>
public static class Scenes
{
	public const string Waiting = "Waiting";

	public static bool IsWaiting(int level)
	{
		return SceneManager.GetSceneByBuildIndex(level).name == Waiting;
	}
}
