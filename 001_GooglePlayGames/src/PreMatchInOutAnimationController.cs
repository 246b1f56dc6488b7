using UnityEngine;

/// <summary>
/// The pre-match panel, which shows either the matchmaking or the pre-match layout: its Animator
/// gets the bool "Matchmaking".
/// </summary>
public class PreMatchInOutAnimationController : BasicInOutAnimationController
{
	public void SetMatchmaking(bool matchmaking)
	{
		GetComponent<Animator>().SetBool("Matchmaking", matchmaking);
	}
}
