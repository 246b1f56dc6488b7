using UnityEngine;

/// <summary>
/// Plays one music track at a time and any number of effects. Whether music and effects are
/// enabled is kept in PlayerPrefs; disabled music keeps playing muted, so enabling it resumes.
/// </summary>
public class AudioManager : AutoSingleton<AudioManager>
{
	private const string MusicEnabledKey = "MusicEnabled";
	private const string EffectsEnabledKey = "EffectsEnabled";

	private AudioSource music;
	private AudioSource effects;

	void Awake()
	{
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		music.mute = !IsMusicEnabled();
		effects = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// The track already playing goes on rather than starting again.
	/// </summary>
	public void PlayMusic(AudioClip clip)
	{
		if (music.clip == clip && music.isPlaying)
			return;

		music.clip = clip;
		music.Play();
	}

	public void StopMusic()
	{
		music.Stop();
	}

	public void PauseMusic()
	{
		music.Pause();
	}

	public void ResumeMusic()
	{
		music.UnPause();
	}

	public void PlayEffect(AudioClip clip)
	{
		if (IsEffectsEnabled())
			effects.PlayOneShot(clip);
	}

	public bool IsMusicEnabled()
	{
		return PlayerPrefs.GetInt(MusicEnabledKey, 1) == 1;
	}

	public void SetMusicEnabled(bool enabled)
	{
		PlayerPrefs.SetInt(MusicEnabledKey, enabled ? 1 : 0);
		music.mute = !enabled;
	}

	public bool IsEffectsEnabled()
	{
		return PlayerPrefs.GetInt(EffectsEnabledKey, 1) == 1;
	}

	public void SetEffectsEnabled(bool enabled)
	{
		PlayerPrefs.SetInt(EffectsEnabledKey, enabled ? 1 : 0);
	}
}
