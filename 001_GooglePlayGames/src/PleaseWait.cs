/*
 * Shows a waiting indicator while WaitingManager reports a wait. OnEnable takes over WaitingDialog
 * and subscribes Show and Hide, and OnDisable releases both. Show starts a delay before the
 * fade-in, so short waits never appear. Update moves showing between 0 and 1 at rates set by the
 * fade durations, and UpdateFade applies it as alpha on the fade-in groups and as the inverse on
 * the fade-out groups. activeToggle stays on from Show until a fade-out reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class PleaseWait : MonoBehaviour
{
	public float delayBeforeShowing = 0.5f;
	public float fadeInDuration = 0.5f;
	public float fadeOutDuration = 0.25f;

	public CanvasGroup fadeInGroup;
	public CanvasGroup fadeOutGroup;
	public List<CanvasGroup> fadeInGroups;
	public List<CanvasGroup> fadeOutGroups;

	public GameObject activeToggle;
	public bool alsoSetActiveState;

	// 0 to 1
	float showing = 0;
	// 0, -1 or 1
	float delta = 0;
	/// <summary>
	/// Seconds still to wait before the fade starts.
	/// </summary>
	float delay = 0;

	void OnEnable()
	{
		showing = 0;
		delta = 0;
		activeToggle.SetActive(false);
		UpdateFade();

		ManualSingleton<WaitingDialog>.Instance.SetOverride(true);
		AutoSingleton<WaitingManager>.Instance.OnWaitChanged += Show;
		AutoSingleton<WaitingManager>.Instance.OnWaitFinished += Hide;
	}

	void OnDisable()
	{
		if (ManualSingleton<WaitingDialog>.Exists)
		{
			ManualSingleton<WaitingDialog>.Instance.SetOverride(false);
		}

		if (AutoSingleton<WaitingManager>.Exists)
		{
			AutoSingleton<WaitingManager>.Instance.OnWaitChanged -= Show;
			AutoSingleton<WaitingManager>.Instance.OnWaitFinished -= Hide;
		}
	}

	/// <summary>
	/// Adds the single inspector groups to the lists, so the lists must already exist.
	/// </summary>
	void Awake()
	{
		if (fadeOutGroup != null)
		{
			fadeOutGroups.Add(fadeOutGroup);
		}
		if (fadeInGroup != null)
		{
			fadeInGroups.Add(fadeInGroup);
		}
	}

	void Start()
	{
		if (delta == 0)
		{
			activeToggle.SetActive(false);
		}
	}

	void Show(string message = "")
	{
		delta = 1;
		activeToggle.SetActive(true);
		// if were not already showing, then start the delay
		if (showing == 0)
		{
			delay = delayBeforeShowing;
		}
	}

	void Hide()
	{
		// Hiding while still in the delay makes the next Update push showing below 0. It is then
		// clamped and the toggle is turned off.
		delta = -1;
		// set delay to zero or this might cause it to under run
		delay = 0;
	}


	void Update()
	{
		if (delay > 0)
		{
			delay -= Time.deltaTime;
		}
		else
		{
			// remove the delay
			delay = 0;
			// With delta 1, fadeInDuration 0.5 and a frame of 0.1 s, showing rises by 0.2.
			showing += Time.deltaTime * delta / (delta > 0 ? fadeInDuration : fadeOutDuration);
			if (delta < 0)
			{
				if (showing <= 0)
				{
					showing = 0;
					delta = 0;
					activeToggle.SetActive(false);
				}
			}
			else if (showing > 1)
			{
				showing = 1;
				delta = 0;
			}

			UpdateFade();
		}
	}

	void UpdateFade()
	{
        {
            // When alsoSetActiveState is set, fade-in groups are deactivated at zero and fade-out
            // groups at one.
            bool state = showing > 0;
            for (int i = 0; i < fadeInGroups.Count; i++)
            {
                fadeInGroups[i].alpha = showing;
                if (alsoSetActiveState && fadeInGroups[i].gameObject.activeSelf != state)
                {
                    fadeInGroups[i].gameObject.SetActive(state);
                }
            }
        }
        
        {
            bool state = showing < 1;
            for (int i = 0; i < fadeOutGroups.Count; i++)
            {
                fadeOutGroups[i].alpha = 1 - showing;
                if (alsoSetActiveState && fadeOutGroups[i].gameObject.activeSelf != state)
                {
                    fadeOutGroups[i].gameObject.SetActive(state);
                }
            }
        }
	}
}
