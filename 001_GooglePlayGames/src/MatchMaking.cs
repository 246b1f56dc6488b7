using System;
using System.Collections;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Puts the local team in the server's matchmaking queue and polls it until an opponent (or the
/// robot the server offers) is found, then creates the match controller for the battle.
/// Challenges skip the queue: the server answers them with the battle at once.
/// </summary>
public class MatchMaking : AutoSingleton<MatchMaking>
{
	private const float PollInterval = 2f;

	public event Action OnMatchmakingOfferRobot;
	public event Action OnMatchSetup;

	protected bool isMatching;
	private string pollingID;
	private Coroutine polling;
	private bool robotOffered;
	private bool opponentFound;

	public MatchRules.MatchType SelectedMatchType { get; protected set; }

	public bool IsMatching
	{
		get { return isMatching; }
	}

	public bool IsQuickMatch()
	{
		return SelectedMatchType == MatchRules.MatchType.UnrankedMode;
	}

	/// <summary>
	/// Queues again for the type of the last match.
	/// </summary>
	public void TryEnterQueue()
	{
		TryEnterQueue(SelectedMatchType);
	}

	/// <summary>
	/// Queues the local team, or the given one (the integration tests queue two from one client).
	/// </summary>
	public void TryEnterQueue(MatchRules.MatchType matchType, Team team = null)
	{
		SelectedMatchType = matchType;
		isMatching = true;
		robotOffered = false;
		opponentFound = false;
		User user = team != null ? team.User : ManualSingleton<GameGlobals>.Instance.LocalUser;
		team = team ?? ManualSingleton<LocalTeamLoader>.Instance.Team;
		string url = ServerInfo.MatchMakingEnterQueue(matchType, user.id, team.ActiveUserTeam.id, user.GetRankInt(), Mathf.RoundToInt(team.calcDisplayRating()));
		AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.ENTERING_MATCHMAKING_QUEUE,
			AutoSingleton<WebRequestHandler>.Instance.BeginRequest(url, OnEnteredQueue, null, OnMatchMakingFailure));
	}

	/// <summary>
	/// The reply is the polling id of the queued request, as plain text.
	/// </summary>
	void OnEnteredQueue(UnityWebRequest www, object param)
	{
		if (!isMatching)
		{
			return;
		}
		pollingID = www.downloadHandler.text.Trim('"');
		AutoSingleton<GameNavigation>.Instance.LoadMatchmaking();
	}

	/// <summary>
	/// Called by the matchmaking screen; polls until the battle is ready.
	/// </summary>
	public void FindOpponent()
	{
		if (pollingID == null || polling != null)
		{
			return;
		}
		AutoSingleton<WaitingManager>.Instance.Add(robotOffered ? WaitingFor.STILL_FINDING_OPPONENT : WaitingFor.FINDING_OPPONENT);
		polling = StartCoroutine(Poll());
	}

	IEnumerator Poll()
	{
		while (pollingID != null)
		{
			yield return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.MatchMakingPoll(pollingID), OnPollSuccess, null, OnMatchMakingFailure);
			yield return new WaitForSeconds(PollInterval);
		}
		polling = null;
	}

	void OnPollSuccess(UnityWebRequest www, object param)
	{
		if (pollingID == null)
		{
			return;
		}
		MatchMakerResponse response = JsonManager.Deserialize<MatchMakerResponse>(www.downloadHandler.text);
		switch (response.status)
		{
			case MatchMakerResponse.MATCHING_OUTCOME.WAIT_OFFER_ROBOT:
				if (!robotOffered)
				{
					robotOffered = true;
					AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.FINDING_OPPONENT);
					AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.STILL_FINDING_OPPONENT);
					if (OnMatchmakingOfferRobot != null)
					{
						OnMatchmakingOfferRobot();
					}
				}
				break;
			case MatchMakerResponse.MATCHING_OUTCOME.TIME_OUT:
				Cancel();
				ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("TITLE_MATCHMAKING"), Language.GetEnum(response.status), DialogDisplayStyles.Default);
				ManualSingleton<DismissableDialog>.Instance.OnHide += () => AutoSingleton<GameNavigation>.Instance.LoadLobby();
				break;
			case MatchMakerResponse.MATCHING_OUTCOME.OPPONENT_FOUND:
				FoundOpponent(response);
				break;
			case MatchMakerResponse.MATCHING_OUTCOME.BATTLE_READY:
			case MatchMakerResponse.MATCHING_OUTCOME.BOT_BATTLE_READY:
				FoundOpponent(response);
				pollingID = null;
				ConnectTo(response.battleReference, SelectedMatchType);
				break;
		}
	}

	void FoundOpponent(MatchMakerResponse response)
	{
		if (!opponentFound)
		{
			opponentFound = true;
			OnOpponentFound(response);
		}
	}

	/// <summary>
	/// Selects the opponent's team, which the match setup needs before it arrives.
	/// </summary>
	protected virtual void OnOpponentFound(MatchMakerResponse response)
	{
		AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.FINDING_OPPONENT);
		AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.STILL_FINDING_OPPONENT);
		AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.CREATING_MATCH);
		ManualSingleton<RemoteTeamLoader>.Instance.SelectTeam(Team.RequestTeamByUserID(response.opponent_UserID));
	}

	/// <summary>
	/// Accepts the robot the server offered; the next polls bring its battle.
	/// </summary>
	public void AcceptRobot()
	{
		if (pollingID != null)
		{
			AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.AcceptBotMatchURL(pollingID), null, null, OnMatchMakingFailure);
		}
	}

	/// <summary>
	/// Creates the match controller that persists through the match scenes and begins the setup.
	/// The remote team must already be selected; a previous match's controller (a rematch from
	/// the post-match screen) goes first.
	/// </summary>
	public virtual void ConnectTo(string battleReference, MatchRules.MatchType matchType)
	{
		SelectedMatchType = matchType;
		isMatching = true;
		if (ManualSingleton<MatchGlobals>.Exists)
		{
			AutoSingleton<GameNavigation>.Instance.CleanUpMatch(false);
		}
		AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.CREATING_MATCH);
		AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.JOINING_MATCH);
		GameObject matchControl = this.Create<MatchServerConnection, MatchEvents, MatchGlobals>("Match Controller", false);
		DontDestroyOnLoad(matchControl);
		matchControl.GetComponent<MatchGlobals>().BeginSetup(ManualSingleton<GameGlobals>.Instance.LocalUser, battleReference);
		if (OnMatchSetup != null)
		{
			OnMatchSetup();
		}
	}

	public void StartChallenge(MonthlyChallenge challenge)
	{
		StartChallenge(MatchRules.MatchType.SoloMonthlyChallengeMode, ServerInfo.GetChallengePlayURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, challenge.challengeId));
	}

	public void StartChallenge(PracticeChallenge challenge)
	{
		StartChallenge(MatchRules.MatchType.PracticeMode, ServerInfo.GetChallengePlayURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, challenge.id, challenge.challengeUserId));
	}

	/// <summary>
	/// The server answers a MatchMakerResponse holding the battle and the opponent.
	/// </summary>
	void StartChallenge(MatchRules.MatchType matchType, string url)
	{
		SelectedMatchType = matchType;
		isMatching = true;
		opponentFound = false;
		AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.WAITING_FOR_RESPONSE, AutoSingleton<WebRequestHandler>.Instance.BeginRequest(url, (www, param) =>
			{
				MatchMakerResponse response = JsonManager.Deserialize<MatchMakerResponse>(www.downloadHandler.text);
				FoundOpponent(response);
				ConnectTo(response.battleReference, matchType);
			}, null, OnMatchMakingFailure));
	}

	void OnMatchMakingFailure(UnityWebRequest www, object param)
	{
		Cancel();
		WebRequestErrorDialog.ShowError(www, param);
	}

	/// <summary>
	/// Ends the search once the pre-match shows, or when it is left.
	/// </summary>
	public void FinishMatchMaking()
	{
		isMatching = false;
		pollingID = null;
		if (polling != null)
		{
			StopCoroutine(polling);
			polling = null;
		}
		OnMatchmakingOfferRobot = null;
		AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.FINDING_OPPONENT);
		AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.STILL_FINDING_OPPONENT);
		AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.CREATING_MATCH);
	}

	/// <summary>
	/// Leaves the queue; the server drops requests that stop polling.
	/// </summary>
	public void Cancel()
	{
		FinishMatchMaking();
	}

	/// <summary>
	/// Also forgets the match type.
	/// </summary>
	public void Clear()
	{
		Cancel();
		SelectedMatchType = MatchRules.MatchType.Unknown;
	}
}
