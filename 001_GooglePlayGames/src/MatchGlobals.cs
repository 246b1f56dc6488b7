using UnityEngine;
using System;
using System.Collections.Generic;
using privivan.MatchSupport;
using privivan.gameLobbyLib;

/// <summary>
/// Holds the setup, teams and stats of the current match. The events and connection it uses are
/// components on this same object.
/// </summary>
public class MatchGlobals : ManualSingleton<MatchGlobals> {

    private MatchEvents events;                     // A cached pointer to the match events
    private MatchServerConnection connection;       // A cached pointer to the match connection

    public enum SetupStates { NotStarted, Started, Ready }
    private SetupStates setupState = SetupStates.NotStarted;

    // Whether stats have been received for the current setup
    public bool statsInitialised;

    // The battle the setup belongs to
    private string BattleRefID;

    // The setup received from the server
    private MatchEngineData setupData;

    // The setup request in progress
    private Coroutine setupLoading;

    /// <summary>
    /// Found on first use and then reused from the field.
    /// </summary>
    private MatchEvents Events {
        get {
            // If we haven't cached the pointer yet
            if (events == null) {
                // Cache it
                events = GetComponent<MatchEvents>();
            }

            // Return the cached pointer
            return events;
        }
    }

    private MatchServerConnection Connection {
        get {
            // If we haven't cached the pointer yet
            if (connection == null) {
                // Cache it
                connection = GetComponent<MatchServerConnection>();
            }

            // Return the cached pointer
            return connection;
        }
    }

    public User LocalUser {
        get;
        private set;
    }

    public SetupStates SetupState {
        get {
            return setupState;
        }
    }

    /// <summary>
    /// True only once RequestSetupSuccess has assigned both teams from the loaders.
    /// </summary>
    public bool TeamsAvailable {
        get {
            // If the teams aren't ready yet
            if (HomeTeam == null || AwayTeam == null) {
                // Not Ready
                return false;
            }

            // All Conditions Met. Ready
            return true;
        }
    }

    // The Selected Filter
    private MatchFilter.FilterTypes selectedFilter = MatchFilter.FilterTypes.Player;
    public MatchFilter.FilterTypes SelectedFilter { get { return selectedFilter; } }

    // Callbacks for the various stages
    public event System.Action OnSetupBegan;           // Called once the setup begins
    public event System.Action OnSetupReceived;         // Called once the setup is received
    public event System.Action OnStatsChanged;          // Called when stats are available and gets updated
    public event System.Action OnFilterSelected;        // Called when a new filter is selected

    // Team Data
    public Team HomeTeam {
        get;
        private set;
    }

    public Team AwayTeam {
        get;
        private set;
    }

    public ITeamLoader HomeTeamLoader {
        get;
        private set;
    }

    public ITeamLoader AwayTeamLoader {
        get;
        private set;
    }

    // Stadium Name
    public string StadiumName {
        get;
        private set;
    }

    // Ref's Name
    public string RefereeName {
        get;
        private set;
    }

    // The setup received from the server
    public MatchEngineData MatchEngineData {
        get {
            return setupData;
        }
    }

    /// <summary>
    /// A waiting scene drops these subscribers so views from the match scene are no longer called,
    /// but OnSetupBegan keeps its subscribers. Any other scene registers the MatchEvents handlers
    /// again.
    /// </summary>
    void OnLevelWasLoaded( int level) {
        // If we're not in the match scene
        if (Scenes.IsWaiting(level)) {
            // Reset the events
            OnSetupReceived = null;
            OnStatsChanged = null;
            OnFilterSelected = null;
        }
        else {
            // Register the events we care about
            RegisterEvents();
        }
    }

    // Used to register all the events during the Match Replay
    private void RegisterEvents()
    {
        // Register for Match Events
        Events.OnStatsReceived -= OnStatsReceived;
        Events.OnPenaltyTakersReceived -= OnPenaltyTakersReceived;
        Events.OnPenaltyShootOutActionStarted -= OnPenaltyShootOutActionStarted;
        Events.OnPenaltyShootOutActionEnded -= OnPenaltyShootOutActionEnded;
        Events.OnStatsReceived += OnStatsReceived;
        Events.OnPenaltyTakersReceived += OnPenaltyTakersReceived;
        Events.OnPenaltyShootOutActionStarted += OnPenaltyShootOutActionStarted;
        Events.OnPenaltyShootOutActionEnded += OnPenaltyShootOutActionEnded;
    }

    private void OnPenaltyTakersReceived(List<int> homeTakers, List<int> awayTakers)
    {
        Debug.LogError("Penalty Takers Set:" + homeTakers + ", " + awayTakers);
        HomeTeam.MatchTeam.teamTactics.penaltyTakers = homeTakers;
        AwayTeam.MatchTeam.teamTactics.penaltyTakers = awayTakers;
    }

