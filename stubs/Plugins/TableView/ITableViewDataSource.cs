// Stand-in for Tacticsoft's Table View for Unity UI: the data source interface of TableView.
namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        int GetNumberOfRowsForTableView(TableView tableView);
        float GetHeightForRowInTableView(TableView tableView, int row);
        TableViewCell GetCellForRowInTableView(TableView tableView, int row);
    }
}
