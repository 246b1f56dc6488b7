using UnityEngine;

/// <summary>
/// Once the user has played enough games (practice left out), asks once to rate the game in the
/// store, and later once to take the survey; that the question was asked is kept in PlayerPrefs.
/// </summary>
public static class CheckAndAskRateUs
{
	private const int RateUsGames = 5;
	private const int SurveyGames = 10;

	public static void Check()
	{
		Ask("RATEUS", RateUsGames, "https://play.google.com/store/apps/details?id=com.example.gameapp");
	}

	public static void CheckSurvey()
	{
		Ask("SURVEY", SurveyGames, "http://www.sportsapp.example/survey");
	}

	/// <summary>
	/// Uses the keys TITLE_name, BODY_name and BUTTON_name; the left button declines.
	/// </summary>
	static void Ask(string name, int games, string url)
	{
		if (PlayerPrefs.GetInt("Asked" + name, 0) == 1 || UserProgressService.GetNumNonPracticeGamesPlayed() < games)
			return;

		PlayerPrefs.SetInt("Asked" + name, 1);
		ManualSingleton<QuestionDialog>.Instance.Show(Language.Get("BODY_" + name), Language.Get("BUTTON_LATER"), Language.Get("BUTTON_" + name),
			(answer) =>
			{
				ManualSingleton<QuestionDialog>.Instance.Hide();
				if (answer == 1)
					Application.OpenURL(url);
			}, Language.Get("TITLE_" + name));
	}
}
