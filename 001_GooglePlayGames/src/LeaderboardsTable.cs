/*
 * Shows Leaderboards results in a TableView with rows 70 units high, plus a trailing spinner row
 * while more pages remain. Start subscribes to updates and requests the ENDLESSRUN board. Each
 * rebuild sets the title, reloads the data, shows the spinner while there are no results, and
 * fills ourRow with the local user.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using Tacticsoft;
using UnityEngine.UI;

public class LeaderboardsTable : TableViewDataSource<Tacticsoft.TableViewCell> {

    public GameObject spinner;
    public TableViewCell prefab;

    public LeaderboardRow ourRow;

    public UIText title;

		protected override TableViewCell GetPrefab()
		{
			return prefab;
		}

    void Start()
    {
			AutoSingleton<Leaderboards>.Instance.OnUpdated += RequestRebuild;
			AutoSingleton<Leaderboards>.Instance.GetLeaderboard(LeaderBoardChoices.SELECTION_CHOICE.ENDLESSRUN);
    }

    private void OnEnable()
    {
			RequestRebuild();
    }

			protected override void Rebuild()
			{
				base.Rebuild();

				title.text = Language.Get("LBCHOICE_" + AutoSingleton<Leaderboards>.Instance.Choice.ToString());

				// Empty results count as loading; the view is then scrolled back to the top and
				// notified before the reload.
				bool loading = AutoSingleton<Leaderboards>.Instance.Results.Count <= 0;
				if (loading)
				{
					var scroller = TableView.GetComponent<ScrollRect>();
					scroller.verticalNormalizedPosition = 1f;
					TableView.ScrollViewValueChanged(Vector2.one);
				}

				TableView.ReloadData();

				spinner.SetActive(loading);
				ourRow.gameObject.SetActive(!loading);
				// The position argument is used only when the local user has no
				// leaderboardPosition text.
				ourRow.Set(ManualSingleton<GameGlobals>.Instance.LocalUser, 99);
			}

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        int count = 0;

        if ( AutoSingleton<Leaderboards>.Instance.Results != null )
				{
					count = AutoSingleton<Leaderboards>.Instance.Results.Count;

					// With 50 results and MaxReached false the table has 51 rows, and the last one
					// is the spinner row.
					if ( count > 0 && !AutoSingleton<Leaderboards>.Instance.MaxReached )
            count++;
				}

        return count;
    }

    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex)
    {
        return 70;
    }

    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex)
    {
        var cell = tableView.GetReusableCell("Leaderboard");
        if (cell == null)
            cell = NewItem();

        cell.gameObject.SetActive(true);

        var row = cell.GetComponent<LeaderboardRow>();

				// Rows at or past the result count become spinners that request more results.
				// Other rows show rowIndex + 1, so row 0 shows position 1 unless the user has
				// their own position text.
				if (rowIndex >= AutoSingleton<Leaderboards>.Instance.Results.Count)
            row.Spin();
        else
						row.Set(AutoSingleton<Leaderboards>.Instance.Results[rowIndex], rowIndex + 1);

        return cell;

    }
}
