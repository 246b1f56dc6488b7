/// <summary>
/// Asks whether to accept the wager the opponent proposed.
/// </summary>
public class PreMatchWagerResponseDialog : MessageDialog<PreMatchWagerResponseDialog>
{
	private void OnLevelWasLoaded(int level)
	{
		Hide(false);
	}

	public void Show(string opponentName, int amount)
	{
		Show(Language.Get("TITLE_WAGER"), string.Format(Language.Get("BODY_WAGER_PROPOSED"), opponentName, UnitsManager.GetFundsCurrency(amount)));
	}

	public void Accept()
	{
		PreMatchWagerController.Instance.AcceptWager();
		Hide();
	}

	public void Reject()
	{
		PreMatchWagerController.Instance.RejectWager();
		Hide();
	}

	/// <summary>
	/// Going back counts as rejecting, so the proposal always gets an answer.
	/// </summary>
	protected override void OnBackButtonPressed()
	{
		Reject();
	}
}
