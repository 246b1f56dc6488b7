/*
 * Caches the selected client at start, then passes on any frame where its match server connection
 * reports the chosen battle status.
 */
using UnityEngine;
using Testing;
using privivan.gameLobbyLib;
using privivan.MatchSupport;

public class WaitForMatchStatusTest : MonoBehaviour {
    public ServerTest.Clients Client;
    ServerTest.Client client;
	public BattleSyncNotice.BATTLE_STATUS Status = BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY;

	void Start()
	{
        client = ServerTest.GetClient(Client);
	}
	
	void Update()
	{
		if (client.MatchServerConnection.BattleStatus == Status)
		{
			this.PassTest();
		}		
	}
}
