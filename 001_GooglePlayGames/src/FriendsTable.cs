/*
 * Lists HUDService's received friend requests, then sent requests, then friends in one TableView.
 * A row index is mapped to its section by subtracting each section's size in turn. Request rows
 * use FriendRequestRowPrefab under the "FriendRequest" reuse id, and friend rows use
 * FriendRowPrefab under "Friend". The table rebuilds on enable and on each HUDService update while
 * enabled. FriendRequestRow reads showChallengeMatchAfter when it opens a request.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using Tacticsoft;
using static privivan.gameLobbyLib.HubService;
using UnityEngine.UI;

public class FriendsTable : TableViewDataSource<Tacticsoft.TableViewCell> {


    public UIText UICountText;

		public TableViewCell FriendRequestRowPrefab;
		public TableViewCell FriendRowPrefab;

    public float rowHeight = 60f;

		public bool showChallengeMatchAfter = true;

		protected override TableViewCell GetPrefab()
		{
				return FriendRowPrefab;
		}

    void OnEnable()
    {
				HUDService.OnUpdated += RequestRebuild;

        RequestRebuild();

				
    }

    void OnDisable()
    {
				HUDService.OnUpdated -= RequestRebuild;
    }

    protected override void Rebuild()
    {

        base.Rebuild();

    }

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Null lists count as zero rows.
        int count = 0;

				if (ManualSingleton<HUDService>.Instance.Friends != null)
        {
					count += ManualSingleton<HUDService>.Instance.Friends.Count;
        }

        // The label is set before the requests are added, so it shows friends only; with 5
        // friends, 2 received and 1 sent, the label shows 5 and the table has 8 rows.
        if (UICountText != null)
            UICountText.text = count.ToString();

				if (ManualSingleton<HUDService>.Instance.ReceivedFriendRequests != null)
        {
					count += ManualSingleton<HUDService>.Instance.ReceivedFriendRequests.Count;
        }
				if (ManualSingleton<HUDService>.Instance.SentFriendRequests != null)
        {
					count += ManualSingleton<HUDService>.Instance.SentFriendRequests.Count;
        }

        return count;
    }

    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex)
    {
        return rowHeight;
    }

    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex)
    {

				if (rowIndex < ManualSingleton<HUDService>.Instance.ReceivedFriendRequests.Count)
        {

            var cell = GetCell(tableView, "FriendRequest",FriendRequestRowPrefab);
            var row = cell.GetComponent<FriendRequestRow>();

            int current = 0;

					// Walks the request values in enumeration order until it reaches the
					// rowIndex-th entry.
					foreach (var m in ManualSingleton<HUDService>.Instance.ReceivedFriendRequests.Values)
            {
               if ( current == rowIndex )
                {
									row.SetFriendRequest(m);
									row.SetReceived(true);
                    break;
                }
							current++;
            }

            return cell;
        }

				// With 2 received and 1 sent requests, row 2 becomes index 0 here, which is the
				// first sent request; row 3 becomes index 0 in Friends after the next subtraction.
				rowIndex -= ManualSingleton<HUDService>.Instance.ReceivedFriendRequests.Count;

				if (rowIndex < ManualSingleton<HUDService>.Instance.SentFriendRequests.Count)
        {


            var cell = GetCell(tableView, "FriendRequest",FriendRequestRowPrefab);
            var row = cell.GetComponent<FriendRequestRow>();

            int current = 0;

					foreach (var m in ManualSingleton<HUDService>.Instance.SentFriendRequests.Values)
            {
							if ( current == rowIndex )
                {
									row.SetFriendRequest(m);
									// SetFriendRequest first lays the row out as received, so
									// SetReceived(false) must follow to switch it to the sent
									// layout.
									row.SetReceived(false);
                    break;
                }
							current++;
            }

            return cell;
        }

				rowIndex -= ManualSingleton<HUDService>.Instance.SentFriendRequests.Count;

				if (rowIndex < ManualSingleton<HUDService>.Instance.Friends.Count)
        {
            var cell = GetCell(tableView, "Friend", FriendRowPrefab );
            var row = cell.GetComponent<FriendRow>();
					row.SetFriend(ManualSingleton<HUDService>.Instance.Friends[rowIndex]);
            

            return cell;
        }

        // An index past all three sections returns a Friend cell that has not been filled.
        return GetCell(tableView, "Friend", FriendRowPrefab );
    }

    TableViewCell GetCell(TableView tableView, string type, TableViewCell prefab)
    {
        var cell = tableView.GetReusableCell(type);
        if (cell == null)
            cell = NewItem(prefab);
        else cell.gameObject.SetActive(true);

        return cell;
    }

}
