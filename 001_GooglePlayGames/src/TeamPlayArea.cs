/*
 * Lays out a team's formation as a grid of pooled position widgets and fills them with the team's
 * players. Start hides the canvas and subscribes to the team loader's data events. For card
 * prefabs it also subscribes to the global drag events, then asks for a rebuild. Each loader event
 * sets a flag so the next Rebuild reassigns players as well as repositioning widgets. Rebuild
 * backs out quietly until the rect has a size and all team data is present, and only then shows
 * the canvas.
 */
using UnityEngine;
using Tacticsoft;
using System.Collections.Generic;
using privivan.gameLobbyLib;
using static privivan.MatchSupport.Tactics;

public class TeamPlayArea : PitchLayoutController<PlayerPosition>
{
	/// <summary>
	/// Set by loader events and cleared at the end of a complete Rebuild; while false, Rebuild only
	/// re-places widgets and leaves the player assignment alone.
	/// </summary>
	private bool playersNeedUpdated;

	public const int GridWidth = 5;
	public const int GridHeight = 6;

	/// <summary>
	/// Indexed [column][row], GridWidth by GridHeight, which is the opposite order to the formation
	/// grid's [row][column]; a null entry marks an empty cell.
	/// </summary>
	private PlayerPosition[][] playerPositions;

	public Team.Types TeamType = Team.Types.Selected;

	public TeamPlayArea()
		: base(GridWidth, GridHeight)
	{
	}

	void Start()
	{
		var canvas = GetComponent<Canvas>();

		// Kept hidden until Rebuild has everything it needs, so a half-built pitch is not drawn.
		if (canvas != null) canvas.enabled = false;

		// The drag handlers cast every pooled item to PlayerCard, so they are wired only when the
		// prefab is one.
		if (PlayerPositionPrefab is PlayerCard)
		{
			ManualSingleton<SelectedGlobals>.Instance.OnPlayerDragStart += OnPlayerDragStart;
			ManualSingleton<SelectedGlobals>.Instance.OnPlayerDragEnd += OnPlayerDragEnd;
		}

		ITeamLoader loader = Team.GetLoader(TeamType);

		if (loader != null)
		{
			loader.OnTacticsUpdated += RequestRebuildAll;
			loader.OnBasePlayersUpdated += RequestRebuildAll;
			loader.OnUserPlayersUpdated += RequestRebuildAll;
			loader.OnMatchPlayersUpdated += RequestRebuildAll;
		}

		RequestRebuildAll();
	}

	private void OnPlayerDragStart(Team team, Player player)
	{
		// Drags are broadcast for any team; only the area showing that team reacts.
		if (team != Team.Get(this.TeamType)) return;

		foreach (PlayerCard pc in playerPositionPool.GetUsedObjects())
		{
			pc.HighlightForSuitability(player);
		}
	}

	private void OnPlayerDragEnd(Team team, Player player)
	{
		if (team != Team.Get(this.TeamType)) return;

		foreach (PlayerCard pc in playerPositionPool.GetUsedObjects())
		{
			pc.ClearHighlight();
		}
	}

	private void RequestRebuildAll()
	{
		playersNeedUpdated = true;
		RequestRebuild();
	}

	protected override void Rebuild()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		Rect dimensions = rectTransform.rect;
		if (dimensions.width <= 0 || dimensions.height <= 0)
		{
			// The layout has no size yet, so this tries again on a later rebuild instead of
			// placing widgets into a zero rect.
			RequestRebuild();
			return;
		}

		Team team;
		team = Team.Get(this.TeamType);
		if (team == null) return;
		if (!team.TacticsAvailable) return;
		if (!team.BasePlayersAvailable) return;
		if (!team.UserPlayersAvailable) return;
		if (team.Players.Count == 0) return;
		if (ManualSingleton<MatchGlobals>.Exists && !team.MatchPlayersAvailable) return;
		if (team.GetFormation() < 0) return;

		if (playerPositions == null)
		{
			//create the grid of playerPositions
			playerPositions = new PlayerPosition[GridWidth][];
			for (int i = 0; i < playerPositions.Length; i++)
			{
				playerPositions[i] = new PlayerPosition[GridHeight];
			}
		}
		else
		{
			// clear grid
			for (int i = 0; i < playerPositions.Length; i++)
			{
				for (int j = 0; j < playerPositions[i].Length; j++)
				{
					playerPositions[i][j] = null;
				}
			}
		}

		// Place position objects based on the team formation
		DiscardUsedPoolItems();
		Formation formation = team.GetFormation();
		var formationGrid = TeamFormationGrid.Get(formation);
		for (int y = 0; y < formationGrid.Grid.Length; y++)
		{
			// Centres short rows: a row of 3 in the 5-wide grid gets (5 - 3) * 0.5 = 1 column of
			// offset.
			var offset = (GridWidth - formationGrid.Grid[y].Length) * 0.5f;

			for (int x = 0; x < formationGrid.Grid[y].Length; x++)
			{
				if (formationGrid.Grid[y][x] == privivan.MatchSupport.Tactics.PlayerPosition.NONE) continue;

				playerPositions[x][y] = AddPlayerPosition(dimensions, y, x, formationGrid.Grid[y][x], offset);
			}
		}

		if (playersNeedUpdated)
		{
			// we should have the confirmed team formation at this point
			// set up the players
			if (!team.SortByPositionIndex())
			{
				// Leaving playersNeedUpdated set and the canvas untouched means the next rebuild
				// tries the assignment again.
				return;
			}

			List<BasePlayer> basePlayers = new List<BasePlayer>();
			List<TeamPlayer> userPlayers = new List<TeamPlayer>();
			int[] positionIndices = new int[11];
			List<privivan.MatchSupport.Tactics.PlayerPosition> teamPositions = new List<privivan.MatchSupport.Tactics.PlayerPosition>();
			int index = 0;
			for (int i = 0; i < playerPositions.Length; i++)
			{
				for (int j = 0; j < playerPositions[i].Length; j++)
				{
					if (playerPositions[i][j] != null)
					{
						positionIndices[index] = playerPositions[i][j].PositionIndex;

						teamPositions.Add(playerPositions[i][j].Position);

						index++;
					}
				}
			}

			for( int i=0; i<team.Players.Count; ++i )
			{
				basePlayers.Add(team.Players[i].BasePlayer);
				userPlayers.Add(team.Players[i].UserPlayer);
			}

			// Assign the players in the team to the player positions we have in the formation
			int playerIndex = team.Players.FindIndex(p => p.GetPositionIndex() >= 0);
			// Assignment walks columns first, then the rows inside each column, so the sorted
			// players fill slots in that order; slots left over after the last player are given
			// null.
			for (int i = 0; i < playerPositions.Length; i++)
			{
				for (int j = 0; j < playerPositions[i].Length; j++)
				{
					if (playerPositions[i][j] == null) continue;
					if (playerIndex < team.Players.Count)
					{
						playerPositions[i][j].SetPlayer(team.Players[playerIndex++]);
					}
					else
					{
						playerPositions[i][j].SetPlayer(null);
					}
				}
			}

		}

		Canvas canvasOfTeam = GetComponent<Canvas>();
		// The canvas is shown only while parented; an unparented area stays hidden even when
		// built.
		if (canvasOfTeam != null) canvasOfTeam.enabled = transform.parent != null;

		playersNeedUpdated = false;
	}
}
