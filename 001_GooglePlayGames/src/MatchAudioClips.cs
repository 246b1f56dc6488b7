/*
 * Holds the match sound clips that the commentary plays. On Start it plays Music through
 * AudioManager, or stops any music when no Music clip is assigned.
 */
using UnityEngine;

public class MatchAudioClips : ManualSingleton<MatchAudioClips>
{
	public AudioClip Music;
	public AudioClip GameWon;
	public AudioClip GameLost;
	public AudioClip GoalScore;
	public AudioClip Crowd;
	public AudioClip WhistleStart;
	public AudioClip WhistleEnd;

	private void Start()
	{
		if (Music != null)
		{
			AutoSingleton<AudioManager>.Instance.PlayMusic(Music);
		}
		else
		{
			AutoSingleton<AudioManager>.Instance.StopMusic();
		}
	}
}
