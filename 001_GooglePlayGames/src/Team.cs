/*
 * Holds one football side's client-side data: the owning user, that user's teams with one of them
 * active, the match-time team, and one merged Player list that combines user, base and match
 * player records. Loading is chained: the user and user-team requests may finish in either order,
 * and FindActiveUserTeam runs once both exist and starts the user-player request, whose success
 * starts the base-player request through BasePlayerLoader, while match data arrives through
 * SetMatchTeam. Each stage sets an availability flag and raises its own event, and the coroutine
 * fields act as in-flight markers so repeated refresh calls share one request. Whether the
 * MatchGlobals singleton instance exists decides whether tactics, ratings and names come from the
 * match team or the active user team.
 */
using System;
using System.Collections.Generic;
using privivan.MatchSupport;
using privivan.gameLobbyLib;
using UnityEngine.Networking;
using UnityEngine;
using System.Linq;
using Opencoding.Console;

public class Team
{	
	/// <summary>
	/// Selects which shared Team instance Get and GetLoader return; Home and Away come from the
	/// match globals, the others from their own singletons.
	/// </summary>
	public enum Types { Home, Away, Local, Remote, Selected };
	
	/// <summary>
	/// Non-null while a user request is in flight; LoadUser hands back this same coroutine to
	/// overlapping callers, and RequestUserSuccess clears it.
	/// </summary>
	UnityEngine.Coroutine userLoading;
	public User User { get; private set; }
	
	/// <summary>
	/// In-flight marker for the user-teams request, cleared in RequestUserTeamsSuccess.
	/// </summary>
	UnityEngine.Coroutine userTeamsLoading;
	/// <summary>
	/// Set by FindActiveUserTeam to the entry of UserTeams whose id equals User.activeUserTeamID,
	/// and stays null when no entry matches.
	/// </summary>
	public UserTeam ActiveUserTeam { get; private set;}
	public List<UserTeam> UserTeams { get; private set; }
	public MatchTeam MatchTeam { get; private set; }
	/// <summary>
	/// One Player per squad member, built from whichever of user, base or match data arrives first;
	/// later loads merge into the existing entries by id instead of replacing the list.
	/// </summary>
	public List<Player> Players { get; private set; }
	public bool UserAvailable		{ get { return User != null; } }
	public bool UserTeamsAvailable	{ get { return UserTeams != null; } }
	public bool ActiveUserTeamAvailable	{ get { return ActiveUserTeam != null; } }
	public bool MatchTeamAvailable	{ get { return MatchTeam != null; } }

	/// <summary>
	/// Parallel lists rebuilt in SetBasePlayers in Players order, index i in one matching index i
	/// in the other, and passed to the ActiveUserTeam rating calculations.
	/// </summary>
	private List<BasePlayer> basePlayers;
	private List<TeamPlayer> userPlayers;
	public MatchFilterStatTracker filterStats;

	public event System.Action OnUserUpdated;
	public event System.Action OnUserTeamsUpdated;
	public event System.Action OnMatchTeamUpdated;
	public event System.Action OnBasePlayersUpdated;
	public event System.Action OnUserPlayersUpdated;
	public event System.Action OnMatchPlayersUpdated;
	public event System.Action OnTacticsUpdated;
    public event System.Action OnRegistrationUpdated;

	/// <summary>
	/// Drops every subscriber of all eight events at once, and filterStats with them.
	/// </summary>
	public void ClearEvents()
	{
		OnUserUpdated = null;
		OnUserTeamsUpdated = null;
		OnMatchTeamUpdated = null;
		OnBasePlayersUpdated = null;
		OnUserPlayersUpdated = null;
		OnMatchPlayersUpdated = null;
		OnTacticsUpdated = null;
		OnRegistrationUpdated = null;
		filterStats = null;
	}
	/// <summary>
	/// The Push methods let outside code raise an event without access to the delegate; each does
	/// nothing when no handler is subscribed.
	/// </summary>
	public void PushOnUserUpdated()
	{
		if (OnUserUpdated != null)
			OnUserUpdated();
	}	
	public void PushOnUserTeamUpdated()
	{
		if (OnUserTeamsUpdated != null)
			OnUserTeamsUpdated();
	}	
	public void PushOnMatchTeamUpdated()
	{
		if (OnMatchTeamUpdated != null)
			OnMatchTeamUpdated();
	}
	public void PushOnBasePlayersUpdated()
	{
		if (OnBasePlayersUpdated != null)
			OnBasePlayersUpdated();
	}
	public void PushOnUserPlayersUpdated()
	{
		if (OnUserPlayersUpdated != null)
			OnUserPlayersUpdated();
	}
	public void PushOnMatchPlayersUpdated()
	{
		if (OnMatchPlayersUpdated != null)
		{
			OnMatchPlayersUpdated.LogInvocationList();
			OnMatchPlayersUpdated();
		}
	}
	public void PushOnTacticsUpdated()
	{
		if (OnTacticsUpdated != null)
			OnTacticsUpdated();
	}

	/// <summary>
	/// Resolves a Types value to the Team held by the matching singleton; any value outside the
	/// five cases gives null.
	/// </summary>
	public static Team Get(Types team)
	{
		switch (team)
		{
		case Types.Home:
			return ManualSingleton<MatchGlobals>.Instance.HomeTeam;		
		case Types.Away:
			return ManualSingleton<MatchGlobals>.Instance.AwayTeam;		
		case Types.Local:
			return ManualSingleton<LocalTeamLoader>.Instance.Team;		
		case Types.Remote:
			return ManualSingleton<RemoteTeamLoader>.Instance.Team;		
		case Types.Selected:
			return ManualSingleton<SelectedGlobals>.Instance.Team;		
		default:
			return null;
		}
	}
	/// <summary>
	/// Builds a Team with no user and one empty UserTeam that is both the active team and the only
	/// list entry, so UserTeamsAvailable and ActiveUserTeamAvailable are true without any server
	/// request.
	/// </summary>
	public static Team CreateTemporary()
	{
		var team = new Team();
		team.ActiveUserTeam = new UserTeam();
		team.UserTeams = new List<UserTeam>();
		team.UserTeams.Add(team.ActiveUserTeam);
		return team;
	}
	/// <summary>
	/// Checks the local team first, then the remote one, by active user team id, and returns null
	/// when neither matches; only the remote team is null-checked, so the local loader is expected
	/// to hold a Team.
	/// </summary>
	public static Team GetByID(int teamID)
	{
		if (ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam != null && ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.id == teamID)
		{
			return ManualSingleton<LocalTeamLoader>.Instance.Team;
		}
		else if (ManualSingleton<RemoteTeamLoader>.Instance.Team != null && ManualSingleton<RemoteTeamLoader>.Instance.Team.ActiveUserTeam != null && ManualSingleton<RemoteTeamLoader>.Instance.Team.ActiveUserTeam.id == teamID)
		{
			return ManualSingleton<RemoteTeamLoader>.Instance.Team;
		}
		return null;
	}
	/// <summary>
	/// Mirrors Get, but returns the loader objects for the same five cases.
	/// </summary>
	public static ITeamLoader GetLoader(Types team)
	{
		switch (team)
		{
		case Types.Home:
			return ManualSingleton<MatchGlobals>.Instance.HomeTeamLoader;		
		case Types.Away:
			return ManualSingleton<MatchGlobals>.Instance.AwayTeamLoader;		
		case Types.Local:
			return ManualSingleton<LocalTeamLoader>.Instance;		
		case Types.Remote:
			return ManualSingleton<RemoteTeamLoader>.Instance;		
		case Types.Selected:
			return ManualSingleton<SelectedGlobals>.Instance;		
		default:
			return null;
		}
	}
	
