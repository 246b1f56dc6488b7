using UnityEngine;

/// <summary>
/// Base of the game's definition assets, loaded from Resources.
/// </summary>
public class RenrivanObject<T> : ScriptableObject where T : RenrivanObject<T>
{
}
