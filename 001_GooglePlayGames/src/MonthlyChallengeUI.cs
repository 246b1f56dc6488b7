/*
 * Fills one challenge row with either a practice challenge set directly or a monthly challenge
 * looked up by index from the challenge service. A practice challenge, when set, takes priority
 * over the index. While enabled, the row re-renders on the service's update and active-selection
 * events. A countdown to the monthly challenge's end ticks about once a second, and only when all
 * eight digit images are assigned. The button either starts the practice challenge or marks the
 * monthly one active and opens its progress view.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using privivan.gameLobbyLib;

public class MonthlyChallengeUI : MonoBehaviour
{
		/// <summary>
		/// Stays -1 until SetChallengeIndex is called, and is passed to GetChallenge as it is.
		/// </summary>
		public int ChallengeIndex = -1;
		public UIText TitleText;
		public UIText DesciptionText;
		public UIText ButtonText;
		public TeamBadge ChallengeBadge;
		public Image DaysUnitsImage;
		public Image DaysTensImage;
		public Image HoursUnitsImage;
		public Image HoursTensImage;
		public Image MinutesUnitsImage;
		public Image MinutesTensImage;
		public Image SecondsUnitsImage;
		public Image SecondsTensImage;

		/// <summary>
		/// Created on the first enable that has all countdown images, then run again on each later
		/// enable.
		/// </summary>
		Motion refreshTime;
		MonthlyChallenge monthlyChallenge;
		DateTime endTime;
		PracticeChallenge practiceChallenge;

		bool CountdownImagesAvailable ()
		{
				return DaysUnitsImage != null && DaysTensImage != null &&
				HoursUnitsImage != null && HoursTensImage != null &&
				MinutesUnitsImage != null && MinutesTensImage != null &&
				SecondsUnitsImage != null && SecondsTensImage != null;
		}

		public void SetChallengeIndex (int index)
		{
				ChallengeIndex = index;
				// Clears any practice challenge so Refresh takes the monthly branch.
				practiceChallenge = null;
				// If challenges are not loaded yet, the OnChallengesUpdated subscription made in
				// OnEnable renders the row once they arrive.
				if (ManualSingleton<ChallengeService>.Instance.ChallengesAvailable)
						Refresh ();
		}

		public void SetPracticeChallenge (PracticeChallenge practiceChallenge)
		{
				this.practiceChallenge = practiceChallenge;
				Refresh ();
		}

		void OnEnable ()
		{
				ManualSingleton<ChallengeService>.Instance.OnChallengesUpdated += Refresh;
				ManualSingleton<ChallengeService>.Instance.OnActiveChallengeSelected += Refresh;
				if (ManualSingleton<ChallengeService>.Instance.ChallengesAvailable || practiceChallenge != null)
						Refresh ();

				if (CountdownImagesAvailable ()) {
						if (refreshTime == null) {
								refreshTime = new Motion ();
								refreshTime.Sample ((float time) => {
										RefreshTime ();
										return new WaitForSeconds (1.0f);
								});
						}
						refreshTime.Run (this);
				}
		}

		void OnDisable ()
		{
				if (ManualSingleton<ChallengeService>.Instance != null) {
						ManualSingleton<ChallengeService>.Instance.OnChallengesUpdated -= Refresh;
						ManualSingleton<ChallengeService>.Instance.OnActiveChallengeSelected -= Refresh;
				}
		}

		public void Refresh ()
		{
				// The row is made active even when the monthly lookup below returns null.
				gameObject.SetActive (true);
				if (practiceChallenge != null) {
						TitleText.text = practiceChallenge.title;
						DesciptionText.text = practiceChallenge.description;
						ButtonText.text = Language.Get ("BUTTON_PLAY");
						ChallengeBadge.Show (practiceChallenge);
				} else {
						monthlyChallenge = ManualSingleton<ChallengeService>.Instance.GetChallenge (ChallengeIndex);
						if (monthlyChallenge == null)
								return;
						// The end time string is parsed on every refresh, so a malformed value
						// throws here. It is UTC and kept as UTC.
						endTime = DateTime.Parse (monthlyChallenge.endTime, null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
						TitleText.text = monthlyChallenge.title;
						DesciptionText.text = monthlyChallenge.description;
						if (ButtonText != null)
								ButtonText.text = Language.Get ("BUTTON_VIEW");
						ChallengeBadge.Show (monthlyChallenge);
						if (CountdownImagesAvailable ())
								RefreshTime ();
				}
		}

		void RefreshTime ()
		{
				// There is nothing to count down until Refresh has loaded a monthly challenge.
				if (monthlyChallenge == null)
						return;
				// The digits come from the whole-unit parts of the span, e.g. 1 day 3:04:05 left
				// gives 1, 3, 4 and 5; days above 99 or a negative span after the end reach Digits
				// unchanged.
				TimeSpan timeLeft = endTime - DateTime.UtcNow;
				Digits.SetTwoDigitNumber (DaysUnitsImage, DaysTensImage, timeLeft.Days);
				Digits.SetTwoDigitNumber (HoursUnitsImage, HoursTensImage, timeLeft.Hours);
				Digits.SetTwoDigitNumber (MinutesUnitsImage, MinutesTensImage, timeLeft.Minutes);
				Digits.SetTwoDigitNumber (SecondsUnitsImage, SecondsTensImage, timeLeft.Seconds);

		}

		public void ShowChallengeProgress ()
		{
				// Practice rows start the match directly, while monthly rows select the challenge
				// and open its progress view.
				if (practiceChallenge != null)
						AutoSingleton<MatchMaking>.Instance.StartChallenge (practiceChallenge);
				else {
						ManualSingleton<ChallengeService>.Instance.ActiveChallenge = monthlyChallenge;
						((LobbyNavigation)ManualSingleton<SceneNavigation>.Instance).ShowChallengeMatchProgress ();
				}
		}


		public void StartChallenge ()
		{
				AutoSingleton<MatchMaking>.Instance.StartChallenge (monthlyChallenge);
		}
}