	/// <summary>
	/// When false, SortBySelectedFilter leaves the Players order untouched.
	/// </summary>
	bool filterSortingEnabled = true;
	
	public bool FilterSortingEnabled
	{
		get { return filterSortingEnabled; }
		set { filterSortingEnabled = value; }
	}
		
	/// <summary>
	/// Drops the match data but keeps the Player objects, so their user and base data survive; the
	/// penalty-taker flag is reset so the next EnsurePenaltyTakersAreValid rebuilds the list for
	/// whatever match team comes next.
	/// </summary>
	public void ClearMatchTeam()
	{
		MatchTeam = null;
		if (Players != null)
		{
			foreach (var player in Players)
			{
				player.ClearMatchPlayer();
			}
			matchPlayersAvailable = false;
		}
		penaltyTakersAreValidated = false;
	}
	
	public bool BasePlayersAvailable 	{ get { return basePlayersAvailable; } }
	public bool UserPlayersAvailable 	{ get { return userPlayersAvailable; } }
	public bool MatchPlayersAvailable 	{ get { return matchPlayersAvailable; } }
	/// <summary>
	/// During a match, meaning the MatchGlobals instance exists, only the match team's tactics
	/// count; at any other time only the active user team's tactics count.
	/// </summary>
	public bool TacticsAvailable	
	{ 
		get 
		{ 
			if (ManualSingleton<MatchGlobals>.Instance != null)
           		return MatchTeamAvailable && MatchTeam.teamTactics != null;
			else
           		return UserTeamsAvailable && ActiveUserTeamAvailable && ActiveUserTeam.teamTactics != null; 
		} 
	}
	
	/// <summary>
	/// In-flight marker for the BasePlayerLoader request; it is cleared only in AddBasePlayers and
	/// SetBasePlayers.
	/// </summary>
	UnityEngine.Coroutine basePlayersLoading;
	bool basePlayersAvailable;
	UnityEngine.Coroutine userPlayersLoading;
	bool userPlayersAvailable;
	bool matchPlayersAvailable;
	
	/// <summary>
	/// Holds the callback of one pending buy; a second BuyPlayer call before the first completes
	/// replaces it.
	/// </summary>
	System.Action<string> onFinishBuy;
	/// <summary>
	/// Selling is refused while the squad has this many players or fewer, so a sale needs at least
	/// 19 and never leaves fewer than 18.
	/// </summary>
	const int MinimumNumberOfPlayers = 18;
	System.Action<string> onFinishSell;
	
	/// <summary>
	/// IsVaildForMatch requires exactly this many starters and exactly RequiredPlayersOnBenchCount
	/// unused substitutes.
	/// </summary>
	const int RequiredPlayersOnPitchCount = 11;
	const int RequiredPlayersOnBenchCount = 7;
	
	/// <summary>
	/// Both comparators order records by teamPlayerID ascending, matching the order SortByPlayerID
	/// gives Players, so the merge loops can walk the two lists in step.
	/// </summary>
	private static Comparison<TeamPlayer> psortByTeamPlayerID = delegate(TeamPlayer a, TeamPlayer b)
	{
		return a.teamPlayerID.CompareTo(b.teamPlayerID);
	};
	private static Comparison<MatchPlayer> psortByTeamPlayerID2 = delegate(MatchPlayer a, MatchPlayer b)
	{
		return a.teamPlayerID.CompareTo(b.teamPlayerID);
	};

	

	/// <summary>
	/// Sorts only once user or match players are loaded; otherwise it logs the two flags and
	/// returns false with the order unchanged.
	/// </summary>
	public bool SortByPlayerID()
	{
		if (UserPlayersAvailable|| MatchPlayersAvailable)
		{
			Players.Sort(delegate(Player a, Player b)
			{
				return a.GetID().CompareTo(b.GetID());
			});
		}
		else
		{
			DebugEx.LogWarningCat("Unable To Sort Players - userPlayersAvailable:", userPlayersAvailable , " matchPlayersAvailable:", matchPlayersAvailable );	
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Match player data is enough only while a match is running, whereas loaded user players are
	/// enough at any time.
	/// </summary>
	public bool SortByPositionIndex()
	{
		if ((ManualSingleton<MatchGlobals>.Instance != null && MatchPlayersAvailable) || UserPlayersAvailable)
		{			
			Players.Sort(delegate(Player a, Player b)
			{
				return a.GetPositionIndex().CompareTo(b.GetPositionIndex());
			});
		}
		else
		{
			DebugEx.LogWarningCat("Unable To Sort Players - userPlayersAvailable:", userPlayersAvailable , " matchPlayersAvailable:", matchPlayersAvailable );	
			return false;
		}

		return true;
		
	}


	/// <summary>
	/// Sorts by the comparison currently chosen in SelectedGlobals; nothing happens when Players is
	/// null or filter sorting is off.
	/// </summary>
	public void SortBySelectedFilter()
	{
		if (Players != null)
		{
            if (FilterSortingEnabled)
    			Players.Sort(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayerSort);
		}
	}
	
	
	/// <summary>
	/// Needs a known user id, so it returns null until a user has been loaded.
	/// </summary>
	public Coroutine RefreshUser()
	{
		if (!UserAvailable)
			return null;
		return LoadUser(User.id);
	}
	/// <summary>
	/// Starts a request only when none is in flight; otherwise it returns the pending coroutine so
	/// callers can yield on the same load.
	/// </summary>
	private Coroutine LoadUser(int userID)
	{
		if (userLoading == null)
			userLoading = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUserURL(userID), RequestUserSuccess);
		return userLoading;
	}
	/// <summary>
	/// Replaces User with a newly deserialized object, then tries to resolve the active team, which
	/// succeeds only if the user teams have also arrived.
	/// </summary>
	void RequestUserSuccess(UnityWebRequest www, System.Object param)
	{
		var tempUser = User;
		User = JsonManager.Deserialize<User>(www.downloadHandler.text);
        // Reference comparison against the previous object, so GameGlobals is told only when this
        // team held the local user's object.
        if (tempUser == ManualSingleton<GameGlobals>.Instance.LocalUser)
		{
			ManualSingleton<GameGlobals>.Instance.OnUserUpdated();
		}
		// Cleared before the event fires so that a handler calling RefreshUser starts a new
		// request instead of receiving the finished one.
		userLoading = null;
		
		if (OnUserUpdated != null)
			OnUserUpdated();

		FindActiveUserTeam();
	}
	
	/// <summary>
	/// The user is already known, so only the teams are fetched; the returned Team stays empty
	/// until RequestUserTeamsSuccess runs, and failureCallback is handed to the request.
	/// </summary>
	public static Team RequestTeam(User user, WebRequestHandler.WebRequestCallback failureCallback = null)
	{		
		var team = new Team();
		team.User = user;
		team.userTeamsLoading = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUserTeamsURL(user.id), team.RequestUserTeamsSuccess,null,  failureCallback);
        AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.LOADING_USERTEAMS, team.userTeamsLoading);

