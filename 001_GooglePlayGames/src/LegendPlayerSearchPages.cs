/*
 * Player search pages filled from the legend players service instead of a paged search:
 * StartSearch resets the list and asks the service to refresh, and the service's update event
 * loads base player data for the legends.
 */
using privivan.gameLobbyLib;
using UnityEngine;

public class LegendPlayerSearchPages : PlayerSearchPages
{

		protected override void Start ()
		{
				base.Start ();
				ManualSingleton<LegendPlayersService>.Instance.OnLegendPlayersUpdated += OnLegendPlayersUpdated;
		}

		void OnLegendPlayersUpdated ()
		{
            AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.LOADING_BASE_PLAYERS, ManualSingleton<BasePlayerLoader>.Instance.Request(playersContainer, ManualSingleton<LegendPlayersService>.Instance.LegendPlayers));
            AutoSingleton<WaitingManager>.Instance.Then(() => { SetSearching(false); });
		}

		public override void StartSearch ()
		{
				if (playersContainer.Players != null)
						playersContainer.Players.Clear ();
				highestPageCache = 0;
				pages.SetScrollPos (0);
				SetSearching (true);

				ManualSingleton<LegendPlayersService>.Instance.Refresh ();
		}

		public override void NextPage ()
		{
				// No further pages here: every legend comes from the single refresh started in
				// StartSearch.
				return;
		}
}
