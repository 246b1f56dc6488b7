/*
 * Builds the lobby's squad and transfer screens as trees of GameObjects through SceneKit: Root and
 * Child make objects carrying the listed components, Call hooks a button (a named child, or the
 * object itself when the name is null) to a method named by string, and Values entries keyed
 * "ObjectName.field" give fields their values. SquadScreens builds the squad window and the player
 * dialogs in the scene. It also builds the basic search, transfers and team-details-editor prefabs
 * and publishes them under "Navigation.*Prefab" keys. PlayerList, Item, StageToggles and
 * SquadPrefab are the shared builders, and GameScenes.cs also calls StageToggles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>The lobby's squad and transfer screens: the squad window (list, pitch with
	/// formation dropdown and substitutes, tactics), the player dialogs, the basic and advanced player
	/// search and the team details editor that LobbyNavigation makes from prefabs.</summary>
	static void SquadScreens()
	{
		// The squad root carries SquadNavigation, and each menu button is wired to the
		// SquadNavigation method that has the button's own name.
		GameObject squad = Root("Squad", typeof(SquadNavigation));
		GameObject menu = Child(squad, "Menu");
		foreach (string m in new[] { "ShowOverview", "ShowFormation", "ShowTactics" })
			Call(menu, m, squad.GetComponent<SquadNavigation>(), m);
		GameObject overview = Child(squad, "Overview", typeof(RectTransform));
		// The overview's RectTransform is published under the key "Squad.Squad", so the squad's
		// main area is the Overview child rather than the root itself.
		Values["Squad.Squad"] = overview.GetComponent<RectTransform>();
		PlayerList(overview, "PlayersTable", typeof(PlayersStatsTable), typeof(PlayersTableRow));
		Child(overview, "LobbyFilters", typeof(LobbyFilterCollection));
		Values["LobbyFilters.Prefab"] = Item("LobbyFilter", typeof(LobbyFilter));

		GameObject formation = Child(squad, "Formation");
		Child(formation, "FormationDropdown", typeof(SelectedFormationDropdown));
		// Formations and Substitutes are sibling areas under Formation, and the dropdown gets both
		// of their RectTransforms through the two FormationDropdown keys that follow.
		GameObject formations = Child(formation, "Formations", typeof(RectTransform)), subs = Child(formation, "Substitutes", typeof(RectTransform));
		Values["FormationDropdown.FormationTableArea"] = formations.GetComponent<RectTransform>();
		Values["FormationDropdown.SubstitutesTableArea"] = subs.GetComponent<RectTransform>();
		Child(formations, "FormationsTable", typeof(SelectedFormationsTable), typeof(ScrollRect));
		// The formations table builds its rows from a TableViewCell prefab that also carries
		// SelectedFormationCell; the TableViewCell component, not the GameObject, is what gets
		// stored.
		Values["FormationsTable.RowPrefab"] = SquadPrefab("FormationRow", typeof(Tacticsoft.TableViewCell), typeof(SelectedFormationCell)).GetComponent<Tacticsoft.TableViewCell>();
		PlayerList(subs, "SubstitutesTable", typeof(DropdownSubstitutesTable), typeof(SubstitutesTableRow));
		GameObject pitch = Child(formation, "Pitch", typeof(TeamPlayArea));
		// Each position on the pitch is an instance of this PlayerCard prefab; its Position child
		// calls SelectPlayerPosition, and the flag below marks cards as drop targets while in the
		// lobby.
		GameObject card = SquadPrefab("PlayerCard", typeof(PlayerCard));
		Child(card, "UIPlayerNameText", typeof(UIText), typeof(GameObjectNameFromText));
		Call(card, "Position", card.GetComponent<PlayerCard>(), "SelectPlayerPosition");
		Values["PlayerCard.IsDropTargetInLobby"] = true;
		Values["Pitch.PlayerPositionPrefab"] = card.GetComponent<PlayerCard>();
		// the formation tab: on, it opens its popup of formation groups and formations; off, it applies the one picked
		GameObject popup = Child(Child(formation, "FormationTab", typeof(TeamFormationTab)), "PopupView", typeof(BasicInOutAnimationController));
		Values["FormationTab.TeamType"] = Team.Types.Local;
		GameObject groups = Child(popup, "FormationCollection", typeof(TeamFormationCollection));
		Values["FormationCollection.Prefab"] = Item("FormationGroup", typeof(TeamFormation));
		// Formation groups and the formations inside a group come from separate item prefabs:
		// FormationGroup for the collection and FormationItem for the nested subCollection, which
		// also holds the animated highlight.
		Child(Child(groups, "subCollection", typeof(TeamFormationSubCollection)), "AnimatedHighlight", typeof(UIAnimatedHighlight));
		Values["subCollection.Prefab"] = Item("FormationItem", typeof(TeamFormationSub));
		// The popup is switched off once it is built, so the formation tab starts with its popup
		// closed.
		popup.SetActive(false);

		GameObject tactics = Child(squad, "Tactics");
		Child(tactics, "TacticsForm", typeof(TeamTacticsForm));
		// a tab per tactic, each with its popup of choices like the formation tab
		Child(tactics, "TacticTabs", typeof(TeamTacticTabCollection), typeof(ToggleGroup)).GetComponent<ToggleGroup>().allowSwitchOff = true;
		Values["TacticTabs.TeamType"] = Team.Types.Local;
		GameObject tab = SquadPrefab("TacticTab", typeof(TeamTacticTab));
		Values["TacticTabs.Prefab"] = tab.GetComponent<TeamTacticTab>();
		// The popup variable is reused here for the tactic tab prefab's own popup, which is also
		// switched off after building.
		popup = Child(tab, "PopupView", typeof(BasicInOutAnimationController));
		Child(popup, "TacticCollection", typeof(TeamTacticCollection));
		Values["TacticCollection.Prefab"] = Item("Tactic", typeof(TeamTactic));
		popup.SetActive(false);

		GameObject dialogs = Root("SquadDialogs", typeof(Canvas));
		GameObject player = Child(dialogs, "SelectedPlayerDialog", typeof(SelectedPlayerDialog));
		foreach (Type cell in new[] { typeof(SelectedPlayerLongNameCell), typeof(SelectedPlayerRoleCell), typeof(SelectedPlayerQualityCell), typeof(SelectedPlayerValueCell),
			typeof(SelectedPlayerNationalityCell), typeof(SelectedPlayerStatusCell) })
			Child(player, cell.Name.Replace("SelectedPlayer", "").Replace("Cell", ""), cell);
		// The attributes accordion uses this AttributesSection prefab for its rows; each section
		// holds its own attributes table.
		GameObject section = SquadPrefab("AttributesSection", typeof(UIAccordionElement), typeof(SelectedPlayerAttributesTableRowStyler));
		Child(section, "AttributesTable", typeof(SelectedPlayerAttributesTable));
		Values["Attributes.RowPrefab"] = section.GetComponent<UIAccordionElement>();
		Child(player, "Attributes", typeof(SelectedPlayerAttributesAccordion), typeof(UIAccordion));
		Child(player, "Stats", typeof(SelectedPlayerStatsTable));
		// the dialog writes the button's title into its label
		Call(Child(player, "SellOrBuyButton", typeof(Button)), null, player.GetComponent<SelectedPlayerDialog>(), "SellOrBuy");
		Call(player, "UpgradesButton", player.GetComponent<SelectedPlayerDialog>(), "OnShowUpgrades");
		GameObject upgrade = Child(dialogs, "UpgradePlayerDialog", typeof(UpgradePlayerDialog));
		Call(upgrade, "PhysicalButton", upgrade.GetComponent<UpgradePlayerDialog>(), "UpgradePhysical");
		Call(upgrade, "SkillButton", upgrade.GetComponent<UpgradePlayerDialog>(), "UpgradeSkill");

		GameObject basic = SquadPrefab("PlayerSearchBasic", typeof(RectTransform));
		GameObject pages = Child(basic, "Pages", typeof(PSBPages), typeof(RectTransform));
		// a card opens the player's dialog; its buy button buys him
		GameObject page = Child(pages, "Page", typeof(PSBPage));
		// With a null child name, the page object itself acts as the button and calls Select; the
		// buyVisibility child calls Buy.
		Call(page, null, page.GetComponent<PSBPage>(), "Select");
		Call(page, "buyVisibility", page.GetComponent<PSBPage>(), "Buy");
		Call(pages, "searchButton", pages.GetComponent<PSBPages>(), "StartSearch");
		// a filter tab per star level, one at a time, each asking for players of its quality (no tab disables another)
		GameObject tabs = Child(pages, "allTabs", typeof(PSBTabGroup));
		Values["allTabs.allowAllDeselected"] = true;
		// One tab is made for each value of PlayerStarLevel; every per-tab key is prefixed with
		// the level's name, so a level named X sets "X.criterias", "X.disabledBy" and
		// "X.UINameText".
		foreach (privivan.MatchSupport.MatchPlayer.PlayerStarLevel level in Enum.GetValues(typeof(privivan.MatchSupport.MatchPlayer.PlayerStarLevel)))
		{
			// Each tab filters on a single criterion: the QUALITY field compared against the
			// level's name as a string.
			Values[level + ".criterias"] = new[] { new PSBTab.Criteria { field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.QUALITY, compareValue = level.ToString() } };
			Values[level + ".disabledBy"] = null;
			GameObject t = Child(tabs, level.ToString(), typeof(PSBTab));
			// the tab's label, text placed on it with its quality's name
			LocalizedText label = Child(t, "Label", typeof(UIText), typeof(LocalizedText)).GetComponent<LocalizedText>();
			// The localization key uses the level's numeric value, so a level whose value is 3
			// reads "QUALITY_3".
			label.Key = "QUALITY_" + (int)level;
			Values[level + ".UINameText"] = label.GetComponent<UIText>();
			Call(t, null, t.GetComponent<PSBTab>(), "OnSelect");
		}
		Values["Navigation.PlayerSearchBasicPrefab"] = basic.GetComponent<RectTransform>();

		GameObject transfers = SquadPrefab("Transfers", typeof(RectTransform), typeof(PlayerSearchFunctions));
		Child(transfers, "Fields", typeof(PlayerSearchFieldsTable));
		Values["Fields.RowPrefab"] = SquadPrefab("FieldRow", typeof(Tacticsoft.TableViewCell), typeof(PlayerSearchFieldCell)).GetComponent<Tacticsoft.TableViewCell>();
		GameObject criteria = Child(transfers, "Criteria", typeof(PlayerSearchCriteriaProvider));
		Child(Child(criteria, "PlayerSearchTextCriteria", typeof(PlayerSearchTextCriteria)), "TextInput", typeof(Renrivan.UITextInputField));
		GameObject numerical = Child(criteria, "PlayerSearchNumericalCriteria", typeof(PlayerSearchNumericalCriteria));
		Child(numerical, "MinInput", typeof(Renrivan.UITextInputField));
		Child(numerical, "MaxInput", typeof(Renrivan.UITextInputField));
		// Each picker child is named after its type (for example "PlayerSearchQualityCriteria"),
		// and its Previous and Next buttons call methods of the same names on that component.
		foreach (Type picker in new[] { typeof(PlayerSearchPositionCriteria), typeof(PlayerSearchQualityCriteria), typeof(PlayerSearchValueCriteria) })
		{
			GameObject p = Child(criteria, picker.Name, picker);
			Call(p, "Previous", p.GetComponent(picker), "Previous");
			Call(p, "Next", p.GetComponent(picker), "Next");
		}
		// As with the squad menu, each name serves both as the button's child name and as the
		// PlayerSearchFunctions method it calls.
		foreach (string m in new[] { "ApplyFilter", "ApplyFitlerAndSearch", "ClearFilters" })
			Call(transfers, m, transfers.GetComponent<PlayerSearchFunctions>(), m);
		// Passing "Results" as the name makes PlayerList put a nationality column first instead of
		// the squad number.
		PlayerList(transfers, "Results", typeof(PlayerSearchPlayerStatsTable), typeof(PlayersTableRow));
		Values["Navigation.TransfersPrefab"] = transfers.GetComponent<RectTransform>();

		GameObject editor = SquadPrefab("TeamDetailsEditor", typeof(RectTransform), typeof(LobbyTeamDetailsEditor));
		Call(editor, "Next", editor.GetComponent<LobbyTeamDetailsEditor>(), "SelectNext");
		// The standalone editor gets a toggle for every one of the nine stages listed here, while
		// the splash registration spreads these toggles over separate panels.
		StageToggles(editor, TeamDetailsEditor.Stages.Badge, TeamDetailsEditor.Stages.Color1, TeamDetailsEditor.Stages.Color2, TeamDetailsEditor.Stages.Decal,
			TeamDetailsEditor.Stages.Home, TeamDetailsEditor.Stages.Away, TeamDetailsEditor.Stages.Manager, TeamDetailsEditor.Stages.BadgeCol1, TeamDetailsEditor.Stages.BadgeCol2);
		Values["Navigation.TeamDetailsEditorPrefab"] = editor.GetComponent<RectTransform>();
	}

	/// <summary>A table of players: its rows hold a cell per column, the sort headers are named Sort*.</summary>
	static void PlayerList(GameObject parent, string name, Type source, Type row)
	{
		// The table carries its data source and a ScrollRect. Its row prefab is named after the
		// table, so "PlayersTable" gives "PlayersTableRow" and "Results" gives "ResultsRow".
		GameObject table = Child(parent, name, source, typeof(ScrollRect));
		GameObject prefab = SquadPrefab(name + "Row", row, typeof(Button));
		// search results are base players, which have no squad number
		foreach (Type cell in new[] { name == "Results" ? typeof(SquadPlayerNationalityCell) : typeof(SquadPlayerNumberCell), typeof(SquadPlayerLongNameCell), typeof(SquadPlayerRoleCell), typeof(SquadPlayerQualityCell),
			typeof(SquadPlayerAgeCell), typeof(SquadPlayerValueCell) })
			Child(prefab, cell.Name.Replace("SquadPlayer", "").Replace("Cell", ""), cell == typeof(SquadPlayerLongNameCell) ? new[] { cell, typeof(UIText), typeof(GameObjectNameFromText) } : new[] { cell });
		Values[name + ".RowPrefab"] = prefab.GetComponent(row);
		// Substitute rows are the one row type that does not call OnClick when clicked.
		if (row != typeof(SubstitutesTableRow))
			Call(prefab, null, prefab.GetComponent(row), "OnClick");
		var filters = new List<PlayersTableFilter>();
		// Sort headers are built only when the source is PlayersStatsTable or derives from it; any
		// other table ends up with an empty Filters list and a null SelectedFilter.
		if (typeof(PlayersStatsTable).IsAssignableFrom(source))
			foreach (PlayersTableFilter.FilterTypes f in new[] { PlayersTableFilter.FilterTypes.Number, PlayersTableFilter.FilterTypes.Name, PlayersTableFilter.FilterTypes.Role,
				PlayersTableFilter.FilterTypes.Quality, PlayersTableFilter.FilterTypes.Age, PlayersTableFilter.FilterTypes.Value })
			{
				// Each header is named "Sort" plus the filter type, as in "SortAge", and its
				// FilterType key is set to that same type.
				Values["Sort" + f + ".FilterType"] = f;
				filters.Add(Child(table, "Sort" + f, typeof(PlayersTableFilter), typeof(UIStyler)).GetComponent<PlayersTableFilter>());
			}
		Values[name + ".Filters"] = filters;
		// The first header built, SortNumber, becomes the initially selected sort.
		Values[name + ".SelectedFilter"] = filters.Count > 0 ? filters[0] : null;
		Values[name + ".CellPrefabs"] = new List<GameObject>();
	}

	/// <summary>An item prefab of an enum collection: its Button calls OnClick.</summary>
	static Component Item(string name, Type item)
	{
		// Item makes an item prefab whose root acts as the button calling OnClick, and it returns
		// the item component rather than the GameObject, ready to be stored as a collection's
		// Prefab value.
		GameObject go = SquadPrefab(name, item);
		Call(go, null, go.GetComponent(item), "OnClick");
		return go.GetComponent(item);
	}

	/// <summary>A team details editor's toggles (named Stage*) that enter these stages.</summary>
	static void StageToggles(GameObject parent, params TeamDetailsEditor.Stages[] stages)
	{
		foreach (TeamDetailsEditor.Stages s in stages)
		{
			// Each toggle's stage comes from its name, so Stages.Badge gives a child "StageBadge"
			// with the key "StageBadge.stage".
			Values["Stage" + s + ".stage"] = s;
			Child(parent, "Stage" + s, typeof(TeamDetailsEditorStageToggle));
		}
	}

	/// <summary>
	/// SquadPrefab makes a root object with the given components and passes it to
	/// EngineHost.MakePrefab before returning it, so children added to it afterwards land in the
	/// prefab.
	/// </summary>
	static GameObject SquadPrefab(string name, params Type[] types)
	{
		GameObject go = Root(name, types);
		EngineHost.MakePrefab(go);
		return go;
	}
}
