/*
 * Posts the selected client's pending battle changes and passes when an events request succeeds
 * with the LocalBattleChange reason. Each frame, it fails if either client's match connection
 * reports a host or challenger disconnection. Failed post requests only increment totalFailures.
 */
using UnityEngine;
using Testing;
using privivan.MatchSupport;
using privivan.gameLobbyLib;

public class TacticalChangeTest : MonoBehaviour {
	public ServerTest.Clients Client;
	public bool ForceSend = false;

	private int totalFailures = 0;
	// Use this for initialization
	void Start () {
		ServerTest.Client client = ServerTest.GetClient( Client );
		client.MatchServerConnection.OnRequestEventsSuccess += OnRequestEventsSuccess;
		//will trigger an event
		client.MatchServerConnection.PostBattleChanges(ForceSend, OnRequestFailed);
	}

	void Update () 
	{
		if( IsDisconnected( ServerTest.ClientA.MatchServerConnection ) )
		{
			this.FailTest();
		}
		if( IsDisconnected( ServerTest.ClientB.MatchServerConnection ) )
		{
			this.FailTest();
		}
	}

	bool IsDisconnected( MatchServerConnection matchServerConnection )
	{

		// A null connection counts as still connected, so clients without a match don't fail the
		// test.
		if(matchServerConnection == null)
		{
            return false;
		}
		// Only the two disconnected termination statuses return true.
		BattleSyncNotice.BATTLE_STATUS status = matchServerConnection.BattleStatus;
		switch (status)
		{
            case BattleSyncNotice.BATTLE_STATUS.TERMINATED_CHALLENGER_DISCONNECTED:
			case BattleSyncNotice.BATTLE_STATUS.TERMINATED_HOST_DISCONNECTED:
			return true;
		}

		return false;
	}

	void OnRequestFailed(UnityEngine.Networking.UnityWebRequest www, object param)
	{
		totalFailures++;
	}

	void OnRequestEventsSuccess( MatchServerConnection.EventRequestReason reason )
	{
		if(reason == MatchServerConnection.EventRequestReason.LocalBattleChange)
		{
            ServerTest.Client client = ServerTest.GetClient( Client );
            this.PassTest();
		}
	}
}
