/*
 * Draws a fractional user rank as two stacked fill bars between the current rank and the next,
 * with a signed change label placed at the moving edge. When the post-match outcome is ready it
 * shows the old rank. Two seconds later it animates, through a lazily built Motion, from the old
 * rank held by the post-match navigation to the user's current rank. Refresh redraws on user
 * updates but stays idle during an animation and, outside ImmediateMode, until one has finished.
 * The integer part of a rank picks the ranks shown and the fraction sets the fill.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using privivan.gameLobbyLib;
using static privivan.MatchSupport.Tactics;

public class TeamRankProgressBar : ManualSingleton<TeamRankProgressBar>
{
	public static Action OnRanksReady;

	public Image LowerProgressBar;
	public Image UpperProgressBar;

	public TeamRank FromRank;
	public TeamRank ToRank;

	public UIText UIProgressAmountText;

	public Team.Types TeamType = Team.Types.Local;

	public bool ImmediateMode;

	private Motion rankAnimation;
	private bool isAnimating;
	// animation state
	private bool haveAnimated; // keep track if weve animated since entering rank
	/// <summary>
	/// The last change passed to SetDeltaText; PositionText reads its sign to choose which edge the
	/// label follows.
	/// </summary>
	private float delta;
	private float finalRank;
	private int finalRankInt;
	private int lastLowerRank = -1;
	private bool triggerAnimRequired;     // used when we have a rank change
	public bool showTestAnimation; // used for testing animation without rank change

	public Motion Animation
	{
		get
		{
			// Built on first use; its first step marks the animation as running, and its last step
			// clears that and records that an animation has played, which Refresh depends on.
			if (rankAnimation == null)
			{
				rankAnimation = new Motion();

				rankAnimation.Name = "TeamRankProgressBar Animation";
				rankAnimation.First(() =>
				{
					isAnimating = true;
				});
				rankAnimation.Then(() =>
				{
					isAnimating = false;
					haveAnimated = true;
				});
			}

			return rankAnimation;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		PostMatchNavigation.OnOutcomeReady(StartPostMatchAnimation);
	}

	void OnDestroy()
	{
		// Awake registers through OnOutcomeReady; this removes the same handler from onOutcomeSafe
		// when the bar is destroyed.
		PostMatchNavigation.onOutcomeSafe -= StartPostMatchAnimation;
	}

	void Start()
	{
		var teamLoader = Team.GetLoader(TeamType);
		teamLoader.OnUserUpdated += Refresh;

		// base data
		if (teamLoader.UserAvailable)
		{
			Refresh();
		}
	}

	public void StartPostMatchAnimation()
	{
		// Test mode stops the post-match flow from overriding the display.
		if (showTestAnimation) return;

		haveAnimated = false;

		Team team = Team.Get(TeamType);

		float oldUserRank = 0;
		float newUserRank = 0;

		if (team.UserAvailable)
		{
			oldUserRank = newUserRank = team.User.userRank;	// get current rank
		}

		if (ManualSingleton<SceneNavigation>.Instance is PostMatchNavigation)
		{
			// Without the post-match scene both ranks equal the current rank, so there is no
			// change to show.
			oldUserRank = ((PostMatchNavigation)ManualSingleton<SceneNavigation>.Instance).UserOldRank;
		}

		InitDisplay(oldUserRank, newUserRank);

		ApplicationEvents.Instance.DelayedAction(2f, Animate);
	}

	public void InitDisplay(float oldRank, float newRank)
	{
		// The argument later passed to InNormalizedTime is 0.1 / |change|, so a change of 0.25
		// gives 0.4.
		float rankChange = newRank - oldRank;

		SetDeltaText(rankChange);

		int oldUserRankInt = Mathf.FloorToInt(oldRank);
		finalRankInt = Mathf.FloorToInt(newRank);
		finalRank = newRank;

		if (oldRank < newRank)
		{
			// A gain first shows both the old rank and the target; a loss or no change shows only
			// the old rank until Animate runs.
			Show(oldRank, newRank);
		}
		else
		{
			Show(oldRank, oldRank); // dont show any change
		}

		// Ignore time scale so that it plays back at a constant rate using the SampleRate
		Animation.InNormalizedTime(1f / (Mathf.Abs(rankChange) / 0.10f));

		if (OnRanksReady != null)
		{
			OnRanksReady();
		}
	}

	private void Refresh()
	{
		if (isAnimating) return;

		Team team = Team.Get(TeamType);

		if (!team.UserAvailable) return;

		float oldRank = finalRank;

		// When finalRank is negative, the start falls back to the post-match old rank, or to the
		// current rank.
		if (oldRank < 0)
		{
			oldRank = team.User.userRank;
			if (ManualSingleton<SceneNavigation>.Instance is PostMatchNavigation)
			{
				oldRank = ((PostMatchNavigation)ManualSingleton<SceneNavigation>.Instance).UserOldRank;
			}
		}

		// ImmediateMode shows the current rank with no change; otherwise the bar is redrawn,
		// holding finalRank, only once an animation has finished.
		if (ImmediateMode)
		{
			Show(team.User.userRank, team.User.userRank);
		}
		else if (haveAnimated)
		{
			Show(oldRank, oldRank);
		}
	}

	private void Animate()
	{
		Team team = Team.Get(TeamType);

		if (!team.UserAvailable) return;

		float oldRank = team.User.userRank;
		float newRank = team.User.userRank;

		if (ManualSingleton<SceneNavigation>.Instance is PostMatchNavigation)
		{
			oldRank = ((PostMatchNavigation)ManualSingleton<SceneNavigation>.Instance).UserOldRank;
		}

		Animate(oldRank, newRank);
	}

	private void Animate(float oldRank, float newRank)
	{
		float delta = newRank - oldRank;

		// Ignore time scale so that it plays back at a constant rate using the SampleRate
		Animation.InNormalizedTime(1f / (Mathf.Abs(delta) / 0.10f));

		SetDeltaText(delta);

		// Equal ranks are drawn once and start no Motion.
		if (oldRank == newRank)
		{
			Show(oldRank, newRank);
			return;
		}

		// On a gain the lower fill sweeps from old to new under a fixed target; on a loss Show
		// swaps the arguments, so the lower fill shrinks from old to new while the upper stays at
		// the old rank.
		if (delta > 0)
		{
			Animation.Sample((time) =>
			{
				Show(Mathf.Lerp(oldRank, newRank, time), newRank);
				return null;
			});
		}
		else
		{
			Animation.Sample((time) =>
			{
				Show(oldRank, Mathf.Lerp(oldRank, newRank, time));
				return null;
			});
		}

		Animation.Run(ApplicationEvents.Instance, 0);
	}

	private void SetDeltaText(float rankChange)
	{
		if (UIProgressAmountText == null) return;

		delta = rankChange;

		if (rankChange < 0)
		{
			// Changes are shown as hundredths: a change of 0.237 reads "+24", -0.05 reads "-5",
			// and no change clears the label.
			UIProgressAmountText.text = (rankChange * 100f).ToString("F0");
		}
		else if (rankChange > 0)
		{
			UIProgressAmountText.text = "+" + (rankChange * 100f).ToString("F0");
		}
		else
		{
			UIProgressAmountText.text = string.Empty;
		}
	}

	// the 5f value is the pixel distance from the pg edge or the end point
	private void PositionText(float lowerRank, float upperRank)
	{
		if (UIProgressAmountText == null) return;

		int lowerRankInt = Mathf.FloorToInt(lowerRank);

		// not sure how this should be handled, just force the top rank bar to be the next rank value.
		if (upperRank > lowerRankInt + 1)
		{
			// Caps the upper bound at the next whole rank: a lower of 3.4 and an upper of 4.7
			// become fractions 0.4 and 1.0.
			upperRank = lowerRankInt + 1;
		}

		float lowerFraction = lowerRank - lowerRankInt;
		float upperFraction = upperRank - lowerRankInt;

		lastLowerRank = lowerRankInt;

		float rank;
		if (delta < 0)
		{
			rank = lowerFraction;
		}
		else
		{
			rank = upperFraction;
		}

		RectTransform text = UIProgressAmountText.GetComponent<RectTransform>();
		RectTransform container = (RectTransform)UIProgressAmountText.transform.parent;

		float width = container.rect.width;
		int pixelDist = 5;

		// The label sits at the moving edge. On a loss it goes 5 px right of the lower fill and is
		// left-aligned; otherwise it goes 5 px left of the upper fill and is right-aligned. With a
		// 400 px container and an upper fraction of 0.6, that is 235.
		float posOffset = rank * width + (delta < 0 ? pixelDist : -pixelDist);

		TextMeshProUGUI textComponent = UIProgressAmountText.GetComponent<TextMeshProUGUI>();
		float width2 = textComponent.preferredWidth + pixelDist;

		// Keeps the whole label inside the container when the edge is too close to the side the
		// text extends toward.
		if (delta > 0 && posOffset < width2)
		{
			posOffset = width2;
		}
		else if (delta < 0 && posOffset > width - width2)
		{
			posOffset = width - width2;
		}

		text.offsetMin = text.offsetMax = new Vector2(posOffset, 0.5f);
		textComponent.alignment = delta < 0 ? TextAlignmentOptions.Left : TextAlignmentOptions.Right;
	}

	private void Show(float oldRank, float newRank)
	{
		float delta = newRank - oldRank;

		float lowerRank = oldRank;
		float upperRank = newRank;

		if (delta < 0)
		{
			lowerRank = newRank;
			upperRank = oldRank;
		}

		int lowerRankInt = Mathf.FloorToInt(lowerRank);
		int upperRankInt = Mathf.FloorToInt(upperRank);
		float lowerFraction = lowerRank - lowerRankInt;
		// Both fractions are measured from the lower whole rank, so the bars share that rank's
		// span; for example, 3.2 to 3.7 gives 0.2 and 0.7.
		float upperFraction = upperRank - lowerRankInt;

		PositionText(lowerRank, upperRank);

		if (LowerProgressBar != null)
		{
			LowerProgressBar.fillAmount = lowerFraction;
			LowerProgressBar.color = TeamRank.GetRankColor(lowerRankInt);
		}
		if (UpperProgressBar != null)
		{
			UpperProgressBar.fillAmount = upperFraction;
		}

		// Any exception from the two rank widgets is discarded, leaving the bar fills already set
		// above.
		try
		{
			FromRank.Show(lowerRankInt);	// in case its rank 0, just to catch issue
			ToRank.Show(lowerRankInt + 1);
		}
		catch (Exception)
		{

		}
	}

	public static float GetRankDelta()
	{
		// Always reads the local team, whatever TeamType an instance uses, and returns 0 when
		// there is no user or no post-match scene.
		Team team = Team.Get(Team.Types.Local);

		if (!team.UserAvailable) return 0f;

		float newRank = team.User.userRank;
		float oldRank = newRank;

		if (ManualSingleton<SceneNavigation>.Instance is PostMatchNavigation)
		{
			oldRank = ((PostMatchNavigation)ManualSingleton<SceneNavigation>.Instance).UserOldRank;
		}

		return newRank - oldRank;
	}
}
