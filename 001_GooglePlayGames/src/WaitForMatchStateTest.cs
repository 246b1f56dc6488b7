/*
 * Caches the selected client at start, then passes on any frame where its match events are in the
 * chosen state.
 */
using UnityEngine;
using Testing;
using privivan.MatchSupport;

public class WaitForMatchStateTest : MonoBehaviour {
    public ServerTest.Clients Client;
    ServerTest.Client client;
	public MatchEvents.States State = MatchEvents.States.FirstHalf;

	void Start()
	{
        client = ServerTest.GetClient(Client);
	}
	
	void Update()
	{
		if (client.MatchEvents.State == State)
		{
			this.PassTest();
		}		
	}
}
