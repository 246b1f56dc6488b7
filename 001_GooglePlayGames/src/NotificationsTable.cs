/*
 * Table data source for the HUD service's notifications, one row of fixed height 60 per
 * notification. It rebuilds on enable and on each HUD update while enabled. Counting the rows also
 * writes the total to the count label.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

public class NotificationsTable : TableViewDataSource<TableViewCell>
{
		public UIText UICountText;
		[SerializeField]
		Text CountText;
		public TableViewCell RowPrefab;

		protected override TableViewCell GetPrefab ()
		{
				return RowPrefab;
		}

		void OnEnable ()
		{
				RequestRebuild ();
				HUDService.OnUpdated += RequestRebuild;
		}

		void OnDisable ()
		{
				HUDService.OnUpdated -= RequestRebuild;
		}

		protected override void Rebuild ()
		{
				base.Rebuild ();
		}

		public override int GetNumberOfRowsForTableView (TableView tableView)
		{
				int count = 0;
				// A null list counts as zero rows, so both the table and the label show 0.
				if (ManualSingleton<HUDService>.Instance.Notifications != null)
						count = ManualSingleton<HUDService>.Instance.Notifications.Count;

				if (UICountText != null)
						UICountText.text = count.ToString ();

				return count;
		}

		public override float GetHeightForRowInTableView (TableView tableView, int rowIndex)
		{
				return 60f;
		}

		public override TableViewCell GetCellForRowInTableView (TableView tableView, int rowIndex)
		{
				// Every row shares one reuse key, so SetNotification below must overwrite all of a
				// recycled cell's fields.
				TableViewCell cell = tableView.GetReusableCell (typeof(TableViewCell).Name);
				if (cell == null) {
						cell = NewItem ();
				} else {
						cell.gameObject.SetActive (true);
				}

				NotificationCell nc = cell.GetComponent<NotificationCell> ();
				nc.SetNotification (ManualSingleton<HUDService>.Instance.Notifications [rowIndex]);
				return cell;
		}
}