    /// <summary>
    /// Unsubscribes itself, so goals are reset to zero only on the first shootout action. After
    /// that, OnPenaltyShootOutActionEnded only adds goals.
    /// </summary>
    void OnPenaltyShootOutActionStarted(ActionEventShootout arg1, PenaltyShootoutAction arg2, ActionEvent arg3)
    {
        // Stop Listening for the shootout start
        Events.OnPenaltyShootOutActionStarted -= OnPenaltyShootOutActionStarted;

        // Reset the goals as we are now in the shootout
        HomeTeam.MatchTeam.teamStats.goals = 0;
        AwayTeam.MatchTeam.teamStats.goals = 0;
        if(OnStatsChanged != null)
        {
            OnStatsChanged();
        }
    }

    /// <summary>
    /// A teamTaking of 0 means home and any other value means away. Only goals raise
    /// OnStatsChanged, so a missed penalty notifies no one.
    /// </summary>
    void OnPenaltyShootOutActionEnded(ActionEventShootout aes, PenaltyShootoutAction psa)
    {
        if(psa.outcome == MatchPlayer.ChallengeResult.goal)
        {
            if(psa.teamTaking == 0)
            {
                HomeTeam.MatchTeam.teamStats.goals++;
            }
            else
            {
                AwayTeam.MatchTeam.teamStats.goals++;
            }

            if (OnStatsChanged != null)
            {
                OnStatsChanged();
            }
        }
    }

    /// <summary>
    /// The int is cast directly to Team.Types, so callers must pass a value of that enum.
    /// </summary>
    public Team GetTeam(int team)
    {
        return Team.Get((Team.Types)team);
    }

    // When the script is first spawned
    void Start() {
        // Register the events we care about
        RegisterEvents();
    }

    public bool IsQuickMatch()
    {
        return MatchMaking.Instance.IsQuickMatch();
    }

    // Used to select a stat filter
    public void SelectFilter(MatchFilter.FilterTypes filter) {
        // Select the filter
        selectedFilter = filter;

        // If the callback exist
        if (OnFilterSelected != null) {
            // Call the callback
            OnFilterSelected();
        }
    }

    /// <summary>
    /// Begins the Match Setup Retrieval
    /// </summary>
    public void BeginSetup(User localUser, string battleRefID)
    {

        // If we're not in the right state
        if ( Events.State != MatchEvents.States.NotStarted) {
            // Warn the user
            Debug.LogError("Incorrect Match Setup Call");

            // Quit out
            return;
        }
        // Store the Local User and Battle Ref
        LocalUser = localUser;
        // Stored only while MatchEvents is in Loading state. In any other state the call logs an
        // error, stores nothing and sends no request.
        this.BattleRefID = battleRefID;

        // Update the setup state
        this.setupState = SetupStates.Started;

        Connection.BeginSyncRequest();

        // If we have a callback for the start
        if (OnSetupBegan != null)
        {
            // Call it
            OnSetupBegan();
        }

        RefreshSetup();
    }

    /// <summary>
    /// At most one setup request runs at a time. A repeat call returns the coroutine already
    /// running, so callers can yield on it. The field is cleared at the end of
    /// RequestSetupSuccess, or when it returns early because a loader had no team.
    /// </summary>
    public Coroutine RefreshSetup()
    {
        if(setupLoading == null)
        {
            setupLoading = WebRequestHandler.Instance.BeginRequest(GetBattleSetupURL(), RequestSetupSuccess);
        }
        return setupLoading;
    }

