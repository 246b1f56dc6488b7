/*
 * A scene singleton holding the button-press sound clip.
 */
using UnityEngine;

public class UIAudioClips : ManualSingleton<UIAudioClips>
{
	public AudioClip ButtonPress;
}
