using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>The lobby's squad and transfer screens (jobs 23-32).</summary>
	static void SquadScreens()
	{
		GameObject squad = Root("Squad", typeof(SquadNavigation));
		Child(squad, "Menu");
		GameObject overview = Child(squad, "Overview", typeof(RectTransform));
		Values["Squad.Squad"] = overview.GetComponent<RectTransform>();
		GameObject list = Child(overview, "PlayersTable", typeof(PlayersStatsTable));
		Values["PlayersTable.RowPrefab"] = Prefab("PlayerRow", typeof(PlayersTableRow), typeof(Button)).GetComponent<PlayersTableRow>();
		Values["PlayersTable.CellPrefabs"] = new System.Collections.Generic.List<GameObject>();
		Child(overview, "LobbyFilters", typeof(LobbyFilterCollection));
		GameObject formation = Child(squad, "Formation");
		GameObject pitch = Child(formation, "Pitch", typeof(TeamPlayArea));
		Values["Pitch.PlayerPositionPrefab"] = Prefab("PlayerCard", typeof(PlayerCard)).GetComponent<PlayerCard>();
		Child(formation, "FormationDropdown", typeof(SelectedFormationDropdown));
		GameObject tactics = Child(squad, "Tactics");
		Child(tactics, "TacticsForm", typeof(TeamTacticsForm));
		Root("SelectedPlayerDialog", typeof(SelectedPlayerDialog));
		Root("UpgradePlayerDialog", typeof(UpgradePlayerDialog));
	}
}
