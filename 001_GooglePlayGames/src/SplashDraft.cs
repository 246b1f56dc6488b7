/*
 * Lays out a grid of draft cards, one row per group of player depths, fills it with reward cards
 * from the draft answer and every summary question, then puts the team's players onto those cards
 * and animates them flipping between back and front. Start builds the rows and the depth-to-row
 * map that RefreshCards and ShowPlayers rely on. Update runs whichever animation the public calls
 * (SetupAnimation, ShowCardBacks, HideCards) set up through animDir, animFrame and animDelay. The
 * paid additional-key-player flow highlights cards below Gold and confirms through a dialog. It
 * then flips the chosen card, asks the server for a redraft, records the new drafted player and
 * flips the card back. Each card's face and rotation are kept by SplashDraftCard, and each row's
 * slots by SplashDraftRow.
 */
using System.Collections.Generic;
using System.Collections;
using Renrivan;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using privivan.gameLobbyLib;
using static privivan.MatchSupport.Tactics;
using Opencoding.Console;
using System;

public class SplashDraft : MonoBehaviour
{
    /// <summary>
    /// Inspector description of one row: the listed depths share the row, and the first one gives
    /// the row its heading and its depth.
    /// </summary>
    [Serializable]
    public class RowDef
    {
        public PlayerDepth[] containsDepths;
    }

    /// <summary>
    /// Filled in Start. Every depth a card or a player can carry must be a key here, because
    /// RefreshCards and ShowPlayers index it without a check.
    /// </summary>
    Dictionary<PlayerDepth, SplashDraftRow> rowByDepth = new Dictionary<PlayerDepth, SplashDraftRow>();
    List<SplashDraftAnswer.Card> cards = new List<SplashDraftAnswer.Card>();
    List<SplashSummaryQuestion> questions = new List<SplashSummaryQuestion>();
    /// <summary>
    /// Keyed by base player ID. ShowPlayers uses an entry's depth and type instead of the player's
    /// first position, and the redraft flow swaps entries.
    /// </summary>
    Dictionary<int, DraftedBasePlayer> draftedPlayers = new Dictionary<int, DraftedBasePlayer>();
    public Sprite[] cardBacks;
    public Sprite[] playerTypes;
    public RowDef[] rowDefs;
    public UIText nextButtonText;
    public float cardFlipDuration = 0.5f;
    /// <summary>
    /// Subtracted from each card's flip span and added at half weight to its start offset in
    /// Update, so neighbouring cards overlap their turns.
    /// </summary>
    public float cardFlipOverlapDuration;
    List<SplashDraftRow> rows;
    Action OnComplete;
    /// <summary>
    /// Animation clock in seconds: it counts up during the reveal and down during the flip back.
    /// ShowPlayers treats any positive value as a finished reveal and places players face up.
    /// </summary>
    float animFrame;
    bool delayedFlipBack;
    /// <summary>
    /// A positive value runs the reveal, a negative one runs a flip back or hide, and zero lets
    /// each card animate toward its own target side.
    /// </summary>
    float animDir;
    public float animShineDuration = 2f;
    float animDelay;
    int shineShaderID;
    public Sprite PlayerUpgradeIcon;
    public GameObject selectPlayerMessage;
    public GameObject cancelButton;
    public Material shine;
	public float shineStart = 2.9f;
	public float shineEnd = -1f;
    /// <summary>
    /// Card picked in OnUpgradePlayer and used by every later step of the redraft chain, up to
    /// FlipBack.
    /// </summary>
    SplashDraftCard redraftCard;
    int addPlayerCost = 20;
    /// <summary>
    /// Set when this redraft is the one that moves the team to the ReDrafted stage, so that
    /// FlipBack skips the redraft screen once.
    /// </summary>
    bool needSkipToRedraft;

    /// <summary>
    /// The quality's enum value picks the sprite, and values past the array end use the last
    /// sprite. For example, with two sprites both Gold and Platinum take cardBacks[1].
    /// </summary>
    public Sprite GetCardBack(SplashDraftPlayer.QualityDesc quality)
    {
        var id = (int)quality;
        if (id >= cardBacks.Length)
            id = cardBacks.Length - 1;
        return cardBacks[id];
    }

