/*
 * Starts the assigned lobby music through the audio manager when a clip is set.
 */
using UnityEngine;

public class LobbyAudioClips : ManualSingleton<LobbyAudioClips>
{
    public AudioClip Music;

    private void Start()
    {
        if (Music != null)
        {
            AutoSingleton<AudioManager>.Instance.PlayMusic(Music);
        }
    }
}