		return team;
	}
	/// <summary>
	/// Fetches both the user and the user teams in parallel; whichever finishes second finds both
	/// present and resolves the active team.
	/// </summary>
	public static Team RequestTeamByUserID( int userID)
	{		
		var team = new Team();
		Team.GetTeam( userID, team);
		return team;
	}
	/// <summary>
	/// Starts both requests without consulting the in-flight markers and registers each coroutine
	/// with WaitingManager.
	/// </summary>
	public static void GetTeam(int userID, Team team)
	{
		team.userLoading = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUserURL(userID), team.RequestUserSuccess);
        AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.LOADING_USER, team.userLoading);

		team.userTeamsLoading = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUserTeamsURL(userID), team.RequestUserTeamsSuccess);
        AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.LOADING_USERTEAMS, team.userTeamsLoading);
	}
	
	/// <summary>
	/// Before the first load completes this returns the pending coroutine, which is null if no load
	/// was started; after that, LoadUserTeams reuses any request in flight.
	/// </summary>
	public Coroutine RefreshUserTeams()
	{
		if (!UserTeamsAvailable)
			return userTeamsLoading;
		return LoadUserTeams();
	}
	/// <summary>
	/// Reads User.id, so User must be set whenever no request is in flight.
	/// </summary>
	private Coroutine LoadUserTeams()
	{
		if (userTeamsLoading == null)
		{
			userTeamsLoading = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUserTeamsURL(User.id), RequestUserTeamsSuccess);
	        AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.LOADING_USERTEAMS, userTeamsLoading);
		}
		return userTeamsLoading;
	}
	
	/// <summary>
	/// For a team created without a user, the first team's userID is used to fetch the user, and
	/// RequestUserSuccess then resolves the active team; otherwise it is resolved now. With no user
	/// and an empty list, FindActiveUserTeam runs and returns at once.
	/// </summary>
	void RequestUserTeamsSuccess(UnityWebRequest www, System.Object param)
	{
		UserTeams = JSONList<UserTeam>.Deserialize<UserTeamJSONList>(www.downloadHandler.text).List;
		userTeamsLoading = null;

		if (!UserAvailable && UserTeams.Count > 0)
		{
			LoadUser(UserTeams[0].userID);
		}
		else 
		{
			FindActiveUserTeam();
		}
	}

	
	// the active user team can only be found once both the user and the user teams are loaded
	void FindActiveUserTeam()
	{
		// These two guards let either success handler call this method; only the call made after
		// both loads finish gets past them.
		if (!UserAvailable)
			return;

		if (!UserTeamsAvailable)
			return;

		// Find returns null if no team has the user's active ID. Tactics are then only defaulted
		// when a team was found.
		ActiveUserTeam = UserTeams.Find(delegate(UserTeam team) { return team.id == User.activeUserTeamID; });
		if (ActiveUserTeam != null && ActiveUserTeam.teamTactics == null)
		{
			ActiveUserTeam.teamTactics = new Tactics();
		}
		
		// Both events fire even when no active team was found and ActiveUserTeam is null.
		if (OnUserTeamsUpdated != null)
			OnUserTeamsUpdated();

		if (OnTacticsUpdated != null)
			OnTacticsUpdated();

		// Players are requested only while user players are not yet loaded, so refreshing the
		// teams later does not reload them.
		if (!userPlayersAvailable)
			RefreshUserPlayers();
	}
	
	/// <summary>
	/// Empties Players and basePlayers in place and leaves the availability flags unchanged before
	/// raising the three player events.
	/// </summary>
	public void ClearPlayers()
	{
		if (Players != null)
			Players.Clear();
		if (this.basePlayers != null)
			this.basePlayers.Clear();
		if (OnBasePlayersUpdated != null)
			OnBasePlayersUpdated();
		if (OnUserPlayersUpdated != null)
			OnUserPlayersUpdated();
		if (OnMatchPlayersUpdated != null)
			OnMatchPlayersUpdated();
	}
	
	/// <summary>
	/// Takes the team id from the active team, or else from the user's activeUserTeamID, and
	/// returns null when neither is known.
	/// </summary>
	public Coroutine RefreshUserPlayers()
	{
		if (!UserTeamsAvailable)
			return null;
		if (userPlayersLoading == null)
		{
			int activeUserTeamID = -1;
			if (ActiveUserTeamAvailable)
				activeUserTeamID = ActiveUserTeam.id;
			else if (UserAvailable)
				activeUserTeamID = User.activeUserTeamID;
			else
				return null;
			userPlayersLoading 	= AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUserPlayersURL(activeUserTeamID), RequestUserPlayersSuccess);
	        AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.LOADING_USER_PLAYERS, userPlayersLoading);
		} 
		return userPlayersLoading;
	}
	/// <summary>
	/// On the first load InitPlayers creates one blank Player per record and the records are
	/// assigned by index; on later loads they are merged into the existing entries by id.
	/// </summary>
	void RequestUserPlayersSuccess(UnityWebRequest www, System.Object param)
	{
		var playersJSONList = JSONList<TeamPlayer>.Deserialize<TeamPlayerJSONList>(www.downloadHandler.text);
		userPlayersLoading = null;
				
		if (!InitPlayers(playersJSONList.List.Count))
		{
			// Sorting both sides by teamPlayerID lets one pass pair them, with pos walking Players
			// and i walking the incoming records.
			SortByPlayerID();
			playersJSONList.List.Sort( psortByTeamPlayerID );
			int pos = 0;
			for (int i = 0; i < playersJSONList.List.Count; ++i)
			{
				var player = default(Player);
				if (pos == Players.Count)
				{
					player = new Player();
					Players.Add(player);
					basePlayersAvailable = false;
				}
				else 
				{
					var playerId = Players[pos].GetID();
					// If there is a mismatch we need to decide if we reuse this player 
					// or this id is missing so we need to create a new player
					// so for now just add the logic that if id is -1 then its a new player
					if (playerId >= 0 && playerId != playersJSONList.List[i].teamPlayerID)
					{						
						player = new Player();
						Players.Add(player);
						basePlayersAvailable = false;
					}
					else
					{
						player = Players[pos];
						++pos;	
					}
				}
				player.SetUserPlayer(playersJSONList.List[i]);
			}
		}
		else 
		{
			// InitPlayers has just created exactly Count blank entries, so pairing by index is
			// enough.
			for(int i = 0; i < playersJSONList.List.Count; i++)
			{
				Players[i].SetUserPlayer(playersJSONList.List[i]);
			}
		}
		userPlayersAvailable = true;
		
		if (OnUserPlayersUpdated != null)
			OnUserPlayersUpdated();		
				
		// Base players are requested after the first user-player load, and again whenever the
		// merge appended a new entry.
		if (!basePlayersAvailable)
			RefreshBasePlayers();
	}
	/// <summary>
	/// Requires loaded user teams; the loader is given this Team, and only AddBasePlayers and
	/// SetBasePlayers clear the marker.
	/// </summary>
	public Coroutine RefreshBasePlayers()
	{
		if (!UserTeamsAvailable)
			return null;
		if (basePlayersLoading == null)
		{
			basePlayersLoading = ManualSingleton<BasePlayerLoader>.Instance.Request(this);
            AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.LOADING_BASE_PLAYERS, basePlayersLoading);
		}
		return basePlayersLoading;
	}
	
	
	/// <summary>
	/// Appends a new Player for every base record without matching it to existing entries, and
	/// creates the list if it is missing.
	/// </summary>
	public void AddBasePlayers(List<BasePlayer> basePlayers)
	{
		basePlayersLoading = null;
		
		if (Players == null)
			Players = new List<Player>(basePlayers.Count);

		for (int j = 0; j < basePlayers.Count; j++)
		{
			var newPlayer = new Player();
			newPlayer.SetBasePlayer(basePlayers[j]);
			Players.Add(newPlayer);
		}
		
		basePlayersAvailable = true;
		if (OnBasePlayersUpdated != null)
			OnBasePlayersUpdated();
	}
	/// <summary>
	/// Links each Player that has user data to its base record through the dictionary indexer,
	/// which throws KeyNotFoundException for a missing basePlayerID. Players without user data are
	/// skipped, and the parallel lists are rebuilt in Players order.
	/// </summary>
	public void SetBasePlayers(Dictionary<int, BasePlayer> basePlayers)
	{

		basePlayersLoading = null;
		
		this.basePlayers = new List<BasePlayer>(Players.Count);
		this.userPlayers = new List<TeamPlayer>(Players.Count);
		foreach(var player in Players)
		{
			if (player.UserPlayerAvailable)
			{
				player.SetBasePlayer(basePlayers[player.UserPlayer.basePlayerID]);
				if (player.BasePlayerAvailable)
				{
					this.basePlayers.Add(player.BasePlayer);
					userPlayers.Add(player.UserPlayer);
					continue; 
				}

				// we should NEVER be having this - we should always be able to link a User Player to a Base Player!
				// which doing this at least lets us sort this thing out vs breaking elsewhere
				this.basePlayers.Add(null);
				userPlayers.Add(player.UserPlayer);
				continue;
			}
		}
		
		basePlayersAvailable = true;
		if (OnBasePlayersUpdated != null)
			OnBasePlayersUpdated();
	}
	
	/// <summary>
	/// Merges the players before raising the events so handlers already see them, and loads the
	/// user teams when this team has only match data.
	/// </summary>
	public void SetMatchTeam(MatchTeam matchTeam)
	{
		MatchTeam = matchTeam;
		penaltyTakersAreValidated = false;
		SetMatchPlayers(matchTeam.players);			//set match players = what was written first time
		if (OnMatchTeamUpdated != null)
			OnMatchTeamUpdated();
		if (OnTacticsUpdated != null)
			OnTacticsUpdated();
		if (!UserTeamsAvailable)
			LoadUserTeams();
	}
	
	/// <summary>
	/// Same merge as for user players, except that on an id mismatch the Player is skipped rather
	/// than a new one created. Example: Players 3, 5, 7 and match players 5, 7. Position 0 (id 3)
	/// is skipped, 5 goes to position 1 and 7 to position 2, so 3 gets no match data. pos advances
	/// every pass, i only on an assignment.
	/// </summary>
	void SetMatchPlayers(List<MatchPlayer> matchPlayers)
	{
		if (!InitPlayers(matchPlayers.Count))
		{
			SortByPlayerID();
			matchPlayers.Sort( psortByTeamPlayerID2 );
			int pos = 0;
			for (int i = 0; i < matchPlayers.Count; ++pos)
			{
				if (pos == Players.Count)
				{
					Players.Add(new Player());
					// An appended entry has neither base nor user data, so both flags are cleared
					// to force those loads again.
					basePlayersAvailable = false;
					userPlayersAvailable = false;
				}
				else 
				{
					var playerId = Players[pos].GetID();
					// on a mismatch skip this player and try the match player against the next one
					if (playerId >= 0 && playerId != matchPlayers[i].teamPlayerID)
					{
						continue;
					}
				}
				Players[pos].SetMatchPlayer(matchPlayers[i]);
				++i;	
			}
		}
		else 
		{
			for(int i = 0; i < matchPlayers.Count; i++)
			{
				Players[i].SetMatchPlayer(matchPlayers[i]);
			}
		}
		
		penaltyTakersAreValidated = false;
		matchPlayersAvailable = true;
		
		if (OnMatchPlayersUpdated != null)
			OnMatchPlayersUpdated();
		
		// The user-player reload in turn reloads base players, because its success checks
		// basePlayersAvailable.
		if (!userPlayersAvailable)
			RefreshUserPlayers();
	}
	/// <summary>
	/// Returns true only when it has just created the list filled with capacity blank Players;
	/// false means the list already existed and the caller must merge by id.
	/// </summary>
	bool InitPlayers(int capacity)
	{
		if (Players == null)
		{
			Players = new List<Player>(capacity);
			for(int i = 0; i < capacity; i++)
			{
				Players.Add(new Player());
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Takes a field name and value but only logs an error; no request is sent.
	/// </summary>
	public void RequestSaveUserTeam(string param, string value)
	{
		Debug.LogError("Calls for updating team have changed and this code flow was no longer used - so now disabled");
	}

	
	/// <summary>
	/// Returns null without a user. Otherwise it posts one TeamChangeRequest holding the active
	/// team's tactics and id, plus one entry for each Player marked dirty, serialized as JSON in
	/// the teamChangeRequest form field. Dirty flags are not reset here.
	/// </summary>
	public Coroutine SaveTactics(WebRequestHandler.WebRequestCallback onSaveUserTeamSuccess)
	{
		if (User == null)		//should be ok if user team null, team change rqst uses existing logged in user
			return null;
		var request = new TeamChangeRequest();
		request.teamTactics = ActiveUserTeam.teamTactics;
		request.userTeamID = ActiveUserTeam.id;
		request.theTeamPlayers = new List<TeamChangeRequest.PlayerChanges>();
		foreach(var p in Players)
		{
			if (p.IsDirty)
			{
				TeamChangeRequest.PlayerChanges c = new TeamChangeRequest.PlayerChanges();
				request.theTeamPlayers.Add(c);
				c.currentPosition 	= p.UserPlayer.currentPosition;
				c.playerInstructions= p.UserPlayer.playerInstructions;
				c.positionIndex		= p.UserPlayer.positionIndex;
				c.startingPosition	= p.UserPlayer.startingPosition;
				c.status			= p.UserPlayer.status;
				c.teamPlayerID	 	= p.UserPlayer.teamPlayerID;
			}
		}
		
		
		Dictionary<string, string> form = new Dictionary<string, string>();
        form["teamChangeRequest"] 	= JsonManager.Serialize(request);

	    return AutoSingleton<WebRequestHandler>.Instance.BeginPOSTRequest(ServerInfo.GetTeamChangeRequestURL(), WebRequestHandler.SerializeSimpleForm(form), onSaveUserTeamSuccess);
	}
	
	/// <summary>
	/// Non-null while a delayed save is pending, so calls within that second collapse into one
	/// save.
	/// </summary>
	UnityEngine.Coroutine delayedSaveTacticsCoroutine;
	/// <summary>
	/// Also hooks application quit and pause so a pending save is sent before the app stops or goes
	/// to the background.
	/// </summary>
	public void RequestSaveTactics()
	{
		if (delayedSaveTacticsCoroutine == null)
		{
			delayedSaveTacticsCoroutine = AutoSingleton<WebRequestHandler>.Instance.DelayedAction(1f, DelayedSaveTactics);
			AutoSingleton<ApplicationEvents>.Instance.ApplicationQuit += DelayedSaveTactics;
			AutoSingleton<ApplicationEvents>.Instance.ApplicationPaused += DelayedSaveTactics;

		}
	}
	
	/// <summary>
	/// Whichever of the timer, quit or pause comes first stops the timer, removes both hooks and
	/// saves once, so a later quit or pause does not save again.
	/// </summary>
	void DelayedSaveTactics()
	{
		AutoSingleton<WebRequestHandler>.Instance.StopCoroutine(delayedSaveTacticsCoroutine);
		delayedSaveTacticsCoroutine = null;
		AutoSingleton<ApplicationEvents>.Instance.ApplicationQuit -= DelayedSaveTactics;
		AutoSingleton<ApplicationEvents>.Instance.ApplicationPaused -= DelayedSaveTactics;
		SaveTactics(null);
	}
	
	/// <summary>
	/// Records checkpoint entries from the player's base data, then requests the purchase with the
	/// same handler for success and failure; BasePlayer and ActiveUserTeam must be set.
	/// </summary>
	public Coroutine BuyPlayer(Player player, System.Action<string> onFinish = null)
	{
		if (player == null)
			return null;
		
		// Checkpoint Data
		Checkpoint.Transfer("Transfer_PlayerBought",player.BasePlayer.GetLongName(),player.BasePlayer.value);
		Checkpoint.Transfer("Transfer_PlayerBoughtRank",player.BasePlayer.GetLongName(),Mathf.FloorToInt(player.BasePlayer.calcAverageAttributeRating(player.UserPlayer)));
		Checkpoint.Economy ("Economy_ClubFundsSpent", "Transfer_PlayerBought", 0); 

		onFinishBuy = onFinish;
		var coroutine = AutoSingleton<WebRequestHandler>.Instance.BeginRequest (ServerInfo.GetBuyPlayerURL(ActiveUserTeam.id, player.BasePlayer.playerID), OnBuyPlayerSuccessful, player, OnBuyPlayerSuccessful); 
        AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.BUYING_PLAYER, coroutine);
		return coroutine;
	}
	
	/// <summary>
	/// Transport error text takes priority. Otherwise the body is read as a BuyError: none
	/// refreshes the user, players and teams, and any other value becomes localized text. The
	/// callback gets null on success and is cleared so it fires only once.
	/// </summary>
	void OnBuyPlayerSuccessful(UnityWebRequest www, System.Object param)
	{	
		string errorText = null;
														 
		if (!string.IsNullOrEmpty(WebRequestHandler.GetErrorText(www)))
		{
			errorText = WebRequestHandler.GetErrorText(www);
		}
		else 
		{
			var error = JsonManager.Deserialize<TransferManager.BuyError>(www.downloadHandler.text);
			if (error == TransferManager.BuyError.none)
			{
				RefreshUser();
				RefreshUserPlayers();
				RefreshUserTeams();
			}
			else
			{
				errorText = Language.GetEnum(error);
			}
		}
		
		if (onFinishBuy != null)
			onFinishBuy(errorText);
		
		onFinishBuy = null;
	}
	
	
	/// <summary>
	/// Returns null when the sale is allowed. The squad-size check comes before the ownership
	/// check, so with 18 players an unowned player still gets the size error.
	/// </summary>
	public string CanSellPlayer(Player player)
	{
		if (Players.Count <= MinimumNumberOfPlayers)
		{
			return Language.Get("ERROR_CANNOTSELLPLAYER");
		}
		
		if (player == null || !Players.Contains(player))
		{
			return Language.Get("ERROR_PLAYER_NOT_OWNED");
		}
		
		return null;
	}
	
	
	/// <summary>
	/// The player is removed from Players before the server answers, so the UI sees the sale at
	/// once; both failure paths append the player back at the end of the list, not at the old
	/// position.
	/// </summary>
	public void SellPlayer(Player player, System.Action<string> onFinished)
	{
		if (player == null)
		{
			onFinished(Language.Get("ERROR_NO_PLAYER"));
			return;
		}
		
		if (Players.Count <= MinimumNumberOfPlayers)
		{
			onFinished(Language.Get("ERROR_CANNOTSELLPLAYER"));
			return;
		}
		
		if (Players.Remove(player))
		{	
			onFinishSell = onFinished;
			
			// Hack We Need To Make Sure Position Is Not Held By A Sold Player
			switch (player.GetPlayerStatus())
			{
				case MatchPlayer.PlayerStatus.OnPitch:
				case MatchPlayer.PlayerStatus.UnusedSub:
				{
					// A sold starter or substitute hands position and status to a player outside
					// the match squad, or failing that to anyone not on the pitch, who is marked
					// dirty so SaveTactics includes the change.
					Player spare = Players.Find(delegate(Player a) {return a.GetPlayerStatus() == MatchPlayer.PlayerStatus.NotInMatchSquad;} );
					if (spare == null)
					{
						spare = Players.Find(delegate(Player a) 
							{
								return a.GetPlayerStatus() != MatchPlayer.PlayerStatus.OnPitch;
							});
					}
					spare.SetCurrentPosition(player.GetPositionIndex(), player.GetCurrentPosition());
					spare.UserPlayer.status = player.GetPlayerStatus();
					spare.SetDirty();
					break;
				}
			}
			// Posted before the sale request, so the handover is saved whatever the sale's
			// outcome.
			SaveTactics(null);
			
			// Checkpoint Data
			Checkpoint.Transfer("Transfer_PlayerSold",player.BasePlayer.GetLongName(),player.BasePlayer.sellValue);
			Checkpoint.Transfer("Transfer_PlayerSoldRank",player.BasePlayer.GetLongName(),Mathf.FloorToInt(player.BasePlayer.calcAverageAttributeRating(player.UserPlayer)));
			Checkpoint.Economy ("Economy_ClubFundsEarned", "Transfer_PlayerSold", 0); 

			if (OnUserPlayersUpdated != null)
				OnUserPlayersUpdated();
			// The player travels as the request parameter so either failure handler can restore
			// it.
			var coroutine = AutoSingleton<WebRequestHandler>.Instance.BeginRequest (ServerInfo.GetSellPlayerURL(ActiveUserTeam.id, player.UserPlayer.teamPlayerID), OnSellPlayerSuccessful, player, OnSellPlayerFailure);
            AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.SELLING_PLAYER, coroutine);
			return;
		}

		onFinished(Language.Get("ERROR_PLAYER_NOT_OWNED"));
	}
	
	/// <summary>
	/// A completed request can still carry a BuyError; only none counts as a sale, and only then
	/// does the screen navigate back.
	/// </summary>
	void OnSellPlayerSuccessful(UnityWebRequest www, System.Object param)
	{
		var error = JsonManager.Deserialize<TransferManager.BuyError>(www.downloadHandler.text);
		if (error == TransferManager.BuyError.none)
		{
			RefreshUser();
			RefreshUserTeams();
			ManualSingleton<SceneNavigation>.Instance.Back();
			onFinishSell(null);
		}
		else
		{
			SellFailedSoAddPlayerBack((Player)param);
			onFinishSell(Language.GetEnum(error));
		}
	}
	
	void SellFailedSoAddPlayerBack(Player p)
	{
		Players.Add(p);
		if (OnUserPlayersUpdated != null)
			OnUserPlayersUpdated();
	}
			
	/// <summary>
	/// Transport failure: the player is restored and the callback receives the raw response body as
	/// its error text.
	/// </summary>
	void OnSellPlayerFailure(UnityWebRequest www, System.Object param)
	{
		SellFailedSoAddPlayerBack((Player)param);
		onFinishSell(www.downloadHandler.text);
	}
	
	/// <summary>
	/// The match team is used only when a match is running and its team is loaded; otherwise the
	/// active user team must be set.
	/// </summary>
	public Tactics.Formation GetFormation()
	{
		if (ManualSingleton<MatchGlobals>.Instance != null && MatchTeamAvailable) // ADDED INSTANCE TO DEFAULT TO USER TEAM ON MATCH RESULTS
			return MatchTeam.teamTactics.formation;
		else
			return ActiveUserTeam.teamTactics.formation;
		
	}
	
	public Tactics GetTactics()
	{
		if (ManualSingleton<MatchGlobals>.Instance != null && MatchTeamAvailable)
			return MatchTeam.teamTactics;
		else
			return ActiveUserTeam.teamTactics;
	}
	
	
	/// <summary>
	/// Returns false when the formation is unchanged. In a match the match team, which must be
	/// loaded, is edited and its starting eleven rearranged; outside a match the active team is
	/// edited and a delayed save is queued.
	/// </summary>
	public bool ChangeFormation(Tactics.Formation newFormation)
	{
		bool useMatchTeam = ManualSingleton<MatchGlobals>.Instance != null;
		
		var oldTactics = (!useMatchTeam) ? ActiveUserTeam.teamTactics : MatchTeam.teamTactics;
		
		if (newFormation == oldTactics.formation)
			return false;
		
		if (useMatchTeam)
		{
			// Any battle status ordered below BATTLE_IN_PLAY is recorded as a pre-match change,
			// the rest as an in-match change.
			if (ManualSingleton<MatchServerConnection>.Instance.BattleStatus < BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY)
			{
				Checkpoint.PreMatch("PreMatch_FormationChanged",newFormation.ToString());
			}
			else
			{
				Checkpoint.MatchEngine("MatchEngine_FormationChanged",newFormation.ToString());
			}
			MatchTeam.teamTactics.formation = newFormation;
			MatchTeam.arrangeStartingElevenForFormation();
		}
		else
		{
			ActiveUserTeam.teamTactics.formation = newFormation;
			RequestSaveTactics();
		}
		if (OnTacticsUpdated != null)
			OnTacticsUpdated();
		
		return true;
	}
	
	/// <summary>
	/// Compares every field, and if any differs the whole newTactics object replaces the stored
	/// one. In a match a new formation is also applied and the eleven rearranged first; outside a
	/// match the replacement carries the formation.
	/// </summary>
	public bool ChangeTactics(Tactics newTactics)
	{
		bool useMatchTeam = ManualSingleton<MatchGlobals>.Instance != null;

		Tactics oldTactics = (!useMatchTeam) ? ActiveUserTeam.teamTactics : MatchTeam.teamTactics;
		
		bool someTacticWasChanged = false;
		
		if (newTactics.formation != oldTactics.formation)
		{
			if (useMatchTeam)
			{
				penaltyTakersAreValidated = false;
				if (ManualSingleton<MatchServerConnection>.Instance.BattleStatus < BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY)
				{
					Checkpoint.PreMatch("PreMatch_FormationChanged",newTactics.formation.ToString());
				}
				else
				{
					Checkpoint.MatchEngine("MatchEngine_FormationChanged", newTactics.formation.ToString());
				}
				MatchTeam.teamTactics.formation = newTactics.formation;
				MatchTeam.arrangeStartingElevenForFormation();
			}
			someTacticWasChanged = true;
		}
		
		// The |= operator evaluates every comparison, so each changed field records its own
		// checkpoint even after an earlier one has already returned true.
		someTacticWasChanged |= WasTacticChanged<Tactics.Mentality>( newTactics.mentality, oldTactics.mentality, useMatchTeam);
		someTacticWasChanged |= WasTacticChanged<Tactics.PlayStyle>( newTactics.playerStyle, oldTactics.playerStyle, useMatchTeam);
		someTacticWasChanged |= WasTacticChanged<Tactics.PlayFocus>( newTactics.playerFocus, oldTactics.playerFocus, useMatchTeam);
		someTacticWasChanged |= WasTacticChanged<Tactics.Aggression>( newTactics.aggression, oldTactics.aggression, useMatchTeam);
		someTacticWasChanged |= WasTacticChanged<Tactics.Offside>( newTactics.offside, oldTactics.offside, useMatchTeam);
		someTacticWasChanged |= WasTacticChanged<Tactics.CounterAttack>( newTactics.counterAttack, oldTactics.counterAttack, useMatchTeam);
		
		if (someTacticWasChanged)
		{
			if (useMatchTeam)
			{
				MatchTeam.teamTactics = newTactics;
			}
			else
			{
				ActiveUserTeam.teamTactics = newTactics;
				RequestSaveTactics();
			}
			if (OnTacticsUpdated != null)
				OnTacticsUpdated();
		}
		
		return someTacticWasChanged;
	}
	
	/// <summary>
	/// object.Equals compares the boxed values, and checkpoints are recorded only in a match; for
	/// Tactics.Mentality the pre-match name becomes PreMatch_TacticsChangedMentality.
	/// </summary>
	bool WasTacticChanged<T>( T newValue, T oldValue, bool useMatchTeam) where T : struct
	{	
		if (!object.Equals(oldValue, newValue))
		{
			if (useMatchTeam)
			{
				if (ManualSingleton<MatchServerConnection>.Instance.BattleStatus < BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY)
				{
					Checkpoint.PreMatch("PreMatch_TacticsChanged"+typeof(T).Name,newValue.ToString());
				}
				else
				{
					Checkpoint.MatchEngine("MatchEngine"+"_TacticsChanged"+typeof(T).Name,newValue.ToString());
				}
			}
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns false only for a team other than the local one whose main colour equals the local
	/// team's, so the two sides look different on screen; with no local active team it returns
	/// true.
	/// </summary>
	public bool UseHomeColors()
	{
		// sometimes not set as no user
		if(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam == null)
		{
			return true;
		}
		// need to be clever here, if the color is the same as the current loggedin user, we should use the away team
		if (ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.id != this.ActiveUserTeam.id && 
			ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.mainColour == this.ActiveUserTeam.mainColour)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// White when there is no active team; otherwise the main and second colours swap whenever
	/// UseHomeColors returns false. GetSecondaryColor applies the reverse choice.
	/// </summary>
	public Color GetPrimaryColor()
	{
		if (ActiveUserTeam == null)
			return Color.white;
		if (UseHomeColors())
			return ActiveUserTeam.mainColour.ToUnityColor();
		else 
			return ActiveUserTeam.secondColour.ToUnityColor();
	}
	public Color GetSecondaryColor()
	{		
		if (UseHomeColors())
			return ActiveUserTeam.secondColour.ToUnityColor();
		else 
			return ActiveUserTeam.mainColour.ToUnityColor();
	}
	
	/// <summary>
	/// Casts the stored integer progress to the enum; NoUser is returned only when no user is
	/// loaded.
	/// </summary>
	public RegistrationStages GetRegistrationStage()
	{
		if (UserAvailable)
			return (RegistrationStages)User.registrationProgress;
		return RegistrationStages.NoUser;
	}
	
	// client side we need to make sure we consider the order of the stages
	//	- if the current progress is already at or beyond the requested stage the progress is not saved down
	public void SetRegistrationStage(RegistrationStages stage,
									 WebRequestHandler.WebRequestCallback onSuccess, 
									 WebRequestHandler.WebRequestCallback onFail)
	{
		// Example: with progress at 3, a request for stage 2 or 3 calls onSuccess(null, null) at
		// once and sends nothing.
		if ((int)stage <= User.registrationProgress)
		{
			onSuccess(null, null);
			return;
		}

		// On success the local progress and the event are updated before onSuccess. On failure the
		// progress still advances when the same delegate was passed for both callbacks.
		AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateRegistrationProgressURL(User.id, (int)stage), 
			(UnityWebRequest www, System.Object o) => { User.registrationProgress = (int)stage; if (OnRegistrationUpdated != null) OnRegistrationUpdated(); if (onSuccess != null) onSuccess(www, o); },
			null,
			(UnityWebRequest www, System.Object o) => { if(onFail == onSuccess) User.registrationProgress = (int)stage; if (onFail != null) onFail(www, o); },
			true,
			true);
	}
	
	
	//Update Colors to server
	public bool SetColors(ColourChoice.COLOUR_CHOICE primary, ColourChoice.COLOUR_CHOICE secondary, bool saveToServer = true, bool justCheck = false)
	{
		// Colours are stored as the decimal string of the enum value, so the comparison converts
		// the same way. Returns false when both are unchanged, and with justCheck reports a
		// difference without writing it.
		if (ActiveUserTeam.mainColour == ((int)primary).ToString() && ActiveUserTeam.secondColour == ((int)secondary).ToString())
			return false;
		
		// if just wanted to check if different, done with it
		if (justCheck)
			return true;
		
		ActiveUserTeam.mainColour = ((int)primary).ToString();
		ActiveUserTeam.secondColour = ((int)secondary).ToString();

		if (OnUserTeamsUpdated != null)
			OnUserTeamsUpdated();

		if (saveToServer)
		{				
			RequestSaveUserTeam ("colorOne", ActiveUserTeam.mainColour);
			RequestSaveUserTeam ("colorTwo", ActiveUserTeam.secondColour);
		}
			
		return true;
	}	
	/// <summary>
	/// Same pattern as SetColors, with the shape and decal ids held as strings.
	/// </summary>
	public bool SetBadge(int shape, int decal, bool saveToServer = true, bool justCheck = false)
	{		
		if (ActiveUserTeam.badgeShapeID == shape.ToString() && ActiveUserTeam.badgeDecalID == decal.ToString())
			return false;
		
		// if just wanted to check if different, done with it
		if (justCheck)
			return true;
		
		ActiveUserTeam.badgeShapeID = shape.ToString();
		ActiveUserTeam.badgeDecalID = decal.ToString();
		
		if (OnUserTeamsUpdated != null)
			OnUserTeamsUpdated();

		if (saveToServer)
		{			
			RequestSaveUserTeam ("badgeShape", ActiveUserTeam.badgeShapeID);
			RequestSaveUserTeam ("badgeDecal", ActiveUserTeam.badgeDecalID);
		}
		
		return true;
	}	
	/// <summary>
	/// Compares the integer ids directly; only the home strip id is passed to the save call.
	/// </summary>
	public bool SetStrip(int home, int away, bool saveToServer = true, bool justCheck = false)
	{	
		if (ActiveUserTeam.stripID == home && ActiveUserTeam.stripAwayID == away)
			return false;
		
		// if just wanted to check if different, done with it
		if (justCheck)
			return true;
		
		ActiveUserTeam.stripID = home;
		ActiveUserTeam.stripAwayID = away;

		if (OnUserTeamsUpdated != null)
			OnUserTeamsUpdated();

		if (saveToServer)
		{		
			RequestSaveUserTeam ("stripID", ActiveUserTeam.stripID.ToString());
		}
		
		return true;
	}

	/// <summary>
	/// In a match these delegate to MatchTeam, otherwise to ActiveUserTeam with the parallel lists,
	/// which stay null until SetBasePlayers has run.
	/// </summary>
	public float calcAttackingDisplayRating()
	{
		return ManualSingleton<MatchGlobals>.Instance != null ? MatchTeam.calcAttackingDisplayRating() : ActiveUserTeam.calcAttackingDisplayRating(basePlayers, userPlayers);
	}

	public float calcDefendingDisplayRating()
	{
		return ManualSingleton<MatchGlobals>.Instance != null ? MatchTeam.calcDefendingDisplayRating() : ActiveUserTeam.calcDefendingDisplayRating(basePlayers);
	}

	public float calcGKDisplayRating()
	{
		return ManualSingleton<MatchGlobals>.Instance != null ? MatchTeam.calcGKDisplayRating() : ActiveUserTeam.calcGKDisplayRating(basePlayers);
	}

	public float calcMentalDisplayRating()
	{
		return ManualSingleton<MatchGlobals>.Instance != null ? MatchTeam.calcMentalDisplayRating() : ActiveUserTeam.calcMentalDisplayRating(basePlayers);
	}
	
	public float calcPhysicalDisplayRating()
	{
		return ManualSingleton<MatchGlobals>.Instance != null ? MatchTeam.calcPhysicalDisplayRating() : ActiveUserTeam.calcPhysicalDisplayRating(basePlayers,userPlayers);
	}
	
	

	/// <summary>
	/// forceUserTeam takes the user-team rating even while a match is running.
	/// </summary>
	public float calcMatchMakingRating(bool forceUserTeam = false)
	{
		return ManualSingleton<MatchGlobals>.Instance != null && !forceUserTeam ? MatchTeam.calcDisplayRating() : ActiveUserTeam.calcMatchSquadDisplayRating(basePlayers,userPlayers);
	}
	// Don't use this its a duplicate use the other one above
	public float calcDisplayRating()
	{
		return ManualSingleton<MatchGlobals>.Instance != null ? MatchTeam.calcDisplayRating() : ActiveUserTeam.calcMatchSquadDisplayRating(basePlayers,userPlayers) ;
	}
	
	public MatchPlayer.PlayerStarLevel calcTeamStarLevel()
	{
		return ManualSingleton<MatchGlobals>.Instance != null ? MatchTeam.calcTeamStarLevel() : ActiveUserTeam.calcTeamStarLevel(basePlayers,userPlayers);
	}
	
	public int countBlankPlayers()
	{
		// Always uses the user-team lists, whether or not a match is running.
		return ActiveUserTeam.countBlankPlayers(basePlayers,userPlayers);
	}
	
	// New Use Case Where We Need To Bring Over Match Tactics From One Team To Another
	public void CloneMatchTactics(Team to)
	{
		// In this case we know the two teams are compatible and in their base form
		// so we can just directly clone the match information from one to the other
		if (to.MatchTeam == null)
		{
           // A target without match data gets an empty match team with default tactics.
           to.MatchTeam = new MatchTeam();
           to.MatchTeam.teamTactics = new Tactics();
		}
		// A new target list gets a blank MatchPlayer per entry; otherwise both sides are sorted by
		// id so that index idx names the same player on both teams.
		if (to.InitPlayers(Players.Count))
		{
			for (int idx = 0; idx < to.Players.Count; ++idx)
			{
				to.Players[idx].SetMatchPlayer(new MatchPlayer());
			}
		}
		else 
		{
			SortByPlayerID();
			to.SortByPlayerID();
		}
		MatchTeam.teamTactics.GenericClone(to.MatchTeam.teamTactics);
		// Copying Match Player Will Be More Difficult But A Similar Pattern
		for (int idx = 0; idx < Players.Count; ++idx)
		{
			if (Players[idx].MatchPlayerAvailable)
			{
				Players[idx].MatchPlayer.Clone(to.Players[idx].MatchPlayer);
			}
		}
		// Marks the target's match players available and raises the target's events, not this
		// team's.
		to.matchPlayersAvailable = true;
		if (to.OnMatchTeamUpdated != null)
			to.OnMatchTeamUpdated();
		if (to.OnTacticsUpdated != null)
			to.OnTacticsUpdated();
		if (to.OnMatchPlayersUpdated != null)
			to.OnMatchPlayersUpdated();
	}
	
	public string GetTeamName()
	{
		// Empty string when neither a match team nor the user teams are loaded.
		if (ManualSingleton<MatchGlobals>.Instance != null && MatchTeamAvailable)
			return MatchTeam.teamName;
		if (UserTeamsAvailable)
			return ActiveUserTeam.teamName;
		return string.Empty;
	}
	
	// Pre Conditions For Match

	public bool IsVaildForMatch()
	{
		// Uses user-player status, not match status: exactly 11 starters with no injury or ban,
		// then exactly 7 unused substitutes. Twelve starters fail, and bench players are not
		// checked for injuries.
		int onPitchCount = 0;
		
		foreach(Player player in Players)
		{
			if (player.UserPlayer.status == MatchPlayer.PlayerStatus.OnPitch)
			{
				if (player.UserPlayer.injuredStatus >0)
				{
					return false;
				}
				
				if (player.UserPlayer.banStatus >0)
				{
					return false;
				}				
				
				++onPitchCount;
			}
		}
		
		if (onPitchCount !=  RequiredPlayersOnPitchCount)
		{
			return false;
		}
		
		int onBenchCount = 0;
		
		foreach(Player player in Players)
		{
			if (player.UserPlayer.status == MatchPlayer.PlayerStatus.UnusedSub)
			{
				++onBenchCount;
			}
		}
		
		if (onBenchCount !=  RequiredPlayersOnBenchCount)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Only the reference inside userPlayers is swapped; the Player entries are untouched, and an
	/// old player not in the list changes nothing.
	/// </summary>
	public void ReplaceUserPlayer(TeamPlayer oldPlayer, TeamPlayer newPlayer)
	{
		if (oldPlayer == null)
		{
			return;
		}
		int index = userPlayers.IndexOf(oldPlayer);
		if(index >= 0)
		{
			userPlayers[index] = newPlayer;
		}
	}
	
	/// <summary>
	/// Reset by SetMatchTeam, SetMatchPlayers, ClearMatchTeam and a formation change in
	/// ChangeTactics, so the taker list is rebuilt only after those changes.
	/// </summary>
	private bool penaltyTakersAreValidated = false;
	public int penaltyShootoutGoals = 0;
	/// <summary>
	/// Maximum length of the taker list, which is filled up to this count when enough eligible
	/// players exist.
	/// </summary>
	private const int PenaltyCount = 10;

	public void EnsurePenaltyTakersAreValid()
	{
		if (!MatchTeamAvailable || penaltyTakersAreValidated)		// we do run this alot and we don't need to it's really to self heal to make sure the sequence is right
		{
			return;
		}
		// The list is edited in place, so the corrections are stored in the match tactics.
		var takerIds = MatchTeam.teamTactics.penaltyTakers;
		if(takerIds == null)
		{
			// Each -1 placeholder is dropped by the pruning loop below unless an eligible player
			// has that id.
			takerIds = new List<int>(PenaltyCount);
			for (var i = 0; i < PenaltyCount; i++)
			{
				takerIds.Add(-1);
			}
			MatchTeam.teamTactics.penaltyTakers = takerIds;
		}		
		//collect the match players
		List<Player> mPlayers = new List<Player>(PenaltyCount);
		for (int i = 0; i < Players.Count; i++)
		{
			Player mp = Players[i];
			// Eligible takers are on the pitch by match status and pass CanPlay.
			if((mp.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.OnPitch) && (mp.CanPlay()))
			{
				mPlayers.Add(mp);
			}
		}
		mPlayers.Sort(delegate(Player a, Player b) 
		{
			return a.GetID().CompareTo(b.GetID());
		});
		//remove any taker already in.. no duplicates.
		for (int i = 0; i < takerIds.Count; i++)
		{
			int penaltyTakerID = takerIds[i];
			// Each taker still on the pitch is removed from mPlayers, so the same player can
			// never be added again below as a duplicate.
			int index = mPlayers.FindIndex((Player p) => {return p.GetID() == penaltyTakerID;});
			// Example: takers 7, -1, 9 with eligible ids 7, 8, 9. 7 is kept and leaves the pool,
			// -1 is removed and i steps back, 9 is kept. Takers become 7, 9, and 8 is appended
			// next.
			if(index < 0)
			{
				takerIds.RemoveAt(i);
				i--;
			}
			else
			{
				mPlayers.RemoveAt(index);
			}
		}
		// now fill in any missing takers sort by finishing with first taker through to last
		if((takerIds.Count < PenaltyCount) && (mPlayers.Count > 0))
		{
			// The negated comparison sorts by finishing in descending order, so the best remaining
			// finisher fills the earliest free slot.
			mPlayers.Sort(delegate(Player a, Player b) 
			{
				return -a.BasePlayer.finishing.CompareTo(b.BasePlayer.finishing);
			});
			int playerIndex = 0;
			for (int i = takerIds.Count; i < PenaltyCount; i++)
			{
				takerIds.Add(mPlayers[playerIndex++].GetID());
				// Filling stops when the pool runs out, so with fewer eligible players the list
				// ends shorter than PenaltyCount.
				if(playerIndex>= mPlayers.Count){
					break;
				}
			}
		}
		penaltyTakersAreValidated = true;
	}
}
