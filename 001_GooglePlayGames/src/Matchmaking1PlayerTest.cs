/*
 * Runs matchmaking for client A alone and accepts a robot opponent. Once the team's base players
 * are available, it adds a MatchMaking component, enters the queue and creates a match controller
 * named after the client. When match setup completes, the shared match singletons are copied into
 * the client, and the test passes if all three are set.
 */
using UnityEngine;

public class Matchmaking1PlayerTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
        AsyncSceneLoader.NeverLoadScene = true;
        LoadClient(ServerTest.ClientA);
    }

    void LoadClient(ServerTest.Client client)
    {
        Team team = client.Team;
        System.Action CreateMatchMaker = null;
        CreateMatchMaker = () =>
        {
            // Declared as null first so the lambda can refer to itself and unsubscribe after the
            // first setup.
            System.Action OnMatchSetup = null;
            MatchMaking mm = gameObject.AddComponent<MatchMaking>();
            mm.OnMatchSetup += OnMatchSetup = () =>
            {
                mm.OnMatchSetup -= OnMatchSetup;
                client.MatchServerConnection = ManualSingleton<MatchServerConnection>.Instance;
                client.MatchEvents = ManualSingleton<MatchEvents>.Instance;
                client.MatchGlobals = ManualSingleton<MatchGlobals>.Instance;
                if (client.IsInMatch())
                    IntegrationTest.Pass();
            };
            mm.OnMatchmakingOfferRobot += mm.AcceptRobot;
            mm.TryEnterQueue();
            MonoBehaviourExtensions.Create<MatchServerConnection, MatchEvents, MatchGlobals>(this,"Match Controller - " + client.Username, false);
        };
        // Subscribing plus the direct call covers teams whose base players were already loaded.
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
