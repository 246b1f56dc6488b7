/*
 * Lists attribute rows for the selected player from a pool, and rebuilds whenever the selection
 * changes while the table is enabled. Players without a user record get only the first three rows.
 */
using UnityEngine;
using privivan.MatchSupport;
using privivan.gameLobbyLib;

public class SelectedPlayerStatsTable : PooledList<SelectedPlayerStatsTableRow>
{
	/// <summary>
	/// Age, Height and Weight: Weight + 1 gives 3 rows.
	/// </summary>
	private const int BASE_COUNT = (int) SelectedPlayerStatsTable.Attributes.Weight + 1;

	/// <summary>
	/// Rows are made by casting the row index to this enum, so values must stay contiguous from 0
	/// in display order; TOTAL_COUNT is the full row count.
	/// </summary>
	public enum Attributes
	{
		Age = 0,
		Height = 1,
		Weight = 2,
		Personality = 3,
		Goals = 4,
		Assists = 5,
		YellowCards = 6,
		RedCards = 7,
		TOTAL_COUNT = 8
	}

	public SelectedPlayerStatsTableRow RowPrefab;

	protected override SelectedPlayerStatsTableRow GetPrefab()
	{
		return RowPrefab;
	}

    private void OnEnable()
    {
        ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += RequestRebuild;

        RequestRebuild();
    }

    private void OnDisable()
    {
        if (ManualSingleton<SelectedGlobals>.Exists)
        {
            ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected -= RequestRebuild;
        }
    }

	protected override void Rebuild()
	{
        Player player = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer;
        // With no selection, the previous rows stay as they are.
        if (player == null)
            return;

		// Returns every row to the pool before new rows are taken from it.
		DiscardAll();

		int count = GetNumberOfRows(player);

		for (int i = 0; i < count; ++i)
		{
			SelectedPlayerStatsTableRow row = NextPooledItem();
			row.SetData((Attributes)i);
		}
	}

	private int GetNumberOfRows(Player player)
	{
		if (player.UserPlayerAvailable)
			return (int) Attributes.TOTAL_COUNT;
		return BASE_COUNT;
	}

	public void ApplySelectedStyle(SelectableStyleProvider normalStyleProvider, SelectableStyleProvider boldStyleProvider)
	{
		foreach (var cell in GetUsedObjects())
			cell.ApplySelectedStyle(normalStyleProvider, boldStyleProvider);
	}

	public void ApplyDeselectedStyle(SelectableStyleProvider normalStyleProvider, SelectableStyleProvider boldStyleProvider)
	{
		foreach (var cell in GetUsedObjects())
			cell.ApplyDeselectedStyle(normalStyleProvider, boldStyleProvider);
	}
}
