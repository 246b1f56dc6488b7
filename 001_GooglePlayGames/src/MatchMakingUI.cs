/*
 * Runs the matchmaking screen. Awake loads the progress messages, takes over the waiting dialog
 * and asks MatchMaking to find an opponent, and Start then shows the local team. While the static
 * waiting flag is set, Update cycles the dots, the progress text and a random placeholder opponent
 * (badge, star rating and name), each on its own timer. BeginPreMatch clears that flag, or loads
 * the pre-match directly if no screen is waiting. Update then waits until the remote team and the
 * match setup are ready, reveals the real opponent once, and moves to the pre-match about 2.6
 * seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

using privivan.MatchSupport;
using privivan.gameLobbyLib;

public class MatchMakingUI : MonoBehaviour
{
    public UIText UIMessage;
    public UIText localButton;
    public UIText dots;
    public GameObject dotsBallance;

    public TeamProfile remoteProfile;
    public Animator showTeamAnimator;
    public TeamQuality teamQuality;
    public UIText teamName;
    public MatchUserReadyState localReadyButton;
    public MatchUserReadyState remoteReadyButton;

    public float badgeChangeDuration = 0.25f;
    public float messageChangeDuration = 4f;
    public float dotsChangeDuration = 0.2f;

    /// <summary>
    /// Badge colours passed to SetColors. Slots 0 and 3 are set to white in Awake, and RandomBadge
    /// fills slots 1 and 2 again on every badge change.
    /// </summary>
    Color[] cols = new Color[4];

    /// <summary>
    /// Filled in Awake with only the badge definitions that have a layer2, and RandomBadge picks
    /// shapes from this list by index.
    /// </summary>
    List<BadgeDefinition> badges = new List<BadgeDefinition>();
    /// <summary>
    /// AnimateDots steps through these in order and wraps, so the text grows from no dots to three
    /// and then starts again.
    /// </summary>
    string[] dotsStrings = { string.Empty, ".", "..", "...", };
    List<string> messageStrings = new List<string>();
    
    public SwipeController swipeController;

    int curBadge = 0;
    /// <summary>
    /// These start at -1, so the first GetDifferentRandom call is offset from before index 0. For
    /// example, with 14 colours the first pick lands in 0..11.
    /// </summary>
    int curDecal = -1;
    int curCol = -1;

    int curNameA = -1;
    int curNameB = -1;
    /// <summary>
    /// Static, so the name keys are counted once and shared by every instance. RandomName counts
    /// again only while numNameA is still 0.
    /// </summary>
    static int numNameA = 0;
    static int numNameB = 0;

    float nextBadgeChange = 0;
    float nextMessageChange = 0;
    float nextDotChange = 0;
    int dotsStringIndex = 0;
    int messageStringIndex = 0;
    /// <summary>
    /// Static so that BeginPreMatch can signal the live screen. It is true while searching and
    /// cleared by BeginPreMatch or OnDestroy, and Update reads it every frame.
    /// </summary>
    static bool waiting;
    /// <summary>
    /// Stays 0 until the opponent is revealed, then counts seconds since the reveal. It is set to
    /// 1000 after the transition so the transition runs only once.
    /// </summary>
    float showMatch;
    float localDisplayRating = 0f;

    bool isOverridingWaitDialog;

    /// <summary>
    /// If a matchmaking screen is searching, this only clears the flag and leaves that screen to
    /// reveal the opponent and transition. Otherwise nothing is listening, so the pre-match loads
    /// directly.
    /// </summary>
    public static void BeginPreMatch()
    {
        if (waiting)
        {
            waiting = false;
        }
        else
        {
            AutoSingleton<GameNavigation>.Instance.LoadPreMatch(0.333f);
        }
    }

    void Awake()
    {
        // Can't initialise these statically as they require Language.Init
        if (messageStrings.Count == 0)
        {
            // Collects MATCHMAKING_PROGRESS_1, _2 and so on, stopping at the first missing key, so
            // the messages must be numbered from 1 with no gaps.
            int i = 1;
            while (true)
            {
                string key = "MATCHMAKING_PROGRESS_" + i;
                if (Language.Has(key))
                {
                    messageStrings.Add(Language.Get(key));
                }
                else
                {
                    break;  //from while loop
                }
                i++;
            }
        }

        // A hidden screen disables itself before taking the dialog override or starting a search,
        // so OnDestroy has no override of its own to release.
        if (!GameNavigation.showMatchmaking)
        {
            gameObject.SetActive(false);
            return;
        }
        if (AutoSingleton<WaitingManager>.Instance.IsWaiting)
        {
            UIMessage.text = AutoSingleton<WaitingManager>.Instance.GetMessage();
        }

        ManualSingleton<WaitingDialog>.Instance.SetOverride(true);
        isOverridingWaitDialog = true;
        // A robot-opponent offer opens the robot dialog, and Update hides that dialog again when a
        // real opponent is revealed.
        AutoSingleton<MatchMaking>.Instance.OnMatchmakingOfferRobot += () => ManualSingleton<MatchMakingRobotDialog>.Instance.Show();
        AutoSingleton<MatchMaking>.Instance.FindOpponent();
        cols[0] = Color.white;
        cols[3] = Color.white;
        
        foreach (BadgeDefinition bd in BadgeDefinitions.AllBadges)
        {
            if (bd.layer2 != null) badges.Add(bd);
        }

        waiting = true;
    }

    void Start()
    {
        Setup();
    }

    void OnDestroy()
    {
        waiting = false;

        // Gives back the override only if this instance took it in Awake, and only while a
        // WaitingDialog still exists.
        if (ManualSingleton<WaitingDialog>.Exists && isOverridingWaitDialog)
        {
            ManualSingleton<WaitingDialog>.Instance.SetOverride(false);
        }
    }

    void Setup()
    {
        // Refreshing is kept off while RandomBadge writes placeholder data into remoteProfile.
        // Update turns it back on and calls Refresh when the real opponent is shown.
        remoteProfile.allowRefresh = false;

        Team localTeam = Team.Get(Team.Types.Local);
        UserTeam team = localTeam.ActiveUserTeam;
        teamName.text = team.teamName;
        localDisplayRating = localTeam.calcDisplayRating();

        localButton.text = Language.Get("FINDINGOPPONENT");
        showMatch = 0;
        waiting = true;
        dots.gameObject.SetActive(true);
        dotsBallance.gameObject.SetActive(true);
        nextMessageChange = Time.time;
        RandomBadge();
        AnimateDots();
        NextMessage();

        swipeController.allowDrag = false;

        if (showTeamAnimator)
        {
            showTeamAnimator.Play("MatchMakingStart");
        }
    }

    /// <summary>
    /// Adds a random offset from 1 to maxExclusive-2 and wraps, so the result never equals current
    /// when current is in range. For example, current 3 with max 14 gives offsets 1..12, which
    /// produce 4..13, 0 or 1.
    /// </summary>
    int GetDifferentRandom(int current, int maxExclusive)
    {
        return (Random.Range(1, maxExclusive - 1) + current) % maxExclusive;
    }

    void Update()
    {
        // Holds the current time, which is compared with the three next-change timestamps.
        float dt = Time.time;
        if (waiting == true)
        {
            if (dt > nextDotChange)
            {
                AnimateDots();
            }
            if (dt > nextMessageChange)
            {
                NextMessage();
            }
            if (dt > nextBadgeChange)
            {
                RandomBadge();
            }
            return;
        }
        // The reveal runs once. It waits for a remote team, for MatchGlobals to be Ready if one
        // exists, and for the match team data; until then it returns and retries on the next
        // frame.
        if (showMatch == 0)
        {
            Team remoteTeam = Team.Get(Team.Types.Remote);
            if (remoteTeam == null)
            {
                return;
            }

            if (ManualSingleton<MatchGlobals>.Instance != null && ManualSingleton<MatchGlobals>.Instance.SetupState != MatchGlobals.SetupStates.Ready)
            {
                return;
            }

            if (!remoteTeam.MatchTeamAvailable)
            {
                return;
            }
            swipeController.allowDrag = true;

            remoteProfile.allowRefresh = true;
            remoteProfile.Refresh();

            ManualSingleton<MatchMakingRobotDialog>.Instance.Hide();

            MatchTeam team = remoteTeam.MatchTeam;
            teamName.text = team.teamName;
            teamQuality.Show(remoteTeam);
            if (showTeamAnimator)
            {
                showTeamAnimator.Play("MatchMakingFound");
            }
            UIMessage.text = Language.Get("FOUNDOPPONENT");
            localButton.text = string.Empty;
            dots.gameObject.SetActive(false);
            dotsBallance.SetActive(false);
        }
        // After the reveal frame, showMatch is above 0, so the reveal block is skipped from then
        // on.
        showMatch += Time.deltaTime;
        // Transitions about 2.6 seconds after the reveal. The 1000 ceiling stops it from firing
        // again on later frames.
        if (showMatch > 2.6f && showMatch < 1000f)
        {
            (ManualSingleton<SceneNavigation>.Instance as PreMatchNavigation).TransitionToPreMatch();
            localReadyButton.Wait();
            remoteReadyButton.Wait();
            showMatch = 1000f;
        }
    }

    void AnimateDots()
    {
        dots.text = dotsStrings[dotsStringIndex];
        dotsStringIndex++;
        if (dotsStringIndex >= dotsStrings.Length)
        {
            dotsStringIndex = 0;
        }
        nextDotChange = Time.time + dotsChangeDuration;
    }

    void NextMessage()
    {
        UIMessage.text = messageStrings[messageStringIndex];
        messageStringIndex++;
        // Stays on the last message rather than wrapping, so the final progress text remains
        // however long the search runs.
        if (messageStringIndex >= messageStrings.Count)
        {
            messageStringIndex = messageStrings.Count - 1;
        }
        nextMessageChange = Time.time + messageChangeDuration;
    }

    void RandomBadge()
    {
        nextBadgeChange = Time.time + badgeChangeDuration;
        
        curBadge = GetDifferentRandom(curBadge, badges.Count);
        BadgeDefinition badge = badges[curBadge];
        remoteProfile.TeamBadge.ApplyShape(badge);

        curDecal = GetDifferentRandom(curDecal, BadgeDefinitions.CountDecals);
        remoteProfile.TeamBadge.ApplyDecal(curDecal);

        // There are 14 colour choices. curCol2 is drawn relative to curCol, so the two badge
        // colours always differ.
        curCol = GetDifferentRandom(curCol, 14);
        int curCol2 = GetDifferentRandom(curCol, 14);

        cols[1] = ((ColourChoice.COLOUR_CHOICE)curCol).ToUnityColor();
        cols[2] = ((ColourChoice.COLOUR_CHOICE)curCol2).ToUnityColor();

        remoteProfile.TeamBadge.SetColors(cols);

        float starRating = localDisplayRating;
        // Shows a fake rating near the player's own. The int range adds -10..9, so a local rating
        // of 50 shows 40..59, clamped to the STAR_RATING_START..STAR_RATING_UPPER_CAP range.
        starRating += Random.Range(-10, 10);
        if (starRating < MatchSettings.STAR_RATING_START)
        {
            starRating = MatchSettings.STAR_RATING_START;
        }
        if (starRating > MatchSettings.STAR_RATING_UPPER_CAP)
        {
            starRating = MatchSettings.STAR_RATING_UPPER_CAP;
        }
        remoteProfile.TeamQuality.Show(GetStarLevel(starRating), starRating);

        remoteProfile.UITeamName.text = RandomName();
    }

    public MatchPlayer.PlayerStarLevel GetStarLevel(float num)
    {
        float num2 = num;
        // Thresholds are checked from highest to lowest and the first one met wins, so a rating
        // that reaches the gold threshold but not platinum returns Gold.
        if (num2 >= MatchSettings.STAR_PLATINUM)
        {
            return MatchPlayer.PlayerStarLevel.Platinum;
        }
        if (num2 >= MatchSettings.STAR_GOLD)
        {
            return MatchPlayer.PlayerStarLevel.Gold;
        }
        if (num2 >= MatchSettings.STAR_SILVER)
        {
            return MatchPlayer.PlayerStarLevel.Silver;
        }
        if (num2 >= MatchSettings.STAR_BRONZE)
        {
            return MatchPlayer.PlayerStarLevel.Bronze;
        }
        return MatchPlayer.PlayerStarLevel.Starter;
    }

    public string RandomName()
    {
        // Key counts are loaded once and cached statically. Indices then run from 0 to count-1,
        // which matches CountNames.
        if (numNameA == 0)
        {
            numNameA = CountNames("MATCHNAMEA_");
            numNameB = CountNames("MATCHNAMEB_");
        }

        curNameA = GetDifferentRandom(curNameA, numNameA);
        curNameB = GetDifferentRandom(curNameB, numNameB);

        // Joins one first-part and one second-part name, each chosen so it differs from the
        // previous pick.
        return Language.Get("MATCHNAMEA_" + curNameA) + " " + Language.Get("MATCHNAMEB_" + curNameB);
    }

    public int CountNames(string prefix)
    {
        // Counts consecutive keys from prefix0 upward and stops at the first key that is missing
        // or maps to an empty string. For example, keys _0 to _4 give a count of 5.
        int count = 0;
        while (true)
        {
            string key = prefix + count;
            if (!Language.Has(key))
            {
                break;
            }
            string s = Language.Get(key);
            if (string.IsNullOrEmpty(s))
            {
                break;
            }
            count++;
        }
        return count;
    }
}
