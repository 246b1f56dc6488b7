/*
 * Fails if the selected client has already received events; otherwise it claims setup events from
 * the client's match connection and passes when a request succeeds with the Setup reason, ignoring
 * other reasons.
 */
using UnityEngine;
using Testing;
using privivan.MatchSupport;

public class ReceiveEventsTest : MonoBehaviour {
    public ServerTest.Clients Client;

	void Start()
	{
        ServerTest.Client client = ServerTest.GetClient(Client);

        if (client.MatchEvents.EventsReceived)
        {
            this.FailTest();
            return;
        }
        client.MatchServerConnection.OnRequestEventsSuccess += OnRequestEventsSuccess;
        client.MatchServerConnection.ClaimEventsRequest(MatchServerConnection.EventRequestReason.Setup);
	}

	void OnRequestEventsSuccess( MatchServerConnection.EventRequestReason reason )
	{
		if(reason == MatchServerConnection.EventRequestReason.Setup)
        {
            ServerTest.Client client = ServerTest.GetClient(Client);
            this.PassTest();
		}
	}
}
