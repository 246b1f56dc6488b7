using UnityEngine;

/// <summary>
/// Logging whose message is the concatenation of its parts.
/// </summary>
public static class DebugEx
{
	public static void LogWarningCat(params object[] parts)
	{
		Debug.LogWarning(string.Concat(parts));
	}

	public static void LogErrorCat(params object[] parts)
	{
		Debug.LogError(string.Concat(parts));
	}
}