    /// <summary>
    /// Called when the setup is pulled from the server
    /// </summary>
    /// <param name="www">The Web instance that made the request</param>
    private void RequestSetupSuccess(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        // Set back to false for each new setup, and set to true again by the next OnStatsReceived.
        statsInitialised = false;
        // Parse the JSON and extract the setup actions
        setupData = JsonManager.Deserialize<MatchEngineData>(www.downloadHandler.text);

        RefereeName = setupData.refereeName;
        StadiumName = setupData.stadiumName; // Set it to something so we know it's been set.

        // If we haven't already setup the teams
        if (TeamsAvailable == false) {
            // Whichever side holds the local user's active team becomes home. teams[0] is always
            // home and teams[1] always away.
            if(setupData.teams[0].userTeamID == LocalTeamLoader.Instance.Team.ActiveUserTeam.id)
            {
                HomeTeamLoader = LocalTeamLoader.Instance;
                AwayTeamLoader = RemoteTeamLoader.Instance;
                HomeTeam = LocalTeamLoader.Instance.Team;
                AwayTeam = RemoteTeamLoader.Instance.Team;
            }
            else
            {
                HomeTeamLoader = RemoteTeamLoader.Instance;
                AwayTeamLoader = LocalTeamLoader.Instance;
                HomeTeam = RemoteTeamLoader.Instance.Team;
                AwayTeam = LocalTeamLoader.Instance.Team;
            }

            // If the Team data wasn't availble
            if (HomeTeam == null || AwayTeam == null) {
                // Stop, it means the loaders weren't available, so we'll use them when they are
                setupLoading = null;
                return;
            }
            // Reset penalty data
            HomeTeam.penaltyShootoutGoals = 0;
            // Reached only when the teams are first assigned, so shootout totals are reset once,
            // not on every refresh. If a loader had no team, the method returned early and the
            // state stays Started.
            AwayTeam.penaltyShootoutGoals = 0;
        }

        // The local team keeps any match players it already has. The remote team is always
        // replaced by the server copy.
        if (HomeTeam.MatchPlayersAvailable == false || HomeTeam != LocalTeamLoader.Instance.Team)
        {
            // Order of teams is fixed, so just set them
            HomeTeam.SetMatchTeam(setupData.teams[0]);
        }

        if (AwayTeam.MatchPlayersAvailable == false|| AwayTeam != LocalTeamLoader.Instance.Team)
        {
            // Order of teams is fixed, so just set them
            AwayTeam.SetMatchTeam(setupData.teams[1]);
        }

        // Set Setup as ready
        setupState = SetupStates.Ready;

        // If there's any setup callbacks registered
        if (OnSetupReceived != null) {
            // Call the callbacks
            OnSetupReceived();
        }

        // Cleared only after subscribers have been told, so a refresh requested from a callback
        // gets this same coroutine back.
        setupLoading = null;
    }

    /// <summary>
    /// CALLBACK. Called when a stat tracker is received from the server
    /// </summary>
    /// <param name="stats">The stats received from the server</param>
    public void OnStatsReceived(MatchTeamStatTracker[] teamStats, EventStats playerStats, MatchFilterStatTracker[] filterStats)
    {
        ManualSingleton<MatchGlobals>.Instance.statsInitialised = true;
        // In every array, index 0 is home and index 1 is away. Filter stats may be null; team
        // stats are indexed without a check.
        UpdateStats(HomeTeam, teamStats[0]);
        UpdateStats(AwayTeam, teamStats[1]);
        UpdateStats(HomeTeam, playerStats.homePlayerStats);
        UpdateStats(AwayTeam, playerStats.awayPlayerStats);
        if(filterStats != null)
        {
            UpdateStats(HomeTeam, filterStats[0]);
            UpdateStats(AwayTeam, filterStats[1]);
        }

        // There's someone registered for the stats change
        if (OnStatsChanged != null) {
            // Call the callback
            OnStatsChanged();
        }
    }


    /// <summary>
    /// Lets other views announce stats they changed directly, such as the header's injury and card
    /// updates.
    /// </summary>
    public void PushStatRefresh()
    {
        if (OnStatsChanged != null)
        {
            // Call the callback
            OnStatsChanged();
        }
    }

    /// <summary>
    /// Updates the Stats we received from the server
    /// </summary>
    /// <param name="team">The Team the Stats belong to</param>
    /// <param name="stats">The Stat Tracker</param>
    private void UpdateStats(Team team, MatchTeamStatTracker stats) {
        // If the information was null
        if (stats == null) {
            // Stop
            return;
        }

        // Update the team Stats
        if (team.MatchTeam != null)
        {
            // Stats that arrive before the team has a MatchTeam are dropped, not kept.
            team.MatchTeam.teamStats = stats;
        }
    }

    /// <summary>
    /// Updates the Stats we received from the server
    /// </summary>
    /// <param name="team">The Team the Stats belong to</param>
    /// <param name="stats">The Stat Tracker</param>
    private void UpdateStats(Team team, MatchFilterStatTracker stats) {
        // If the information was null
        if (stats == null) {
            // Stop
            return;
        }

        // Update the team Stats
        team.filterStats = stats;
    }

    /// <summary>
    /// Updates the Stats we received from the server
    /// </summary>
    /// <param name="team">The Team the Stats belong to</param>
    /// <param name="stats">The Stat Tracker</param>
    private void UpdateStats(Team team, MatchPlayerStatTracker[] playerStats) {
        // If we could not sort
        if (team.SortByPlayerID() == false) {
            // Abort
            return;
        }

        // Sorts the caller's array in place to match the player order set by SortByPlayerID, so
        // both lists are walked together once. Example: player IDs 3, 5, 8 and stats 5, 8 give 3
        // skipped, then 5 and 8 assigned. The stats index moves only on a match, so a stat ID that
        // no player has also blocks every stat after it.
        Array.Sort(playerStats, (a, b) => a.teamPlayerID.CompareTo(b.teamPlayerID));

        // For each player note: both player arrays are Ordered by ID
        for (int localPlayerIndex = 0, statsIndex = 0; localPlayerIndex < team.Players.Count && statsIndex < playerStats.Length; localPlayerIndex++) {
            if (team.Players[localPlayerIndex].GetID() != playerStats[statsIndex].teamPlayerID) {
                continue;
            }
            // Store a pointer to the player
            MatchPlayer player = team.Players[localPlayerIndex].MatchPlayer;

            // Update the player Stats
            player.playerStats = playerStats[statsIndex++];

            //Cooler to see red cards listed as off the pitch for current game
            if (player.playerStatus != MatchPlayer.PlayerStatus.SentOff && player.playerStats.redCards > 0) {
                // A player who is not yet Dismissed but has a red card is shown as Injured, so
                // they read as off the pitch.
                player.playerStatus = MatchPlayer.PlayerStatus.InjuredOff;
            }
        }
    }

