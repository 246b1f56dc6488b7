using privivan.gameLobbyLib;
using System.Collections;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the searchable player fields as rows; the toggle group keeps at most one field row
/// selected, and that selection is what the search manager edits filters for.
/// </summary>
public class PlayerSearchFieldsTable : TableViewDataSource<TableViewCell> {

    private ToggleGroup toggleGroup;

    /// <summary>
    /// Row prefab to instantiate
    /// </summary>
    public TableViewCell RowPrefab;

    private List<PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS> Fields;

    /// <summary>
    /// Gets the prefab dynamic for the ScrollRect reference passed to Initialize
    /// </summary>
    protected override TableViewCell GetPrefab()
    {
        return RowPrefab;
    }

    // Use this for initialization
    private void Start()
    {
        Fields = new List<PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS>();

        toggleGroup = GetComponent<ToggleGroup>();
        // Fields is created here before the rebuild fills it, so row count queries must not run
        // before Start.
        RequestRebuild();
    }

    protected override void Rebuild()
    {
        // Cleared first so a repeated rebuild does not append the field list twice.
        Fields.Clear();
        foreach (PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS  f in GetSearchableFeildTypes())
        {
            Fields.Add(f);
        }
        base.Rebuild();
    }

    /// <summary>
    /// The yield order sets the row order on screen; a field left out here cannot be picked for
    /// filtering.
    /// </summary>
    private IEnumerable GetSearchableFeildTypes()
    {
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.AGE;
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.PLAYERVALUE;
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.FIRSTNAME;
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.POSITION;
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.QUALITY;
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.mostCommonRole;
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.rating;
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.overall;
        yield return PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.NATIONALITY;
    }

    /// <summary>
    /// Gets the number of rows using the datasource
    /// </summary>
    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        return Fields.Count;
    }

    /// <summary>
    /// Gets the height(width if horizontal) for each row by reading a height stored on the RowData
    /// </summary>
    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex)
    {
        return 40f;
    }

    /// <summary>
    /// Gets the cell filled with its info frpom the RowData
    /// </summary>
    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex)
    {
        // Reused cells may have been deactivated when scrolled out, so they are switched back on
        // before filling.
        TableViewCell cell = tableView.GetReusableCell(typeof(TableViewCell).Name);
        if (cell == null)
        {
            cell = NewItem();
        }
        else
        {
            cell.gameObject.SetActive(true);
        }

        PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS data = Fields[rowIndex];

        PlayerSearchFieldCell fieldCell = cell.GetComponent<PlayerSearchFieldCell>();
        fieldCell.SetField(data);

        Toggle tog = cell.GetComponent<Toggle>();
        // Set on every fill because a reused cell keeps the toggle state of whatever row it showed
        // before.
        tog.isOn = data == AutoSingleton<PlayerSearchManager>.Instance.SelectedField;

        return cell;
    }

    /// <summary>
    /// Register for cell selected events the first time an instance is created
    /// </summary>
    protected override void OnItemInstantiated(TableViewCell item)
    {
        PlayerSearchFieldCell fieldCell = item.GetComponent<PlayerSearchFieldCell>();
        fieldCell.OnSelected.AddListener(OnFieldToggled);

        Toggle tog = item.GetComponent<Toggle>();
        tog.group = toggleGroup;
    }

    private void OnFieldToggled(PlayerSearchFieldCell item, bool selected)
    {
        // Only the row turning on acts; the row turning off in the same group change is ignored.
        if (selected)
        {
            AutoSingleton<PlayerSearchManager>.Instance.SelectField(item.Field);
        }
    }
}
