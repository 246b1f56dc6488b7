/*
 * A leaderboard tab tied to one SELECTION_CHOICE. It shows as selected whenever
 * Leaderboards.Choice matches, on enable and on each Leaderboards update, and clicking it sets
 * that choice.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using UnityEngine.UI;

public class LeaderboardChoice : MonoBehaviour {

    public LeaderBoardChoices.SELECTION_CHOICE choice;

    private SelectableStyler styler;
			private SelectableStyleProvider styleProvider;

			void Awake()
			{
				AutoSingleton<Leaderboards>.Instance.OnUpdated += Refresh;
				styler = GetComponent<SelectableStyler>();
				styleProvider = GetComponentInParent<SelectableStyleProvider>();

				// The label key is "LBCHOICE_" plus the uppercased choice name, for example
				// "LBCHOICE_ENDLESSRUN".
				styler.UINameText.text = Language.Get("LBCHOICE_" + choice.ToString().ToUpper());
			}

    public void OnEnable()
    {
			Refresh();
    }

			void Refresh()
			{
				styler.Toggle(styleProvider, AutoSingleton<Leaderboards>.Instance.Choice == choice );
		}

    public void SetChoice()
    {
			AutoSingleton<Leaderboards>.Instance.Choice = choice;
    }
}
