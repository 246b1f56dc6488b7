using Tacticsoft;
using UnityEngine;

/// <summary>
/// Feeds the TableView on this GameObject: Rebuild reloads it, and GetCellForRowInTableView
/// makes cells with NewItem when the table has none to reuse.
/// </summary>
public abstract class TableViewDataSource<T> : PooledList<T>, ITableViewDataSource where T : TableViewCell
{
	TableView tableView;

	protected TableView TableView
	{
		get
		{
			if (tableView == null)
			{
				tableView = GetComponent<TableView>();
				tableView.dataSource = this;
			}
			return tableView;
		}
	}

	public abstract int GetNumberOfRowsForTableView(TableView tableView);
	public abstract float GetHeightForRowInTableView(TableView tableView, int rowIndex);
	public abstract TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex);

	protected override void Rebuild()
	{
		TableView.ReloadData();
	}

	/// <summary>
	/// A new active instance of prefab, or of GetPrefab() when none is given (which may be a hidden
	/// template).
	/// </summary>
	protected T NewItem(T prefab = null)
	{
		T item = Instantiate(prefab != null ? prefab : GetPrefab(), transform, false);
		item.gameObject.SetActive(true);
		OnItemInstantiated(item);
		return item;
	}
}