    /// <summary>
    /// None gets no icon; any other type indexes playerTypes at its enum value minus one.
    /// </summary>
    public Sprite GetPlayerTypeIcon(DraftedBasePlayer.DraftPlayerType playerType)
    {
        if (playerType == DraftedBasePlayer.DraftPlayerType.None)
            return null;
        return playerTypes[(int)playerType - 1];
    }

    // Use this for initialization
    void Start()
    {
        // The shine material's "_scroll" property is looked up once and reset to shineStart before
        // any animation runs.
        shineShaderID = Shader.PropertyToID("_scroll");
        shine.SetFloat(shineShaderID, shineStart);

        // Existing rows, inactive ones included, are matched to rowDefs. The first row is cloned
        // until the counts match and extra rows are destroyed from the end, so the scene needs at
        // least one row child.
        rows = new List<SplashDraftRow>(GetComponentsInChildren<SplashDraftRow>(true));
        while (rows.Count < rowDefs.Length)
        {
            var go = Instantiate(rows[0].gameObject);
            go.transform.SetParent(rows[0].transform.parent, false);
            var row = go.GetComponent<SplashDraftRow>();
            rows.Add(row);
        }
        while (rows.Count > rowDefs.Length)
        {
            Destroy(rows[rows.Count - 1].gameObject);
            rows.RemoveAt(rows.Count - 1);
        }

        // Only the first four rows get these fixed heading colours; any later rows keep the colour
        // they already carry.
        Color[] colors = new Color[4];
        colors[0] = new Color(44f / 255f, 209f / 255f, 105f / 255f);
        colors[1] = new Color(230f / 255f, 61f / 255f, 61f / 255f);
        colors[2] = new Color(1f, 219f / 255f, 46f / 255f);
        colors[3] = new Color(46 / 255f, 215f / 255f, 0.99f);

        for (int n = 0; n < rows.Count; n++)
        {
            var row = rows[n];
            row.heading.text = Language.Get("PLAYERDEPTHABRV_" + rowDefs[n].containsDepths[0].ToString());
            if (n < colors.Length)
                row.heading.color = colors[n];
            row.depth = rowDefs[n].containsDepths[0];
        }

        // A depth listed in two rows is logged and skipped, so the first row that lists it keeps
        // it.
        for (int n = 0; n < rowDefs.Length; n++)
        {
            var rowDef = rowDefs[n];
            for (int i = 0; i < rowDef.containsDepths.Length; i++)
            {
                var depth = rowDef.containsDepths[i];
                if (rowByDepth.ContainsKey(depth))
                {
                    Debug.LogError("Scene set incorrectly, each depth should exist in one row max");
                    continue;
                }
                rowByDepth.Add(depth, rows[n]);
            }
        }
        // The map must be filled before this call, because RefreshCards returns early while it is
        // empty. Cards then start edge-on and turn to their backs after half a second.
        RefreshCards();

        ShowCardBacks(0.5f);
    }

    void OnEnable()
    {
        // The card-refresh hook relabels drafted players' position icons. It is removed in
        // OnDisable together with the question change hook.
        PlayerCard.AfterRefresh += AfterPlayerCardRefresh;
		ManualSingleton<SelectedGlobals>.Instance.SelectFilter(LobbyFilter.FilterTypes.Quality);
        SplashSummaryQuestion.OnChange += RefreshCards;
        // On first activation OnEnable runs before Start, so this RefreshCards finds the map empty
        // and does nothing until Start has built it.
        if (ManualSingleton<LocalTeamLoader>.Instance.Team.GetRegistrationStage() < RegistrationStages.UserCreated)
        {
            RefreshCards();
        }    
    }

    void OnDisable()
    {
        PlayerCard.AfterRefresh -= AfterPlayerCardRefresh;
		// Undoes the Quality filter chosen in OnEnable.
		if (ManualSingleton<SelectedGlobals>.Exists)
			ManualSingleton<SelectedGlobals>.Instance.SelectFilter(LobbyFilter.FilterTypes.CurrentPosition);
        SplashSummaryQuestion.OnChange -= RefreshCards;
    }

