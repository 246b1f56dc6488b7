/*
 * Logs the selected client in with its stored credentials, stores the local user, requests its
 * team, and passes once the team data is loaded; each handler unsubscribes itself once it has done
 * its work.
 */
using UnityEngine;
using Testing;

public class LoginTest : MonoBehaviour {
	public ServerTest.Clients Client;

	void Start()
	{
		ServerTest.Client client = ServerTest.GetClient( Client );
		GameGlobals.Instance.OnLoginSuccess += OnLoginSuccess;
		GameGlobals.Instance.Login( client.Username, client.Password );
	}

	void OnLoginSuccess()
	{
		GameGlobals.Instance.OnLoginSuccess -= OnLoginSuccess;
		ServerTest.Client client = ServerTest.GetClient( Client );
		client.User = GameGlobals.Instance.LocalUser;
        client.Team = Team.RequestTeam(client.User);
		client.Team.OnBasePlayersUpdated += OnBasePlayersUpdated;
    }

    void OnBasePlayersUpdated()
    {
        ServerTest.Client client = ServerTest.GetClient(Client);

        // The update can fire more than once; the handler returns until user teams, user players
        // and base players are all available.
        if (!client.Team.UserTeamsAvailable)
            return;
        if (!client.Team.UserPlayersAvailable)
            return;
        if (!client.Team.BasePlayersAvailable)
            return;

        client.Team.OnBasePlayersUpdated -= OnBasePlayersUpdated;
        this.PassTest();
    }
}
