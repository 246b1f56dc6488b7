/*
 * ScriptableObject asset holding the client, game lobby and match support version strings.
 */
using UnityEngine;

public class InternalSettings : ScriptableObject
{
    public string ClientVersion = "x.x.x.x";
    public string gameLobbyVersion = "x.x.x.x";
    public string matchSupportVersion = "x.x.x.x";
}
