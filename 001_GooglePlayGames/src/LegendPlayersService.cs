using System;
using System.Collections.Generic;
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The legend players on sale for coins, and their purchase.
/// </summary>
public class LegendPlayersService : ManualSingleton<LegendPlayersService>
{
	public event Action OnLegendPlayersUpdated;
	Action<string> onFinishBuy;

	/// <summary>
	/// Null until the first list arrives.
	/// </summary>
	public List<LegendPlayer> LegendPlayers
	{
		get;
		private set;
	}

	public void Refresh()
	{
		AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetLegendPlayersURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id), (www, param) =>
			{
				LegendPlayers = JSONList<LegendPlayer>.Deserialize<LegendPlayerJSONList>(www.downloadHandler.text).List;
				if (OnLegendPlayersUpdated != null)
				{
					OnLegendPlayersUpdated();
				}
			});
	}

	/// <summary>
	/// The legend selling this player, or null when the player is no legend on sale.
	/// </summary>
	public LegendPlayer Find(Player player)
	{
		if (player == null || !player.BasePlayerAvailable || LegendPlayers == null)
		{
			return null;
		}
		return LegendPlayers.Find(legend => legend.basePlayerId == player.BasePlayer.playerID);
	}

	/// <summary>
	/// Like Team.BuyPlayer: the reply is a BuyError, and onFinish gets null or the error text.
	/// </summary>
	public void BuyLegendPlayer(LegendPlayer legendPlayer, Action<string> onFinish)
	{
		onFinishBuy = onFinish;
		string url = ServerInfo.GetBuyLegendPlayerURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, legendPlayer.id);
		AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.BUYING_PLAYER, AutoSingleton<WebRequestHandler>.Instance.BeginRequest(url, OnBuyFinished, null, OnBuyFinished));
	}

	void OnBuyFinished(UnityWebRequest www, object param)
	{
		string errorText = WebRequestHandler.GetErrorText(www);
		if (string.IsNullOrEmpty(errorText))
		{
			var error = JsonManager.Deserialize<TransferManager.BuyError>(www.downloadHandler.text);
			if (error == TransferManager.BuyError.none)
			{
				errorText = null;
				Team team = ManualSingleton<LocalTeamLoader>.Instance.Team;
				team.RefreshUser();
				team.RefreshUserPlayers();
				team.RefreshUserTeams();
				Refresh();
			}
			else
			{
				errorText = Language.GetEnum(error);
			}
		}

		if (onFinishBuy != null)
		{
			var callback = onFinishBuy;
			onFinishBuy = null;
			callback(errorText);
		}
	}
}