    /// <summary>
    /// Returns the URL to the Battle events
    /// </summary>
    /// <returns>The URL to the Battle events</returns>
    public string GetBattleEventsURL() {
        return ServerInfo.GetBattleEventsURL(BattleRefID);
    }

    /// <summary>
    /// Returns the URL to the Battle Outcome
    /// </summary>
    /// <returns>The URL to the Battle Outcome</returns>
    public string GetBattleOutcomeURL() {
        return ServerInfo.GetBattleOutcomeURL(BattleRefID);
    }

    /// <summary>
    /// Returns the URL to the Battle Setup
    /// </summary>
    /// <returns>The URL to the Battle Setup</returns>
    public string GetBattleSetupURL() {
        return ServerInfo.GetBattleSetupURL(BattleRefID);
    }

    public string GetBattleSetupChangeURL()
    {
        return ServerInfo.GetBattleSetupChangeURL();
    }

    /// <summary>
    /// Returns the URL to the current state of the match battle
    /// </summary>
    /// <param name="progressPosition">Position Sync'ing from in seconds</param>
    /// <returns>The URL to the current state of the match battle</returns>
    public string GetSyncRequestURL(int progressPosition, BattleSyncNotice.MESSAGE_CHAT chatMessage, BattleSyncNotice.VIEWABLE_ACTION interest)
    {
        // Falls back to the global local user when BeginSetup has not stored one.
        return ServerInfo.GetSyncRequestURL(BattleRefID,
            LocalUser != null? LocalUser.id : GameGlobals.Instance.LocalUser.id,
                                            progressPosition, chatMessage, interest);
    }

    public string GetPauseRequestURL()
    {
        // Has no fallback, so LocalUser must already be set by BeginSetup.
        return ServerInfo.GetPauseRequestURL(BattleRefID, LocalUser.id);
    }

    /// <summary>
    /// Returns the URL to request that the match battle resumes
    /// </summary>
    /// <returns>The URL to request that the match battle resumes</returns>
    public string GetRequestResumeURL()
    {
        return ServerInfo.GetRequestResumeURL(BattleRefID,
            LocalUser != null ? LocalUser.id : GameGlobals.Instance.LocalUser.id);
    }

    /// <summary>
    /// Form bytes with the user ID, the battle ref and the local team's MatchTeam serialised as
    /// JSON.
    /// </summary>
    public byte[] GetBattleChangesForm()
    {
        string teamData = JsonManager.Serialize(LocalTeamLoader.Instance.Team.MatchTeam, true);

        Dictionary<string, string> form = new Dictionary<string, string>();
        var userid = LocalUser != null ? LocalUser.id.ToString() : GameGlobals.Instance.LocalUser.id.ToString();
        form["userID"] = userid;
        form["strBattleRefID"] = BattleRefID;
        form["teamData"] = teamData;

        return WebRequestHandler.SerializeSimpleForm(form);
    }

    public string GetWagerStatusURL()
    {
        return ServerInfo.GetWagerStatusURL(BattleRefID,
            LocalUser != null ? LocalUser.id : GameGlobals.Instance.LocalUser.id);
    }

    public string GetPlaceWagerURL(int wagerAmount)
    {
        return ServerInfo.GetPlaceWagerURL(BattleRefID,
            LocalUser != null ? LocalUser.id : GameGlobals.Instance.LocalUser.id, wagerAmount);
    }

    public string GetAcceptWagerURL()
    {
        return ServerInfo.GetAcceptWagerURL(BattleRefID,
            LocalUser != null ? LocalUser.id : GameGlobals.Instance.LocalUser.id);
    }

    public string GetRejectWagerURL()
    {
        return ServerInfo.GetRejectWagerURL(BattleRefID,
            LocalUser != null ? LocalUser.id : GameGlobals.Instance.LocalUser.id);
    }

    public string GetSponsorStatusURL()
    {
        return ServerInfo.GetSponsorStatusURL(BattleRefID,
           LocalUser != null ? LocalUser.id : GameGlobals.Instance.LocalUser.id);
    }
}
