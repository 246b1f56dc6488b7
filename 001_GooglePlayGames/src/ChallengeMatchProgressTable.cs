/*
 * Supplies a TableView with one fixed-height row for each entry of the active challenge's user
 * progress, and rebuilds whenever ChallengeService reports updated challenges. Start subscribes to
 * that event and also rebuilds at once if challenges are already available, so a table created
 * after the data arrived still fills. The two button handlers start or reset the active challenge.
 */
using privivan.gameLobbyLib;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeMatchProgressTable : TableViewDataSource<TableViewCell>
{
    public TableViewCell RowPrefab;
    public float rowHeight = 80;

    protected override TableViewCell GetPrefab()
    {
        return RowPrefab;
    }

    void Start()
    {
        ManualSingleton<ChallengeService>.Instance.OnChallengesUpdated += RequestRebuild;

        if (ManualSingleton<ChallengeService>.Instance.ChallengesAvailable)
        {
            RequestRebuild();
        }
    }

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        // With no active challenge, the table has no rows.
        if (ManualSingleton<ChallengeService>.Instance.ActiveChallenge == null)
            return 0;

        return ManualSingleton<ChallengeService>.Instance.ActiveChallenge.userProgress.Count;
    }

    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex)
    {
        return rowHeight;
    }

    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex)
    {
        // A pooled cell with the "Row" identifier is reused when one exists and is re-enabled,
        // since pooled cells may be inactive; otherwise NewItem creates one from the prefab.
        TableViewCell cell = (TableViewCell)tableView.GetReusableCell("Row");

        if (cell == null)
        {
            cell = NewItem();
        }
        else
        {
            cell.gameObject.SetActive(true);
        }

        ChallengeMatchProgressRow progressRow = cell.GetComponent<ChallengeMatchProgressRow>();
        // The index overload is the fallback for a row index past the end of userProgress.
        if (rowIndex < ManualSingleton<ChallengeService>.Instance.ActiveChallenge.userProgress.Count)
        {
           progressRow.Set(ManualSingleton<ChallengeService>.Instance.ActiveChallenge.userProgress[rowIndex]);
        }
        else
        {
            progressRow.Set(rowIndex);
        }

        return cell;
    }
    
    public void StartChallenge()
    {
        AutoSingleton<MatchMaking>.Instance.StartChallenge(ManualSingleton<ChallengeService>.Instance.ActiveChallenge); 
    }

    public void ResetChallenge()
    {
        ManualSingleton<ChallengeService>.Instance.Reset();
    }
}
