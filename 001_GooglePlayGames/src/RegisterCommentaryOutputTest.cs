/*
 * Hooks commentary output for both clients and passes straight away; checking happens later as
 * lines arrive. Whichever client reports a line second compares it with the other's line at the
 * same index, e.g. A's third line against B's third once B has three or more.
 */
using privivan.MatchSupport;
using System.Collections.Generic;
using UnityEngine;
using Testing;

public class RegisterCommentaryOutputTest : MonoBehaviour {
	public bool UserA = true;
	public bool UserB = false;
	// Use this for initialization
	void Start () {
	    List<string> commentaryA = new List<string>();
		List<string> commentaryB = new List<string>();
		Register( ServerTest.ClientA, UserA, commentaryA, commentaryB );
		Register( ServerTest.ClientB, UserB, commentaryB, commentaryA );
		this.PassTest();
	}

	void Register( ServerTest.Client client, bool display, List<string> commentary, List<string> opponentCommentaryB )
	{
		if(client.MatchEvents == null)
		{
			return;
		}
		client.MatchEvents.OnCommentary += (ae, ct) => 
		{
			// Null action or commentary entries are dropped without being recorded.
			if(ae == null || ct == null)
			{
                return;
			}
			string commentaryString = MatchCommentaryUtility.GetCommentaryString( ae, ct);

            commentary.Add(commentaryString);

			if(commentary.Count <= opponentCommentaryB.Count)
			{
				int last = commentary.Count-1;
				if(!string.Equals( commentary[last], opponentCommentaryB[last] ))
				{
					Debug.LogError( "Commentary Mismatch!" );
				}
			}
		};
	}
}
