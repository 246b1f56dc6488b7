/*
 * Holds the two shared test clients and the helpers that call the game server for integration
 * tests. Client slots carry credentials, team and match components between test scripts.
 * RegisterTestUsers creates and drafts test accounts, and LoadTestUserInfo fills the credentials
 * from PlayerPrefs. Get and Post wrap each caller and callback in a ServerTestParam, so
 * ServerCallReceivedData can forward the response, and the default callbacks pass or fail the
 * caller's test.
 */
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public static class ServerTest 
{
    public enum Clients
    {
        UserA,
        UserB,
    }
    /// <summary>
    /// Travels through WebRequestHandler as the opaque param object, so the response and failure
    /// handlers can recover the calling object and the callback.
    /// </summary>
    public class ServerTestParam
    {
        public GameObject          Caller;
        public WebRequestHandler.WebRequestCallback Callback;
        public ServerTestParam( GameObject caller, WebRequestHandler.WebRequestCallback callback )
        {
            this.Caller = caller;
            this.Callback = callback;
        }
    }
    public class Client
    {
        public privivan.gameLobbyLib.User    User;
        public string   Username = "---";
        public string   Password = "---";
        public Team     Team;

        public MatchServerConnection    MatchServerConnection;
        public MatchEvents              MatchEvents;
        public MatchGlobals             MatchGlobals;

        public bool IsInMatch()
        {
            // True only once all three match components have been assigned.
            return MatchServerConnection != null && MatchEvents != null && MatchGlobals != null;
        }
    }

    public static Client ClientA = new Client();
    public static Client ClientB = new Client();

    public static Client GetClient( Clients user )
    {
        switch (user)
        {
            case Clients.UserA:
                return ClientA;
            case Clients.UserB:
                return ClientB;
        }
        // Reached for any enum value other than UserA or UserB, such as a cast integer.
        throw new System.Exception();
    }
    /// This operation is for INTERNAL TESTS ONLY, and will not work on production servers. 
    /// Creates a test user and makes sure it has a submitted team. 
    public static IEnumerator RegisterTestUsers()
    {
        // Index 0 of each array feeds the first draft request, and index 1 feeds the second.
        string[] focus = new string[] { "Attacking", "Defensive" };
        string[] playersType = new string[] { "Skill", "Physical" };
        string[] keyPositions = new string[] { "ATT", "MID", "DEF", "GK" };
        // Polls once per frame until no waiting state remains before registering.
        while (WaitingManager.Instance.IsWaiting)
        {
            yield return null;
        }
        yield return GameGlobals.Instance.TryRegister();
        // The credentials of the user just registered are stored under the TestUserB keys, which
        // LoadTestUserInfo later reads into ClientB.
        PlayerPrefs.SetString("TestUserBUsername", GameGlobals.Instance.LocalUser.userName);
		PlayerPrefs.SetString("TestUserBPassword", GameGlobals.Instance.LocalUser.password);
		while (WaitingManager.Instance.IsWaiting)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2);
		// Drafts the active user team as Attacking, Skill, ATT, then sets registration progress to
		// 12; neither request passes callbacks.
		yield return WebRequestHandler.Instance.BeginRequest( ServerInfo.GetDraftURL(LocalTeamLoader.Instance.Team.ActiveUserTeam.id, focus[0], playersType[0], keyPositions[0], false ),null, null, null, true, true );
        yield return WebRequestHandler.Instance.BeginRequest(ServerInfo.GetUpdateRegistrationProgressURL(GameGlobals.Instance.LocalUser.id, 12), null, null, null, true, true);
        // A second registration repeats the wait, draft and progress steps with the other array
        // entries.
        yield return GameGlobals.Instance.TryRegister();
		while (WaitingManager.Instance.IsWaiting)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2);
        yield return WebRequestHandler.Instance.BeginRequest( ServerInfo.GetDraftURL(LocalTeamLoader.Instance.Team.ActiveUserTeam.id, focus[1], playersType[1], keyPositions[1], false), null, null, null, true, true );
        yield return WebRequestHandler.Instance.BeginRequest(ServerInfo.GetUpdateRegistrationProgressURL(GameGlobals.Instance.LocalUser.id, 12), null, null, null, true, true);
        LoadTestUserInfo();
    }

    /// <summary>
    /// Reads synchronously and returns null, so a yield return on the result only waits one frame.
    /// </summary>
    public static Coroutine LoadTestUserInfo()
    {
        ClientA.Username = PlayerPrefs.GetString("EditorUsername");
        ClientA.Password = PlayerPrefs.GetString("EditorPassword");
        ClientB.Username = PlayerPrefs.GetString("TestUserBUsername");
        ClientB.Password = PlayerPrefs.GetString("TestUserBPassword");
        return null;
    }

    public static void Get( GameObject gameObject, string url )
    {
        // Without a callback, any response that reaches ServerCallSuccess passes the caller's
        // test.
        Get(gameObject, url, ServerCallSuccess);
    }

    public static void Get(GameObject gameObject, string url, WebRequestHandler.WebRequestCallback dataReceivedCallback )
    {
		WebRequestHandler.Instance.BeginRequest(url, ServerCallReceivedData, new ServerTestParam(gameObject,dataReceivedCallback), null, true, true );
    }

    public static void Post(GameObject gameObject, string url, byte[] wwwForm)
    {
        Post(gameObject, url, wwwForm, ServerCallSuccess);
    }

    public static void Post( GameObject gameObject, string url, byte[] wwwForm, WebRequestHandler.WebRequestCallback dataReceivedCallback )
    {
		WebRequestHandler.Instance.BeginPOSTRequest(url, wwwForm, ServerCallReceivedData, new ServerTestParam(gameObject, dataReceivedCallback), null, true);
    }

    /// <summary>
    /// Forwards the same wrapper as param, so callbacks receive the ServerTestParam; a null
    /// callback is skipped.
    /// </summary>
    static void ServerCallReceivedData(UnityWebRequest www, object param)
    {
        ServerTestParam integrationTestParam = param as ServerTestParam;
		if (integrationTestParam.Callback != null)
		{
			integrationTestParam.Callback(www, param);
		}
	}

    static void ServerCallSuccess(UnityWebRequest www, object param)
    {
        ServerTestParam integrationTestParam = param as ServerTestParam;
		IntegrationTest.Pass( integrationTestParam.Caller );
	}
	public static void RegisterServerCallFailure()
	{
		// Each call adds another subscription; ServerCallFailure reads the caller from the
		// request's ServerTestParam.
		WebRequestHandler.Instance.UnhandledFailureCallback += ServerCallFailure;
	}

	static void ServerCallFailure(UnityWebRequest www, object param )
	{
		var integrationTestParam = param as ServerTestParam;
		//set a red flag to know that it isn't done and it failed.
		IntegrationTest.Fail( integrationTestParam.Caller, "Server Call Failure");
	}
}
