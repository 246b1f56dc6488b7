/*
 * Only exposes a client selector; it has no behaviour.
 */
using UnityEngine;
using Testing;
using privivan.gameLobbyLib;
using privivan.MatchSupport;

public class ReadyUpTest : MonoBehaviour {
	public ServerTest.Clients Client;
}
