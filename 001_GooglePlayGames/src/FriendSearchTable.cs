/*
 * Feeds FriendSearch results into a TableView, one AddFriendRow per result, all rows with the same
 * height. The table rebuilds at start, on each FriendSearch update, and on HUDService updates
 * while enabled. Drawing the last row asks FriendSearch for more results, so scrolling to the end
 * loads the next batch.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using Tacticsoft;
using UnityEngine.UI;

public class FriendSearchTable : TableViewDataSource<Tacticsoft.TableViewCell> {

    public UIText UICountText;

		public TableViewCell FriendRowPrefab;

    public float rowHeight = 80f;

		protected override TableViewCell GetPrefab()
		{
				return FriendRowPrefab;
		}

    void Start()
    {
        RequestRebuild();
			AutoSingleton<FriendSearch>.Instance.OnUpdated += RequestRebuild;
    }

    private void OnEnable()
    {
			HUDService.OnUpdated += RequestRebuild;
    }

    private void OnDisable()
    {
			HUDService.OnUpdated -= RequestRebuild;
    }

    protected override void Rebuild()
    {
        base.Rebuild();
    }

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Null results count as zero rows, and the count label then shows 0.
        int friendCount = 0;
			if (AutoSingleton<FriendSearch>.Instance.Results != null)
				friendCount = AutoSingleton<FriendSearch>.Instance.Results.Count;

        if (UICountText != null)
            UICountText.text = friendCount.ToString();

        return friendCount;
    }

    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex)
    {
        return rowHeight;
    }

    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex)
    {
        // Reuses a pooled "Friend" cell when the view has one and reactivates it; otherwise
        // NewItem builds one from the prefab.
        var cell = tableView.GetReusableCell("Friend");
        if (cell == null)
            cell = NewItem();
        else cell.gameObject.SetActive(true);


        var row = cell.GetComponent<AddFriendRow>();
			row.SetFriend(AutoSingleton<FriendSearch>.Instance.Results[rowIndex]);

			// With 20 results, drawing row 19 calls MoreResults; the row-count call here also
			// refreshes the count label.
			if ( rowIndex == GetNumberOfRowsForTableView(tableView) - 1 )
				AutoSingleton<FriendSearch>.Instance.MoreResults();

        return cell;

    }
}
