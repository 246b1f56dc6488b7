/*
 * Show opens the dialog and refreshes it, and it starts all three config downloads when any of
 * them is missing. Each download stores its result and refreshes again, and Refresh does nothing
 * until all three are present. The configs are static, so once loaded they serve every later
 * showing. Index 0 is the physical side and 1 the skill side, both in names and in the upgrade
 * URL. After an upgrade, the local team's user data is reloaded and the view refreshed.
 */
using System.Collections.Generic;
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spends a player's training upgrade point on the next physical or skill training level. The
/// server's config names each level and prices it in club funds by star level (Rows) and level
/// (Data).
/// </summary>
public class UpgradePlayerDialog : Dialog<UpgradePlayerDialog>
{
	public UIText PlayerName;
	public UIText Points;
	public UIText PhysicalLevel;
	public UIText PhysicalNext;
	public UIText PhysicalCost;
	public Button PhysicalButton;
	public UIText SkillLevel;
	public UIText SkillNext;
	public UIText SkillCost;
	public Button SkillButton;

	static TrainingUpgradeCosts costs;
	/// <summary>
	/// The length of each name list is the number of levels that side has.
	/// </summary>
	static List<string>[] names = new List<string>[2];

	Player player;

	protected override DialogDisplayStyles DisplayStyle { get { return DialogDisplayStyles.ShowHeader; } }

	public void Show(Player player)
	{
		this.player = player;
		Show();
		// Any missing config makes all three load again.
		if (costs == null || names[0] == null || names[1] == null)
		{
			LoadConfig(ServerInfo.GetTrainingUpgradeCosts(), text => costs = JsonManager.Deserialize<TrainingUpgradeCosts>(text));
			LoadConfig(ServerInfo.GetTrainingUpgradeNamesPhysical(), text => names[0] = JSONList<string>.Deserialize<StringJSONList>(text).List);
			LoadConfig(ServerInfo.GetTrainingUpgradeNamesSkill(), text => names[1] = JSONList<string>.Deserialize<StringJSONList>(text).List);
		}
		Refresh();
	}

	void LoadConfig(string url, System.Action<string> store)
	{
		AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.WAITING_FOR_RESPONSE, AutoSingleton<WebRequestHandler>.Instance.BeginRequest(url, (www, param) =>
			{
				store(www.downloadHandler.text);
				Refresh();
			}));
	}

	void Refresh()
	{
		if (player == null || costs == null || names[0] == null || names[1] == null)
		{
			return;
		}
		int points = player.UserPlayer.calcTrainingUpgradePointAvailable(player.BasePlayer);
		PlayerName.text = player.BasePlayer.GetLongName();
		Points.text = string.Format(Language.Get("UPGRADE_POINTS"), points);
		RefreshSide(0, player.UserPlayer.physicalTrainingLevel, points, PhysicalLevel, PhysicalNext, PhysicalCost, PhysicalButton);
		RefreshSide(1, player.UserPlayer.skillTrainingLevel, points, SkillLevel, SkillNext, SkillCost, SkillButton);
	}

	void RefreshSide(int side, int level, int points, UIText levelText, UIText nextText, UIText costText, Button button)
	{
		// The level doubles as the index of the next level's name. With 3 names, level 2 shows
		// names[2]; level 3 is the top, so the texts are blank and the button is off.
		bool more = level < names[side].Count;
		levelText.text = level.ToString();
		nextText.text = more ? Language.Get(names[side][level]) : string.Empty;
		costText.text = more ? UnitsManager.GetFundsCurrency(GetCost(level)) : string.Empty;
		button.interactable = more && points > 0;
	}

	int GetCost(int level)
	{
		int star = (int)player.BasePlayer.calcPlayerStarLevel(player.UserPlayer);
		// Star and level are clamped to the last row and entry; for example, star 7 with 5 rows
		// prices from row 4.
		int[] row = costs.Rows[Mathf.Min(star, costs.Rows.Count - 1)].Data;
		return row[Mathf.Min(level, row.Length - 1)];
	}

	public void UpgradePhysical()
	{
		Upgrade(0, player.UserPlayer.physicalTrainingLevel);
	}

	public void UpgradeSkill()
	{
		Upgrade(1, player.UserPlayer.skillTrainingLevel);
	}

	void Upgrade(int side, int level)
	{
		// When the funds check fails, no request is sent.
		if (!ManualSingleton<GameGlobals>.Instance.CheckClubFunds(GetCost(level)))
		{
			return;
		}
		string url = ServerInfo.GetUpgradeTrainingURL(side, player.UserPlayer.teamPlayerID);
		AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.WAITING_FOR_RESPONSE, AutoSingleton<WebRequestHandler>.Instance.BeginRequest(url, (www, param) =>
			{
				Team team = ManualSingleton<LocalTeamLoader>.Instance.Team;
				team.RefreshUser();
				team.RefreshUserPlayers();
				// Refresh is handed to WaitingManager.Then instead of being called straight after
				// the two reloads start.
				AutoSingleton<WaitingManager>.Instance.Then(Refresh);
			}, null, WebRequestErrorDialog.ShowError));
	}
}
