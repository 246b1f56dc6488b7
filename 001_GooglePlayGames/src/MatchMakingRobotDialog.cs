using privivan.gameLobbyLib;

/// <summary>
/// Offered while no opponent is found: accepting plays the server's robot, declining keeps
/// searching.
/// </summary>
public class MatchMakingRobotDialog : MessageDialog<MatchMakingRobotDialog>
{
	protected override bool BeforeShow()
	{
		SetMessage(Language.Get("TITLE_MATCHMAKING"), Language.GetEnum(MatchMakerResponse.MATCHING_OUTCOME.WAIT_OFFER_ROBOT));
		return false;
	}

	public void Accept()
	{
		AutoSingleton<MatchMaking>.Instance.AcceptRobot();
		Hide();
	}

	public void Decline()
	{
		Hide();
	}
}
