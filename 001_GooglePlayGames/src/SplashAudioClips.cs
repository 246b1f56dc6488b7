/*
 * At Start, plays the assigned music through AudioManager, and does nothing if no clip is set.
 */
using UnityEngine;

public class SplashAudioClips : ManualSingleton<SplashAudioClips>
{
    public AudioClip Music;

    void Start()
    {
        if (Music != null)
        {
            AutoSingleton<AudioManager>.Instance.PlayMusic(Music);
        }
    }
}
