/*
 * Runs the pre-match wager as a singleton. Once match setup has begun, it hides the wager controls
 * for training and single-player match types, or else fetches the wager state from the server. The
 * reply fills currentWager, which MaxWager and ConfirmedWager read and which can open the response
 * dialog. Buttons reach the controller through PreMatchWagerFunctions and the wager dialogs.
 * Placing, accepting and rejecting each update the local amounts, call SetWagerStatus to switch
 * the button state and label, and send a request whose failures are reissued.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.MatchSupport;
using static privivan.MatchSupport.MatchRules;
using privivan.gameLobbyLib;

public class PreMatchWagerController : ManualSingleton<PreMatchWagerController> {
    public UIText UICurrentWagerDisplay;
    public Image CurrentWagerCurrency;
	public Button PlaceWagerButton;
	public SelectableStyler PlaceWagerStyler;
    public SelectableStyleProvider StyleProvider;

    /// <summary>
    /// Step size for the dialog's increase and decrease actions and for MinWager.
    /// </summary>
    private const int WagerIncrements = 1000;

    /// <summary>
    /// Amount this side has placed or agreed to; a rejection resets it to the server's confirmed
    /// value.
    /// </summary>
    private int commitedWager = 0;
    /// <summary>
    /// Last proposal this side rejected; it is compared against the next status reply and then
    /// cleared.
    /// </summary>
    private int rejectedWager = 0;
    private BattleSyncNotice.WAGER_STATUS currentStatus;

    private BattleWager currentWager = null;

    public int MinWager 
    {
        get
        {
            // One step above the committed amount and never below one step: committed 0 gives
            // 1000, and committed 3000 gives 4000.
            return Mathf.Max(WagerIncrements, commitedWager + WagerIncrements);
        }
    }

    public int ConfirmedWager 
    {
        get
        {
            // Both this and MaxWager read the last server reply and stay 0 until a status request
            // has succeeded.
            return currentWager != null ? currentWager.confirmedWagerValue : 0;
        }
    }

    public int MaxWager 
    {
        get
        {
            return currentWager != null ? currentWager.userMaxBid : 0;
        }
    }

    public int CommitedWager {
        get {
            return commitedWager;
        }
    }

	void Start(){
        // Shows the label for the enum's default status until a real status is set.
        UICurrentWagerDisplay.text = Language.GetEnum(currentStatus);

        CurrentWagerCurrency.gameObject.SetActive(false);

		// If setup has not begun, the refresh waits for the OnSetupBegan event.
		if (MatchGlobals.Instance.SetupState != MatchGlobals.SetupStates.NotStarted)
		{
			RefreshWagerStatus();
		}
		else
		{
			MatchGlobals.Instance.OnSetupBegan += RefreshWagerStatus;
		}
	}

	public void ShowWagerRequestDialog() {
		PreMatchWagerRequestDialog.Instance.WagerAmount = commitedWager;
		PreMatchWagerRequestDialog.Instance.Show();
	}

	public void HideWagerRequestDialog() {
		PreMatchWagerRequestDialog.Instance.Hide();
    }

    public void IncreaseWager () {
        PreMatchWagerRequestDialog.Instance.WagerAmount += WagerIncrements;
    }

    public void DecreaseWager () {
        PreMatchWagerRequestDialog.Instance.WagerAmount -= WagerIncrements;
    }

	public void AcceptWager() {
        // The committed amount is set before SetWagerStatus so that the accepted label shows the
        // new value.
        commitedWager = currentWager.proposedWagerValue;

        SetWagerStatus(BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED);

		PreMatchWagerRequestDialog.Instance.Hide();
		WebRequestHandler.Instance.BeginRequest(MatchGlobals.Instance.GetAcceptWagerURL(), null, null, RequestURLFailure);
    }

    public void RejectWager() {
        // Kept so that a status reply repeating this proposal moves to APPROVED instead of
        // reopening the dialog.
        rejectedWager = currentWager.proposedWagerValue;
		SetWagerStatus(BattleSyncNotice.WAGER_STATUS.WAGER_REJECTED);
		WebRequestHandler.Instance.BeginRequest(MatchGlobals.Instance.GetRejectWagerURL(), null, null, RequestURLFailure);
    }

	public void SendWagerRequest() {
        // Typing leaves amounts below MinWager in the field, so the amount sent is clamped here.
        commitedWager = Mathf.Clamp(PreMatchWagerRequestDialog.Instance.WagerAmount, MinWager, MaxWager);
		SetWagerStatus(BattleSyncNotice.WAGER_STATUS.WAGER_AWAITING_RESPONSE);

		PreMatchWagerRequestDialog.Instance.Hide();
		WebRequestHandler.Instance.BeginRequest(MatchGlobals.Instance.GetPlaceWagerURL(commitedWager), null, null, RequestURLFailure);
	}

	/// <summary>
	/// Reissues the failed URL with this same handler, so a request is retried until an attempt
	/// does not fail.
	/// </summary>
	private void RequestURLFailure(UnityEngine.Networking.UnityWebRequest www, object param) {
		// Try it again
		WebRequestHandler.Instance.BeginRequest(www.url, null, null, RequestURLFailure);
	}

	private void RefreshWagerStatus() {
		// Training and single-player match types have no wager, so the label, icon and button are
		// hidden and no request is sent.
		switch (MatchMaking.Instance.SelectedMatchType)
        {
            case MatchRules.MatchType.Training:
            case MatchRules.MatchType.SINGLE_PLAYER_DRIVE:
            case MatchRules.MatchType.SINGLE_PLAYER_STARTUP_SCENARIO:
                CurrentWagerCurrency.gameObject.SetActive(false);
                UICurrentWagerDisplay.gameObject.SetActive(false);
                PlaceWagerButton.gameObject.SetActive(false);
                break;
            default:
                // Only a success handler is given, so a failed status request is not retried.
                WebRequestHandler.Instance.BeginRequest(MatchGlobals.Instance.GetWagerStatusURL(), OnGetWagerStatusSuccess, null, null);
                break;
        }
	}

	private void OnGetWagerStatusSuccess(UnityEngine.Networking.UnityWebRequest www, object param) {
		currentWager = JsonManager.Deserialize<BattleWager>(www.downloadHandler.text, true);
		
        // Only the WAGER_RESPONSE_REQUIRED state responds here. A higher proposal opens the response dialog, and
        // a repeat of the rejected value moves to APPROVED.
        switch (currentStatus)
        {
            case BattleSyncNotice.WAGER_STATUS.WAGER_RESPONSE_REQUIRED:
                // Example: with 3000 committed, a proposal of 5000 opens the response dialog, a
                // proposal of 3000 or less does nothing, and a repeat of the value just rejected
                // sets APPROVED.
                if (currentWager.proposedWagerValue != rejectedWager) {
                    if (currentWager.proposedWagerValue > commitedWager) {
                        PreMatchWagerResponseDialog.Instance.Show(RemoteTeamLoader.Instance.Team.User.userName,
                            currentWager.proposedWagerValue);
                    }
                } else {
                    SetWagerStatus(BattleSyncNotice.WAGER_STATUS.APPROVED);
                }

                rejectedWager = 0;

                break;
        }
	}

    public void SetWagerStatus(BattleSyncNotice.WAGER_STATUS status)
    {
        // Repeating the current status does nothing, so WAGER_ACCEPTED and WAGER_RESPONSE_REQUIRED
        // send at most one status request per change.
        if (currentStatus == status) { return; }

        currentStatus = status;

        switch (status)
        {
            case BattleSyncNotice.WAGER_STATUS.APPROVED:
                PlaceWagerButton.interactable = true;
      			PlaceWagerStyler.Select(StyleProvider);
                break;
            case BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED:
                // Fetches the wager state again after accepting so that currentWager and MaxWager
                // follow the server.
                RefreshWagerStatus();
                PlaceWagerButton.interactable = true;
      			PlaceWagerStyler.Select(StyleProvider);
                break;
            case BattleSyncNotice.WAGER_STATUS.WAGER_REJECTED:
                // Reverts the committed amount to the last server-confirmed value, which also
                // lowers MinWager.
                commitedWager = currentWager.confirmedWagerValue;
                PlaceWagerButton.interactable = true;
      			PlaceWagerStyler.Select(StyleProvider);
                break;
			case BattleSyncNotice.WAGER_STATUS.WAGER_RESPONSE_REQUIRED:
                // currentStatus is already set, so the reply handled by OnGetWagerStatusSuccess
                // takes the response-required branch.
                RefreshWagerStatus();
                PlaceWagerButton.interactable = false;
      			PlaceWagerStyler.Deselect(StyleProvider);
                break;
            case BattleSyncNotice.WAGER_STATUS.WAGER_AWAITING_RESPONSE:
                PlaceWagerButton.interactable = false;
      			PlaceWagerStyler.Deselect(StyleProvider);
                break;
        }

        // In WAGER_RESPONSE_REQUIRED and WAGER_AWAITING_RESPONSE the label stays as it was. Only WAGER_ACCEPTED shows an
        // amount and the currency icon.
        switch (status)
        {
            case BattleSyncNotice.WAGER_STATUS.WAGER_RESPONSE_REQUIRED:
            case BattleSyncNotice.WAGER_STATUS.WAGER_AWAITING_RESPONSE:
                break;
            case BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED:
                // commitedWager is read here, so callers must set it before switching to
                // WAGER_ACCEPTED.
                UICurrentWagerDisplay.text = Language.GetEnum(status) + " " + commitedWager.ToString();
                CurrentWagerCurrency.gameObject.SetActive(true);
                break;
            default:
                UICurrentWagerDisplay.text = Language.GetEnum(currentStatus);
                CurrentWagerCurrency.gameObject.SetActive(false);
                break;
        }
    }
}