    /// <summary>
    /// Only drafted players are relabelled. The first listed position whose depth matches the
    /// drafted depth supplies the icon text, with WIDEMID and StrikerDefender counted as MID. With
    /// no match, the icon is left unchanged.
    /// </summary>
    void AfterPlayerCardRefresh(PlayerCard card)
    {
        var tactics = ManualSingleton<LocalTeamLoader>.Instance.Team.GetTactics();
        DraftedBasePlayer draftedPlayer;
        if (!draftedPlayers.TryGetValue(card.Player.BasePlayer.playerID, out draftedPlayer))
            return;

        var player = card.Player.BasePlayer;
        for (int i = 0; i < player.position.Count; ++i)
        {
            var depth = tactics.positionDetails[(int)player.position[i]].depth;
            if (depth == PlayerDepth.WIDEMID || depth == PlayerDepth.StrikerDefender)
                depth = PlayerDepth.MID;
            if (depth == draftedPlayer.playerDepth)
            {
                card.PlayerPositionIcon.UIValueText.text = SquadPlayerPositionCell.GetText(player.position[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Rebuilds every row from scratch. Cards from the answer component and from every summary
    /// question are gathered, the rows are cleared, and each card goes into the next free slot of
    /// its depth's row. Players are placed on top only once the team has reached the UserCreated
    /// stage.
    /// </summary>
    void RefreshCards()
    {
        if (rowByDepth.Count == 0)
            return;
        var answer = GetComponent<SplashDraftAnswer>();
        cards.Clear();
        answer.AddCardsTo(cards);
        foreach (var question in SplashSummaryQuestion.AllQuestions)
        {
            question.AddCardsTo(cards);
        }

        for (int i = 0; i < rows.Count; i++)
            rows[i].ClearCards();

        for (int i = 0; i < cards.Count; i++)
        {
            var card = cards[i];
            // Throws if a card's depth has no row. A row given more cards than it has slots logs
            // an error and drops the extra ones.
            rowByDepth[card.pos].AddCard(card);
        }

        if (ManualSingleton<LocalTeamLoader>.Instance.Team.GetRegistrationStage() >= RegistrationStages.UserCreated)
        {
            ShowPlayers();
        }
    }

    /// <summary>
    /// Only starts the hide: Update turns cards down toward their backs, with empty cards stopping
    /// edge-on. It calls the stored callback once nothing is still turning.
    /// </summary>
    public void HideCards(System.Action OnComplete)
    {
        this.OnComplete = OnComplete;
        animDir = -1f;
    }

    /// <summary>
    /// Every card is set edge-on at once. After the delay, Update turns cards with data to their
    /// backs in a diagonal wave starting from the first row's first card, while empty cards stay
    /// edge-on.
    /// </summary>
    public void ShowCardBacks(float delay)
    {
        if (rows == null)
            return;

        for (int i = 0; i < rows.Count; i++)
        {
            var row = rows[i];
            for (int j = 0; j < row.cards.Length; j++)
            {
                row.cards[j].ApplySide(0.5f);
            }
        }
        animDir = -1f;
        animDelay = delay;
        delayedFlipBack = true;
    }

    /// <summary>
    /// Passing a list replaces the drafted map. Passing null keeps the previous map, as
    /// RefreshCards and the redraft path do.
    /// </summary>
    public void ShowPlayers(List<DraftedBasePlayer> dPlayers = null)
    {
        if (dPlayers != null)
        {
            draftedPlayers.Clear();
            for (int i = 0; i < dPlayers.Count; i++)
                draftedPlayers.Add(dPlayers[i].basePlayerID, dPlayers[i]);
        }

        var players = ManualSingleton<LocalTeamLoader>.Instance.Team.Players;
        // Sorts ascending by display rating, so lower-rated players take the earlier free slots in
        // each row.
        players.Sort((Player a, Player b) => a.BasePlayer.calcDisplayRating(a.UserPlayer).CompareTo(b.BasePlayer.calcDisplayRating(b.UserPlayer)));
        var tactics = ManualSingleton<LocalTeamLoader>.Instance.Team.GetTactics();
        for (int i = 0; i < players.Count; i++)
        {
            var player = players[i];
            DraftedBasePlayer.DraftPlayerType playerType = DraftedBasePlayer.DraftPlayerType.None;
            // Depth defaults to the depth of the player's first position under the current
            // tactics; a drafted entry overrides both depth and type.
            var depth = tactics.positionDetails[(int)player.BasePlayer.position[0]].depth;

            DraftedBasePlayer draftedPlayer;
            if (draftedPlayers.TryGetValue(player.BasePlayer.playerID, out draftedPlayer))
            {
                depth = draftedPlayer.playerDepth;
                playerType = draftedPlayer.draftPlayerType;
            }
            rowByDepth[depth].AddPlayer(player, animFrame > 0f ? true : false, playerType);
        }
    }

    /// <summary>
    /// Starts the reveal from frame zero with no delay. Update first sweeps the shine for
    /// animShineDuration seconds, then flips cards face up.
    /// </summary>
    public void SetupAnimation()
    {
        animFrame = 0;
        animDir = 1f;
        animDelay = 0f;
    }

    void Update()
    {
        // While a delay is pending nothing else updates, not even the cards.
        if (animDelay > 0f)
        {
            animDelay -= Time.deltaTime;
            return;
        }
        if (animDir == 0f)
        {
            // Idle state: each card animates toward its own target side and applies any held face
            // change.
            for (int i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                for (int j = 0; j < row.cards.Length; j++)
                {
                    row.cards[j].AnimateToChange(cardFlipDuration);
                }
            }
        }
        else
        {
            // Cards turn in a diagonal wave ordered by row plus column, so the wave has rows plus
            // cards-per-row minus one steps. Example: 4 rows of 3 cards, duration 0.5 and shine 2
            // give columns 6 and frameMax 3.5, and the reveal stops at 5.5 seconds.
            var columns = rows.Count + rows[0].cards.Length - 1;
            float frameMax = cardFlipDuration + columns * cardFlipDuration;
            animFrame += Mathf.Sign(animDir) * Time.deltaTime;
            if (animDir > 0f && animFrame > frameMax + animShineDuration)
            {
                animDir = 0f;
                // The clock is pinned at its end, so later ShowPlayers calls see a positive value.
                animFrame = frameMax + animShineDuration;
            }
            bool somethingFlipped = false;
            for (int row = 0; row < rows.Count; row++)
            {
                var item = rows[row];
                for (int col = 0; col < item.cards.Length; col++)
                {
                    if (animDir < 0f)
                    {
                        if (delayedFlipBack)
                        {
                            // Delayed flip back: each card's side starts at 0.5 and falls as
                            // animFrame goes negative, with later cards waiting row-plus-column
                            // steps. Example with duration 0.5 and no overlap: the first card
                            // falls between animFrame 0 and -0.25, while the card at row 1, column
                            // 1 starts falling only once animFrame passes -1.
                            float cardInitProgression = col + row + cardFlipOverlapDuration * 0.5f;
                            if (item.cards[col].HasData)
                            {
                                var flip = 0.5f + (animFrame / cardFlipDuration + cardInitProgression) * (cardFlipDuration - cardFlipOverlapDuration) / cardFlipDuration;
                                if (flip > 0.5f)
                                    flip = 0.5f;
                                item.cards[col].ApplySide(flip);
                                if (flip > 0f)
                                    somethingFlipped = true;
                            }
                        }
                        else
                        {
                            // Hide: each card's side falls by the frame time over the flip
                            // duration. Cards without data halt at 0.5, so they end edge-on
                            // instead of showing an empty back.
                            float side = item.cards[col].Side;
                            if (side > 0.5f || item.cards[col].HasData)
                            {
                                side -= Time.deltaTime / cardFlipDuration;
                                if (side < 0f)
                                    side = 0f;
                                else
                                    somethingFlipped = true;

                                if (side < 0.5f && !item.cards[col].HasData)
                                    side = 0.5f;
                            }
                            item.cards[col].ApplySide(side);
                        }
                    }
                    else
                    {
                        // Reveal: the side argument stays below zero until animShineDuration has
                        // passed, then climbs with animFrame. With duration 0.5 and no overlap,
                        // the first card's argument goes from 0 to 1 between 2 and 2.5 seconds,
                        // and the next diagonal follows 0.5 seconds later.
                        float cardInitProgression = col + row + cardFlipOverlapDuration * 0.5f;
                        if (item.cards[col].HasData)
                        {
                            item.cards[col].ApplySide(((animFrame - animShineDuration) / cardFlipDuration - cardInitProgression) * (cardFlipDuration - cardFlipOverlapDuration) / cardFlipDuration);
                        }
                    }
                }
            }
            // During the reveal the shine sweeps from shineStart to shineEnd over
            // animShineDuration, since Mathf.Lerp clamps its factor. In every other state the
            // shine is held at shineEnd.
            var shinePos = 1f;
            if (animDir < 0f)
            {
                // The flip back ends once no card with data moved this frame. The reset clock
                // makes later ShowPlayers calls place players without the face-up flag.
                if (!somethingFlipped)
                {
                    animDir = 0f;
                    animFrame = 0f;
                    delayedFlipBack = false;
                }
            }
            else
            {
                shinePos = animFrame / animShineDuration;
            }
            shine.SetFloat(shineShaderID, Mathf.Lerp(shineStart, shineEnd, shinePos));
            if (animDir == 0f && OnComplete != null)
            {
                // The callback is cleared before it runs, so it fires once and may safely install
                // a new one.
                var compelete = OnComplete;
                OnComplete = null;
                compelete();
            }
        }
    }

    /// <summary>
    /// Begins the paid key-player redraft, and does nothing without enough gold for addPlayerCost.
    /// Otherwise every card with data becomes selectable, but only cards below Gold are highlighted
    /// and wired to OnUpgradePlayer. The next button is hidden in favour of the cancel button and
    /// the prompt.
    /// </summary>
    public void OnAdditionalKeyPlayer()
    {
        var canSpend = ManualSingleton<GameGlobals>.Instance.CheckGoldFunds(addPlayerCost);
        if (!canSpend)
            return;

        for (int i = 0; i < rows.Count; i++)
        {
            var row = rows[i];
            for (int j = 0; j < row.cards.Length; j++)
            {
                var card = row.cards[j];
                if (!card.HasData)
                    continue;

                var onSelect = new System.Action<Player>(OnDoNothing);
                if (card.Quality < SplashDraftPlayer.QualityDesc.Gold)
                    onSelect = new System.Action<Player>(OnUpgradePlayer);
                // Delegates built from the same method and target compare equal, so the highlight
                // flag is true exactly for cards below Gold.
                card.Highlight(onSelect, onSelect == new System.Action<Player>(OnUpgradePlayer));
            }
        }
        selectPlayerMessage.SetActive(true);
        var teamDetails = GetComponentInParent<SplashTeamDetails>();
        teamDetails.nextButtonText.transform.parent.gameObject.SetActive(false);
        cancelButton.SetActive(true);
    }

    void OnAdditionalKeyPlayerConfirm(int ans)
    {
        ManualSingleton<QuestionDialog>.Instance.Hide();
        // Only an answer of 1 starts the upgrade; any other answer just closes the dialog.
        if (ans == 1)
        {
            Checkpoint.Draft("Draft_AdditionalKey", string.Empty);
            StartCoroutine(DoUpgradePlayer(redraftCard));
        }
    }

    /// <summary>
    /// Reverses OnAdditionalKeyPlayer: highlights and callbacks are cleared, and the next button
    /// returns in place of the cancel button.
    /// </summary>
    public void UnhighlightCards()
    {
        for (int i = 0; i < rows.Count; i++)
        {
            var row = rows[i];
            for (int j = 0; j < row.cards.Length; j++)
            {
                var card = row.cards[j];
                if (!card.HasData)
                    continue;

                card.Highlight(null, false);
            }
        }
        selectPlayerMessage.SetActive(false);
        var teamDetails = GetComponentInParent<SplashTeamDetails>();
        teamDetails.nextButtonText.transform.parent.gameObject.SetActive(true);
        cancelButton.SetActive(false);
    }

    public void OnDoNothing(Player player) { }

    public void OnUpgradePlayer(Player player)
    {
        UnhighlightCards();
        // Highlights are already removed, so a player found on no card ends the flow with nothing
        // selected.
        redraftCard = FindCard(player);
        if (redraftCard == null)
            return;
        ManualSingleton<QuestionDialog>.Instance.Show(Language.Get("ADDPLAYER_CONFIRM"), Language.Get("BUTTON_CANCEL"),
            string.Format(Language.Get("BUTTON_ADDPLAYER"), addPlayerCost),
            OnAdditionalKeyPlayerConfirm, Language.Get("TITLE_CONFIRM"),
            PlayerUpgradeIcon, DialogDisplayStyles.ShowPrevious);
    }

    /// <summary>
    /// Holds the upload waiting marker and turns the card down to its back at the normal flip
    /// speed. It then asks the server to redraft that team player at the row's depth, with the
    /// reply going to OnNewKeyPlayerSuccess or ReportErrorAndGoBack.
    /// </summary>
    IEnumerator DoUpgradePlayer(SplashDraftCard card)
    {
        AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);
        while (card.Side > 0f)
        {
            yield return new WaitForEndOfFrame();
            card.ApplySide(card.Side - Time.deltaTime / cardFlipDuration);
        }
        var row = card.GetComponentInParent<SplashDraftRow>();
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(
            ServerInfo.GetKeyManRedraftURL(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, card.Player.UserPlayer.teamPlayerID, row.depth),
            OnNewKeyPlayerSuccess, null, ReportErrorAndGoBack, true, true);
    }

    /// <summary>
    /// Swaps the old drafted entry for the server's new one and copies its type onto the card's
    /// data. Whether the stage was behind ReDrafted is recorded before the stage is advanced. Both
    /// outcomes of the stage call continue to the team refresh.
    /// </summary>
    void OnNewKeyPlayerSuccess(UnityWebRequest www, object o)
    {
        Checkpoint.Economy("Economy_CoinsSpent", "AdditionalKeyPlayer", 0);
        draftedPlayers.Remove(redraftCard.Player.BasePlayer.playerID);
        var newPlayer = JsonManager.Deserialize<DraftedBasePlayer>(www.downloadHandler.text, false);
        draftedPlayers.Add(newPlayer.basePlayerID, newPlayer);

        redraftCard.Card.playerType = newPlayer.draftPlayerType;
        needSkipToRedraft = ManualSingleton<LocalTeamLoader>.Instance.Team.GetRegistrationStage() < RegistrationStages.ReDrafted;
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.ReDrafted, OnNewKeyPlayerSuccess2, OnNewKeyPlayerSuccess2);
    }

    void OnNewKeyPlayerSuccess2(UnityWebRequest www, object o)
    {
        var teamDetails = GetComponentInParent<SplashTeamDetails>();
        teamDetails.RefreshTeam(FinishNewKeyPlayer);
    }

    /// <summary>
    /// On success the card loses its player and its data becomes Gold, so ShowPlayers can put the
    /// new player there. FlipBack runs either way. For cards supplied by SplashDraftAnswer the data
    /// object is the one held in its reward list, so the Gold quality survives later RefreshCards
    /// calls.
    /// </summary>
    void FinishNewKeyPlayer(bool success)
    {
        if (success)
        {
            redraftCard.ApplyPlayer(null, false);
            redraftCard.ApplyQuality(SplashDraftPlayer.QualityDesc.Gold);

            ShowPlayers();
        }
        StartCoroutine(FlipBack());

    }

    /// <summary>
    /// Turns the card face up, waits for the user refresh, skips the redraft screen when flagged,
    /// and then drops the waiting marker.
    /// </summary>
    IEnumerator FlipBack()
    {

        while (redraftCard.Side < 1f)
        {
            yield return new WaitForEndOfFrame();
            redraftCard.ApplySide(redraftCard.Side + Time.deltaTime / cardFlipDuration);
        }
        yield return ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUser();
        if (needSkipToRedraft)
        {
            GetComponentInParent<SplashTeamDetails>().SkipRedraft();
            needSkipToRedraft = false;
        }
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
    }

    public void ReportErrorAndGoBack(UnityWebRequest www, object param)
    {
        StartCoroutine(FlipBack());
        // The waiting marker is removed here at once, and again when FlipBack ends.
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
        WebRequestHandler.ReportAsHumanReadable(www, DialogDisplayStyles.ShowHeader);//ShowHeader because the regular way is destroyed on the MainMenu
    }

    /// <summary>
    /// Matches by reference and returns null when no card holds the player.
    /// </summary>
    SplashDraftCard FindCard(Player player)
    {
        for (int i = 0; i < rows.Count; i++)
        {
            var row = rows[i];
            for (int j = 0; j < row.cards.Length; j++)
            {
                var card = row.cards[j];
                if (card.Player == player)
                    return card;
            }
        }
        return null;
    }

    /// <summary>
    /// Players leave every card, while card data and sides stay as they are.
    /// </summary>
    public void RemovePlayers()
    {
        for (int i = 0; i < rows.Count; i++)
            rows[i].RemovePlayers();
    }
}
