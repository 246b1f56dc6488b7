/*
 * Shows player search results as horizontally scrolling card pages, fetching one server page at a
 * time. Results live in a static Team shared by every instance. playersContainerOwner records the
 * instance that last changed search state, so enabling a different instance starts a fresh search.
 * NextPage keeps only one request in flight. Success appends players and advances
 * highestPageCache, and both outcomes go through SetSearching, which updates the spinner, the
 * message and the extra page, then rebuilds.
 */
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PlayerSearchPages : MonoBehaviour
{
    public Sprite[] cardBacks;

    public Color[] RatingColors;
    /// <summary>
    /// Five bands: below 55, 55–65, 65–75, 75–85, and 85 and up, so RatingColors needs at least
    /// five entries. Example: 70 gives RatingColors[2].
    /// </summary>
    public Color GetRatingColor(float value)
    {
        if (value < 55)
        {
            return RatingColors[0];
        }
        else if (value < 65)
        {
            return RatingColors[1];
        }
        else if (value < 75)
        {
            return RatingColors[2];
        }
        else if (value < 85)
        {
            return RatingColors[3];
        }
        else
        {
            return RatingColors[4];
        }
    }

    public static Team playersContainer = new Team();
    public static PlayerSearchPages playersContainerOwner = null;

    public UIText message;
    public GameObject spinner;
    protected Renrivan.UIPages pages;
    private Canvas canvas;
    public AspectRatioFitter pageAspect;
    public float pageSpacing = 15f;

    protected int highestPageCache = 0;

    protected virtual void Start()
    {
        pages = GetComponent<Renrivan.UIPages>();
        var page0 = (pages.pages[0].transform as RectTransform);

        // The page step is the first page's width at its height and the fitter's ratio, plus
        // spacing. Example: height 400, ratio 0.7 and spacing 15 give 295.
        pages.autopopulateDelta = new Vector3(page0.rect.height * pageAspect.aspectRatio + pageSpacing, 0, 0);
        canvas = GetComponentInParent<Canvas>();
        pages.curPage = 0;

        pages.SetScrollPos(0, true);
        StartSearch();
    }

    int NumPlayers
    {
        get
        {
            return playersContainer.Players == null ? 0 : playersContainer.Players.Count;
        }
    }

    bool searching = false;
    /// <summary>
    /// If there are more but we aren't searching
    /// </summary>
    bool checkForMore = false;

    /// <summary>
    /// When a search ends with a nonzero player count that is a multiple of 10, checkForMore turns
    /// on, or turns off if it was already on. Example: 20 players after a response turns it on. The
    /// message shows only with no players, no search and no pending check.
    /// </summary>
    protected void SetSearching(bool searching)
    {
        playersContainerOwner = this;
        var numPlayers = NumPlayers;
        this.searching = searching;

        // If we aren't searching recalculate message display
        if (!searching)
        {

            if (!checkForMore && numPlayers > 0 && numPlayers % 10 == 0)
            {
                checkForMore = true;
            }
            else
            {
                checkForMore = false;
            }
        }
        else
        {
            checkForMore = false;
        }

        message.gameObject.SetActive(!checkForMore && !searching && numPlayers == 0);

        spinner.SetActive(numPlayers == 0 && searching);
        Rebuild();
    }

    /// <summary>
    /// One extra page beyond the players is added while searching or checking for more. GetPlayer
    /// returns null for that last slot.
    /// </summary>
    public void Rebuild()
    {
        var numPlayers = NumPlayers;
        if (numPlayers > 0)
        {
            if (searching || checkForMore)
            {
                numPlayers++;
            }
        }
        pages.numPages = numPlayers;
        pages.numPagesVisibleAtOnce = (transform as RectTransform).rect.width / pages.autopopulateDelta.x;
        pages.ResetPages();
        pages.ResendOnSetUpPage(-1);
        pages.SetScrollPos(pages.curPage, false);

    }

    private void OnEnable()
    {
        ManualSingleton<SelectedGlobals>.Instance.SelectTeam(playersContainer);
        // pages stays null until Start, so the first enable only selects the team and Start then
        // runs the search.
        if(pages != null)
        {
            if(playersContainerOwner != this)
            {
                StartSearch();
            }

            Rebuild();
        }
    }

    public Player GetPlayer(int page)
    {
        if (page >= 0 && page < NumPlayers)
        {
            return playersContainer.Players[page];
        }
        return null;
    }

    /// <summary>
    /// Star levels beyond the last card back reuse the last one.
    /// </summary>
    public Sprite GetCardBack(MatchPlayer.PlayerStarLevel quality)
    {
        var index = (int)quality;
        if( index >= cardBacks.Length)
        {
            index = cardBacks.Length - 1;
        }
        return cardBacks[index];
    }

    public virtual void StartSearch()
    {
        // Clearing the list and resetting the counter make the next request fetch the first page
        // again.
        if (playersContainer.Players != null)
        {
            playersContainer.Players.Clear();
        }
        highestPageCache = 0;
        Checkpoint.Transfer("Transfer_SearchMade", string.Empty, 0L);
        pages.SetScrollPos(0f, false);
        NextPage();
    }

    public virtual void NextPage()
    {

        if (!searching)
        {
            SetSearching(true);
            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(
                GetBasePlayerSearchURL(highestPageCache),
                OnPlayerSearchSuccessful, null,
                OnPlayerSearchFail, true, true
            );
        }
    }

    private void OnPlayerSearchSuccessful(UnityWebRequest www, object param)
    {
        playersContainer.AddBasePlayers(JSONList<BasePlayer>.Deserialize<BasePlayerJSONList>(www.downloadHandler.text, false).List);
        highestPageCache++;
        SetSearching(false);
    }

    /// <summary>
    /// The counter is not advanced on failure, so the next NextPage asks for the same page again.
    /// </summary>
    private void OnPlayerSearchFail(UnityWebRequest www, object param)
    {
        SetSearching(false);
    }

    protected virtual string GetBasePlayerSearchURL(int pageNumber)
    {
        var sb = new StringBuilder();


        sb.Append(ServerInfo.GetBasePlayerSearchURL(pageNumber, 20));

        // Results are ordered by QUALITY, then PLAYERVALUE, both ascending.
        sb.Append("&orderByAsc1=QUALITY&orderByAsc2=PLAYERVALUE");

        return sb.ToString();
    }

    public void OnAdvancedSearch()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowPlayerSearchAdvanced();
    }

}
