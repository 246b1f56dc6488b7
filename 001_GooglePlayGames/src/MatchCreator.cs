using privivan.gameLobbyLib;
using UnityEngine;

/// <summary>
/// Friend challenges: the server creates the battle when the challenge is sent and tells both
/// users through HUD messages.
/// </summary>
public static class MatchCreator
{
	/// <summary>
	/// The reply is the id of the challenge message, as a plain number.
	/// </summary>
	public static Coroutine SendChallenge(int toUserID, WebRequestHandler.WebRequestCallback onSent, WebRequestHandler.WebRequestCallback onFailed)
	{
		return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetSendChallengeURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, toUserID), onSent, null, onFailed);
	}

	public static Coroutine SendChallengeResponse(int messageID, HubService.CHALLENGE_RESPONSE response)
	{
		return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetSendChallengeResponseURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, messageID, response));
	}
}
