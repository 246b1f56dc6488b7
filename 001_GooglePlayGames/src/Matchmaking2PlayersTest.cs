/*
 * Runs matchmaking between clients A and B in one process. Each client gets its own
 * MatchMakingTestOverride, which enters the battle-mode queue with that client's team. The
 * override intercepts ConnectTo, and the handler builds a separate match controller per client and
 * begins setup with the battle reference. The test passes once both clients hold all three match
 * components.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using privivan.MatchSupport;

public class Matchmaking2PlayersTest : MonoBehaviour 
{
    #region MatchMakingTestOverride
    /// <summary>
    /// Replaces the base ConnectTo so the test creates the match objects, and checks that the
    /// opponent found belongs to one of the two test teams.
    /// </summary>
    public class MatchMakingTestOverride : MatchMaking
    {
        /// param1 -- match ID reference 
        /// param2 -- match type (PvP, GvG, etc...)
        public System.Action<string, privivan.MatchSupport.MatchRules.MatchType> OnConnectTo;

        /// <summary>
        /// Connect to a match of a given type.
        /// </summary>
        /// <param name="battleReference">matchID reference.</param>
        /// <param name="matchType">Match type.</param>
        public override void ConnectTo(string battleReference, privivan.MatchSupport.MatchRules.MatchType matchType)
        {
            SelectedMatchType = matchType;
            isMatching = true;
            // Sets the match type and the matching flag, and adds the joining wait before handing
            // off to OnConnectTo, which LoadClient assigns before entering the queue.
            WaitingManager.Instance.Add(WaitingFor.JOINING_MATCH);
            OnConnectTo(battleReference, matchType);
        }

        protected override void OnOpponentFound(MatchMakerResponse response)
        {
            WaitingManager.Instance.Remove(WaitingFor.FINDING_OPPONENT);
            WaitingManager.Instance.Remove(WaitingFor.STILL_FINDING_OPPONENT);
            WaitingManager.Instance.Add(WaitingFor.CREATING_MATCH);
            // Both teams are loaded in this process, so an opponent is valid if it matches either
            // the local or the remote active user team; only a match with neither logs the error.
            if (LocalTeamLoader.Instance.Team.ActiveUserTeam.id != response.opponent_UserTeamID
            && RemoteTeamLoader.Instance.Team.ActiveUserTeam.id != response.opponent_UserTeamID)
            {
                Debug.LogError("Found Wrong Opponnent!");
            }
        }
    }
    #endregion

    // Use this for initialization
    void Start () {
        AsyncSceneLoader.NeverLoadScene = true;
        LoadClient(ServerTest.ClientA);
        LoadClient(ServerTest.ClientB);
        // Selecting the two teams lets OnOpponentFound compare each response against both clients.
        LocalTeamLoader.Instance.SelectTeam(ServerTest.ClientA.Team);
        RemoteTeamLoader.Instance.SelectTeam(ServerTest.ClientB.Team);
    }

    void LoadClient(ServerTest.Client client)
    {
        Team team = client.Team;
        System.Action CreateMatchMaker = null;
        CreateMatchMaker = () =>
        {
            MatchMakingTestOverride mm = gameObject.AddComponent<MatchMakingTestOverride>();

            mm.OnConnectTo += (battleReference, matchType ) =>
            {
                GameObject matchControl = this.Create<MatchServerConnection, MatchEvents, MatchGlobals>("Match Controller - " + client.Username, false);
                DontDestroyOnLoad(matchControl);
                client.MatchServerConnection = matchControl.GetComponent<MatchServerConnection>() as MatchServerConnection;
                client.MatchEvents = matchControl.GetComponent<MatchEvents>() as MatchEvents;
                client.MatchGlobals = matchControl.GetComponent<MatchGlobals>() as MatchGlobals;

                client.MatchGlobals.BeginSetup(client.User, battleReference);
                // Either client's handler may finish last, so each one checks both clients before
                // passing.
                if (ServerTest.ClientA.IsInMatch() && ServerTest.ClientB.IsInMatch())
                    IntegrationTest.Pass();
            };

            mm.TryEnterQueue(MatchRules.MatchType.BattleMode, team);
        };
        team.OnBasePlayersUpdated += CreateMatchMaker;
        if (team.BasePlayersAvailable)
            CreateMatchMaker();
    }

    /// <summary>
    /// Polls as the matchmaking screen would; no screen loads in the test scene.
    /// </summary>
    void Update()
    {
        foreach (MatchMaking mm in GetComponents<MatchMaking>())
            mm.FindOpponent();
    }
}
