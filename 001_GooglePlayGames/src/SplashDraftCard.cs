/*
 * Shows one grid slot, which can hold reward card data, a player, or both. The slot turns about
 * the Y axis by a side value: 0 shows the back, 1 the front, and 0.5 is edge-on. Changes that
 * would show mid-turn are held until the card next passes edge-on: AnimateToChange turns it to
 * 0.5, applies them, then resumes toward the target side. ApplySide skips this and sets the pose
 * directly, which is how SplashDraft drives its wave animations.
 */
using privivan.gameLobbyLib;
using Renrivan;
using UnityEngine;
using UnityEngine.UI;

public class SplashDraftCard : MonoBehaviour
{
    public GameObject cardBack;
    public Image playerType;
    public PlayerCard cardFront;
    public Image cardColor;
    public Image logo;
    SplashDraft draft;
    Player player;
    int basePlayerID;
    SplashDraftAnswer.Card card;
    bool changeRequired;
    /// <summary>
    /// targetSide is where AnimateToChange heads and what Side reports; curSide is the pose
    /// actually drawn.
    /// </summary>
    float targetSide = 0.5f;
    float curSide = 0.5f;

    public int BaseBasePlayerId { get { return basePlayerID; } }
    public Player Player { get { return player; } }
    public DraftedBasePlayer.DraftPlayerType PlayerType { get { return (card == null) ? DraftedBasePlayer.DraftPlayerType.None : card.playerType; } }
    public SplashDraftAnswer.Card Card { get { return card; } }
    public float Side { get { return targetSide; } }
    public SplashDraftPlayer.QualityDesc Quality { get { return card.quality; } }

    void Start()
    {
        draft = GetComponentInParent<SplashDraft>();
        Show();
    }

    public bool HasData { get { return card != null || player != null; } }

    public void Highlight(System.Action<Player> onSelect, bool highlight)
    {
        if (cardFront)
        {
            cardFront.Highlight.gameObject.SetActive(highlight);
            cardFront.OnSelect = onSelect;
        }

    }

    public void Show(bool allowChange = false)
    {
        if (draft == null)
            return;
        // Nothing shows edge-on, so every change is applied now.
        if (curSide == 0.5f)
            allowChange = true;
        var side = curSide;
        // The rotation is 90 degrees minus 180 times the distance from 0.5; for example, curSide
        // 0.25 gives 45 degrees. Below 0.5 the back object is active, otherwise the front.
        transform.localEulerAngles = new Vector3(0f, 90 - Mathf.Abs(0.5f - side)*180f, 0f);
        var front = side < 0.5f;

        cardBack.gameObject.SetActive(front);
        cardFront.gameObject.SetActive(!front);

        Sprite cardColorSprite = null;
        if (card != null)
            cardColorSprite = draft.GetCardBack(card.quality);

        // The colour sprite waits unless changes are allowed. The icon and player below also apply
        // at once while curSide is 0.5 or above.
        if (cardColor && cardColor.sprite != cardColorSprite)
        {
            if (allowChange == false)
                changeRequired = true;
            else
                cardColor.sprite = cardColorSprite;
        }

        if (playerType)
        {
            Sprite playerTypeIcon = null;
            if (card != null)
            {
                playerTypeIcon = draft.GetPlayerTypeIcon(card.playerType);
            }

            var activeIcon = playerTypeIcon != null;
            // The logo should be shown exactly when the type icon is hidden, so a mismatch in
            // either one counts as a change.
            if (playerTypeIcon != playerType.sprite || playerType.gameObject.activeSelf != activeIcon || (logo != null && logo.gameObject.activeSelf == activeIcon))
            {
                if (allowChange || !front)
                {
                    playerType.gameObject.SetActive(activeIcon);
                    if (logo != null)
                        logo.gameObject.SetActive(!activeIcon);
                    playerType.sprite = playerTypeIcon;
                }
                else
                    changeRequired = true;
            }
        }

        if (player != cardFront.Player)
        {
            if (allowChange || !front)
                cardFront.SetPlayer(player);
            else
                changeRequired = true;
        }
    }

    /// <summary>
    /// Meant to be called once per frame; delta is this frame's share of a full turn.
    /// </summary>
    public void AnimateToChange(float flipDuration)
    {
        var delta = Time.deltaTime / flipDuration;
        if (changeRequired)
        {
            if (AnimateSideTo(0.5f, delta))
            {
                changeRequired = false;
                Show(true);
            }
        }
        else
        {
            AnimateSideTo(targetSide, delta);
        }
    }

    /// <summary>
    /// Steps curSide toward dest without passing it and returns true once it is there.
    /// </summary>
    bool AnimateSideTo(float dest, float delta)
    {
        if (curSide > dest)
        {
            curSide -= delta;
            if (curSide < dest)
                curSide = dest;
            Show(false);
        }
        else if (curSide < dest)
        {
            curSide += delta;
            if (curSide > dest)
                curSide = dest;
            Show(false);
        }
        return curSide == dest;
    }

    /// <summary>
    /// flipped set to true aims the card face up, while false leaves the target side alone.
    /// basePlayerID keeps the player's ID for AddPlayer's lookup, or 0 when there is no player.
    /// </summary>
    public void ApplyPlayer(Player player, bool flipped)
    {
        if (player != null)
            basePlayerID = player.BasePlayer.playerID;
        else
            basePlayerID = 0;
        this.player = player;
        if (flipped)
            targetSide = 1f;
        Show();
    }

    /// <summary>
    /// Drops any player. The default side of -1 keeps the current target.
    /// </summary>
    public void ApplyCard(SplashDraftAnswer.Card card, float side = -1f)
    {
        player = null;
        this.card = card;
        if (side != -1f)
            targetSide = side;
        Show();
    }

    /// <summary>
    /// Sets both the drawn side and the target side and drops any held change, so AnimateToChange
    /// has nothing pending.
    /// </summary>
    public void ApplySide(float side)
    {
        targetSide = side.Clamp(0, 1);
        curSide = targetSide;
        changeRequired = false;
        Show(true);
    }

    public void ApplyQuality(SplashDraftPlayer.QualityDesc quality)
    {
        card.quality = quality;
        Show();
    }

    /// <summary>
    /// Only the player, data and target side are reset. curSide and basePlayerID are kept, so
    /// AddPlayer can still match this card by ID.
    /// </summary>
    public void Clear()
    {
        player = null;
        card = null;
        targetSide = 0.5f;
    }
}
