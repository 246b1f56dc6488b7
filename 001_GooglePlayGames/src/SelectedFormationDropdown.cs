/*
 * Drives a button-driven header that switches among three views: the pitch, a formation list and a
 * substitutes list. For each view it sets the icon, the arrow and the title, and shows only the
 * matching table area. Start subscribes to SelectedGlobals events. A tactics update resets the
 * formation label and returns to the pitch, selecting a player position opens the substitutes
 * list, and a match team change turns interactivity on or off. Picking a substitute rewrites
 * player statuses and card assignments and clears the selected position. In a match it then
 * reports to the match engine; otherwise it marks the players dirty and requests a tactics save.
 */
using UnityEngine;
using privivan.MatchSupport;
using static privivan.MatchSupport.MatchPlayer;
using static privivan.MatchSupport.Tactics;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SelectedFormationDropdown : MonoBehaviour
{
    private enum States
    {
        Pitch,
        Formations,
        Substitutes
    }

    private States State;

    public Image IconImage;
    public Sprite FormationsIconSprite;
    public Sprite SubstitutesIconSprite;
    public Image ArrowImage;
    public Sprite ArrowUpSprite;
    public Sprite ArrowDownSprite;
    public UIText UITitleText;
    [SerializeField]
    Text TitleText = null;
    public UIText UIFormationText;
    [SerializeField]
    Text FormationText = null;
    public RectTransform FormationTableArea;
    public RectTransform SubstitutesTableArea;
    public DropdownSubstitutesTable SubstitutesTable;
    public TeamPlayArea TeamPlayArea;

    private string formationName;
    private bool Interactable = true;
    
    /// <summary>
    /// Hides the arrow and disables the button. ShowSubstitutes, ShowFormations and OnClick also
    /// check the flag, but ShowPitch does not, so the dropdown can still be collapsed while locked.
    /// </summary>
    public void SetInteractable(bool value)
    {
        Interactable = value;

        ArrowImage.gameObject.SetActive(Interactable);
        GetComponent<Button>().interactable = value;
    }
    
    private void OnMatchTeamUpdated()
    {
        // The dropdown is usable only while the selected team is the one held by LocalTeamLoader,
        // so another team's tactics cannot be edited.
        if (ManualSingleton<SelectedGlobals>.Instance.Team == ManualSingleton<LocalTeamLoader>.Instance.Team)
        {
            SetInteractable(true);
        }
        else
        {
            SetInteractable(false);
        }
    }

    private void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);

        // Setting the state before any subscription makes the dropdown start collapsed on the
        // pitch view.
        SetState(States.Pitch);

        ManualSingleton<SelectedGlobals>.Instance.OnTacticsUpdated += OnTacticsUpdated;

        // The tactics event may already have fired before this subscription, so the handler is run
        // once by hand when tactics already exist.
        if (ManualSingleton<SelectedGlobals>.Instance.TacticsAvailable)
        {
            OnTacticsUpdated();
        }

        ManualSingleton<SelectedGlobals>.Instance.OnPlayerPositionSelected += OnPlayerPositionSelected;
        ManualSingleton<SelectedGlobals>.Instance.OnMatchTeamUpdated += OnMatchTeamUpdated;

        // The team check only runs when a MatchGlobals instance exists; otherwise Interactable
        // keeps its initial true.
        if (ManualSingleton<MatchGlobals>.Instance != null)
        {
            OnMatchTeamUpdated();
        }
    }

    public void ShowSubstitutes()
    {
        // Requests are ignored while locked or while the object is inactive in the hierarchy.
        if (!Interactable || !gameObject.activeInHierarchy)
        {
            return;
        }

        SetState(States.Substitutes);
    }

    public void ShowFormations()
    {
        if (!Interactable || !gameObject.activeInHierarchy)
        {
            return;
        }

        SetState(States.Formations);
    }

    public void ShowPitch()
    {
        SetState(States.Pitch);
    }

    private void SetState(States state)
    {
        State = state;

        // The handler is removed first so that entering Substitutes again does not subscribe
        // OnSubstituteSelected a second time.
        if (state == States.Substitutes)
        {
            this.SubstitutesTable.OnSubstituteSelected -= OnSubstituteSelected;
        }

        // Both table areas are hidden first, and the switch then turns on at most one of them.
        FormationTableArea.gameObject.SetActive(false);
        SubstitutesTableArea.gameObject.SetActive(false);

        UITitleText.AllCaps = true;

        switch (State)
        {
            case States.Pitch:
                IconImage.sprite = FormationsIconSprite;
                ArrowImage.sprite = ArrowDownSprite;
                UITitleText.text = Language.Get("TITLE_FORMATION");
                break;
            case States.Formations:
                IconImage.sprite = FormationsIconSprite;
                ArrowImage.sprite = ArrowUpSprite;
                FormationTableArea.gameObject.SetActive(true);
                UITitleText.text = Language.Get("TITLE_FORMATION");
                break;
            case States.Substitutes:
                this.SubstitutesTable.OnSubstituteSelected += OnSubstituteSelected;
                IconImage.sprite = SubstitutesIconSprite;
                ArrowImage.sprite = ArrowUpSprite;
                SubstitutesTableArea.gameObject.SetActive(true);
                UITitleText.text = Language.Get("TITLE_SUBSTITUTES");
                break;
            default:
                break;
        }
    }

    private void OnClick()
    {
        if (!Interactable)
        {
            return;
        }

        // Clicking toggles between views: the pitch opens formations, and either open list returns
        // to the pitch.
        if (State == States.Pitch)
        {
            SetState(States.Formations);
        }
        else
        {
            SetState(States.Pitch);
        }
    }

    private void OnTacticsUpdated()
    {
        // The label is reset to "---" on every tactics update instead of showing a formation name.
        formationName = "---";
        UIFormationText.text = formationName;

        ShowPitch();
    }

    private void OnPlayerPositionSelected()
    {
        if (ManualSingleton<MatchGlobals>.Instance != null)
        {
            privivan.gameLobbyLib.BattleSyncNotice.BATTLE_STATUS battleStatus = ManualSingleton<MatchServerConnection>.Instance.BattleStatus;
            // Compares by enum order: in a match, position selections are ignored while the battle
            // status is still before BATTLE_IN_PLAY.
            bool tacticsLocked = battleStatus < privivan.gameLobbyLib.BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY;
            if (tacticsLocked)
            {
                return;
            }
        }

        // SelectPlayerPosition(null), which OnSubstituteSelected calls, also raises this event;
        // the null check stops that call from reopening the list.
        if (ManualSingleton<SelectedGlobals>.Instance.SelectedPlayerPosition != null)
        {
            ShowSubstitutes();
        }
    }

    private void OnSubstituteSelected(Player player)
    {
        // outPlayer is null when the selected card has no player, so every use of it below is
        // guarded.
        Player outPlayer = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayerPosition.Player;
        Player inPlayer = player;

        PlayerStatus previousInPlayerStatus;
        if (ManualSingleton<MatchGlobals>.Instance != null)
        {
            // The in-player's status is captured before anything changes, because it decides below
            // whether this is a swap between two pitch players.
            previousInPlayerStatus = inPlayer.MatchPlayer.playerStatus;
            // We dont save, but we should indicate that a change has been made
            if (outPlayer != null)
            {
                outPlayer.MatchPlayer.playerStatus = PlayerStatus.UnusedSub;
            }
        }
        else
        {
            previousInPlayerStatus = inPlayer.UserPlayer.status;
            // We dont save, but we should indicate that a change has been made
            if (outPlayer != null)
            {
                outPlayer.UserPlayer.status = PlayerStatus.NotInMatchSquad;
            }
            // The card's slot is copied onto the in-player by SetPlayer below; he comes onto the pitch.
            inPlayer.UserPlayer.status = PlayerStatus.OnPitch;
        }

        // We just just add the player if it isn't already selected, otherwise we swap otherwise we're going to generate
        // a not so nice experience
        bool alreadySelected = false;
        // If the in-player was already on the pitch, the out-player moves to his card, so the two
        // trade places. Example: A sits on the selected card and B on card 2; picking B puts A on
        // card 2, and SetPlayer below puts B on the selected card.
        if (previousInPlayerStatus == PlayerStatus.OnPitch)
        {
            foreach (PlayerCard card in TeamPlayArea.GetUsedObjects())
            {
                if (card.Player == inPlayer)
                {
                    alreadySelected = true;
                    // We don't save, but we should indicate that a change has been made. The
                    // out-player takes the in-player's slot and stays on the pitch.
                    if (outPlayer != null)
                    {
                        inPlayer.SwapPosition(outPlayer);
                        if (ManualSingleton<MatchGlobals>.Instance != null) outPlayer.MatchPlayer.playerStatus = PlayerStatus.OnPitch;
                        else outPlayer.UserPlayer.status = PlayerStatus.OnPitch;
                        card.SetPlayer(outPlayer);
                    }
                }
            }
        }

        // With no swap, the out-player leaves the formation entirely, shown by a position index of
        // -1.
        if ((alreadySelected == false) && (outPlayer != null))
        {
            outPlayer.UserPlayer.positionIndex = -1;
        }

        // We dont save, but we should indicate that a change has been made
        ManualSingleton<SelectedGlobals>.Instance.SelectedPlayerPosition.SetPlayer(inPlayer);
        // Clearing the selection raises OnPlayerPositionSelected with no position, so the
        // substitutes list is not reopened.
        ManualSingleton<SelectedGlobals>.Instance.SelectPlayerPosition(null);

        ShowPitch();
        // Tells team listeners that the line-up changed.
        ManualSingleton<SelectedGlobals>.Instance.Team.PushOnUserTeamUpdated();

        // In a match the change is reported to the match engine; in the lobby the players are
        // marked dirty and saved.
        if (ManualSingleton<MatchServerConnection>.Instance != null)
        {
            // Logs the substitution with the current match minute as text and starts the
            // tactics-change countdown.
            Checkpoint.MatchEngine("MatchEngine_SubstitutionMade", ManualSingleton<MatchEvents>.Instance.CurrentMinute.ToString());
            MatchTacticsChangeCountdown.SubstitutionChangeMade();
        }
        else
        {
            inPlayer.SetDirty();
            if (outPlayer != null)
            {
                outPlayer.SetDirty();
            }
            ManualSingleton<SelectedGlobals>.Instance.Team.RequestSaveTactics();
        }
    }
}
