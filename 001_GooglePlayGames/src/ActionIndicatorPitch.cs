/*
 * Draws an animated marker for one match action on a 3-by-7 pitch grid. Each action event places a
 * start and an end indicator, can link them with a bezier curve or a straight UI line, and then
 * plays a chain of icon, line and idle motions. OnActionEvent cancels the previous chain, builds
 * animationSequence and sets each motion's duration from the event's display time. It then links
 * the entries so each one's completion calls PlayNext, and PlayNext attaches PlayLast to the final
 * entry to start the out motions. The lazily built motions read shared fields such as
 * startPosition, endPosition, lineDistance and toPoint when they run, so they always act on the
 * current event's indicators.
 */
using UnityEngine;
using privivan.MatchSupport;

public class ActionIndicatorPitch : PitchLayoutController<MatchActionIndicator>
{
    /// <summary>
    /// Three columns by seven rows. The constructor passes the same 3 and 7 to the base layout, and
    /// GetPositionIndices and AddCorner rely on the width.
    /// </summary>
    public const int GridWidth = 3;

    public const int GridHeight = 7;

    /// <summary>
    /// Preferred seconds for each in or out step. OnActionEvent shrinks this when the event's
    /// display time cannot fit every step at this length.
    /// </summary>
    private const float MaxInOutAnimationTime = 0.3f;

    public UILineRenderer LineRenderer;

    private RectTransform lineRectTransform;

    public CubicBezierRenderer BezierRenderer;

    /// <summary>
    /// Added to each indicator's half-width in CreateLine, so with the default -9 the line starts
    /// and stops 9 units inside each indicator's half-width.
    /// </summary>
    public float PlayerRadiusOffset = -9f;

    /// <summary>
    /// Indicators for the current event. They are reassigned on every event and read by the motion
    /// callbacks when those run, not when the motions were built.
    /// </summary>
    private MatchActionIndicator startPosition;

    private MatchActionIndicator endPosition;

    /// <summary>
    /// Line endpoints after CreateLine pulls them in by each indicator's radius; LineOutAnimation
    /// moves the line's origin to toPoint.
    /// </summary>
    private Vector2 fromPoint;

    private Vector2 toPoint;

    /// <summary>
    /// Visible line length from CreateLine. LineIn grows the height up to it and LineOut shrinks
    /// the height back to zero.
    /// </summary>
    private float lineDistance;

    /// <summary>
    /// Captured from TextureLength when LineOut begins.
    /// </summary>
    private float lineTextureDistance;

    /// <summary>
    /// Texture offset read once in Start. LineIn restores it and LineOut shifts away from it, so
    /// each line begins from the same pattern.
    /// </summary>
    private float lineTextureOffset;

    /// <summary>
    /// -1 means unset. A positive value, set from a penalty shootout action, replaces the computed
    /// idle or bezier duration in OnActionEvent.
    /// </summary>
    private float idleAnimationOverride = -1f;

    private float bezierAnimationOverride = -1f;

    private Motion lineInAnimation;

    private Motion idleAnimation;

    private Motion penaltiesIdleAnimation;

    private Motion lineOutAnimation;

    private Motion bezierInAnimation;

    private Motion bezierOutAnimation;

    /// <summary>
    /// Motions of the current event in play order, walked by PlayNext with nextAnimationIndex. The
    /// same IdleAnimation instance can appear in it more than once.
    /// </summary>
    private System.Collections.Generic.List<Motion> animationSequence = new System.Collections.Generic.List<Motion>();

    private int nextAnimationIndex;

    /// <summary>
    /// Built for each event in OnActionEvent and attached to the last motion by PlayNext; it starts
    /// the out motions.
    /// </summary>
    private System.Action PlayLast;

    /// <summary>
    /// Reused buffer for rect corners, filled by GetLocalCorners or GetWorldCorners. Index 0 is
    /// bottom-left and index 2 is top-right, so corners[2].x - corners[0].x is the rect width.
    /// </summary>
    private Vector3[] corners = new Vector3[4];

    public ActionIndicatorPitch()
        : base(3, 7)
    {

    }

    /// <summary>
    /// Built once, on first access. On completion it runs the end indicator's first icon-in motion.
    /// </summary>
    public Motion LineInAnimation
    {
        get
        {
            if (lineInAnimation == null)
            {
                lineInAnimation = new Motion();
                lineInAnimation.Name = "ActionIndicatorPitch LineInAnimation";
                lineInAnimation.First(() =>
                    {
                        // With the pivot's y at 0 the start end stays fixed while the height grows
                        // toward the end. For example, at time 0.5 a 58-unit line is 29 units
                        // tall.
                        lineRectTransform.pivot = new Vector2(lineRectTransform.pivot.x, 0);

                        LineRenderer.TextureOffset = lineTextureOffset;
                    })
                .Sample<object>((time) =>
                    {
                        Vector2 size = lineRectTransform.sizeDelta;

                        size.Set(size.x, lineDistance * time);

                        lineRectTransform.sizeDelta = size;

                        return size;
                    })
                .Then(() =>
                    {
                        endPosition.Icon1InAnimation.Run(this);
                    });
            }

            return lineInAnimation;
        }
    }

    /// <summary>
    /// Has no steps of its own and only fills time. OnActionEvent sets its length to
    /// idleAnimationTime after the per-sequence loop.
    /// </summary>
    public Motion IdleAnimation
    {
        get
        {
            if (idleAnimation == null)
            {
                idleAnimation = new Motion();
                idleAnimation.Name = "ActionIndicatorPitch IdleAnimation";
            }

            return idleAnimation;
        }
    }

    /// <summary>
    /// Another empty timing motion. It is appended last for penalty actions and given its own
    /// normalized time after the loop.
    /// </summary>
    public Motion PenaltiesIdleAnimation
    {
        get
        {
            if (penaltiesIdleAnimation == null)
            {
                penaltiesIdleAnimation = new Motion();
                penaltiesIdleAnimation.Name = "ActionIndicatorPitch PenaltiesIdleAnimation";
            }

            return penaltiesIdleAnimation;
        }
    }

    /// <summary>
    /// Retracts the line toward the end indicator. The origin moves to toPoint and the pivot's y
    /// becomes 1, so as the height falls from lineDistance to 0 the end stays fixed and the start
    /// side shrinks back. The texture offset moves from its saved value by up to TextureLength, and
    /// completion runs the end indicator's out motion.
    /// </summary>
    public Motion LineOutAnimation
    {
        get
        {
            if (lineOutAnimation == null)
            {
                lineOutAnimation = new Motion();
                lineOutAnimation.Name = "ActionIndicatorPitch LineOutAnimation";

                // PlayLast replaces this 1/0.3 value right after Run with the event's in/out
                // value.
                lineOutAnimation.InNormalizedTime(1f / MaxInOutAnimationTime).First(() =>
                {
                    lineRectTransform.localPosition = new Vector3(toPoint.x, toPoint.y, lineRectTransform.localPosition.z);

                    lineRectTransform.pivot = new Vector2(lineRectTransform.pivot.x, 1f);

                    lineTextureDistance = LineRenderer.TextureLength;
                })
                .Sample<object>((time) =>
                    {
                        lineRectTransform.sizeDelta = new Vector2(lineRectTransform.sizeDelta.x, lineDistance * (1f - time));

                        LineRenderer.TextureOffset = lineTextureOffset + (lineTextureDistance * time);

                        return null;
                    })
                .Then(() =>
                    {
                        endPosition.OutAnimation.Run(this);
                    });
            }

            return lineOutAnimation;
        }
    }

    /// <summary>
    /// Resets renderers 1 and 2 to a texture offset x of 1 before activating the curve, then sweeps
    /// the offset from 1 to 0; at time 0.25 the offset is 0.75. OnActionEvent replaces the 2/3 set
    /// here with 1 / bezierAnimationTime on every event.
    /// </summary>
    public Motion BezierInAnimation
    {
        get
        {
            if (bezierInAnimation == null)
            {
                bezierInAnimation = new Motion();
                bezierInAnimation.Name = "ActionIndicatorPitch BezierInAnimation";

                bezierInAnimation
                    .First(() =>
                    {
                        BezierRenderer.LineRenderers[1].material.mainTextureOffset = new Vector2(1, 0);
                        BezierRenderer.LineRenderers[2].material.mainTextureOffset = new Vector2(1, 0);

                        BezierRenderer.gameObject.SetActive(true);
                    })
                .InNormalizedTime(2f / 3f)
                .Sample<object>((time) =>
                    {
                        float dt = time;

                        BezierRenderer.LineRenderers[1].material.mainTextureOffset = new Vector2(1f - dt, 0);
                        BezierRenderer.LineRenderers[2].material.mainTextureOffset = new Vector2(1f - dt, 0);

                        return null;
                    });
            }

            return bezierInAnimation;
        }
    }

    /// <summary>
    /// Hides the curve at once, waits out its duration, then runs the end indicator's out motion.
    /// </summary>
    public Motion BezierOutAnimation
    {
        get
        {
            if (bezierOutAnimation == null)
            {
                bezierOutAnimation = new Motion();
                bezierOutAnimation.Name = "ActionIndicatorPitch BezierOutAnimation";

                bezierOutAnimation
                    .InNormalizedTime(1f / MaxInOutAnimationTime)
                    .First(() =>
                    {
                        BezierRenderer.gameObject.SetActive(false);
                    })
                    .Sample<object>((time) =>
                        {
                            return null;
                        })
                    .Then(() =>
                        {
                            endPosition.OutAnimation.Run(this);
                        });
            }

            return bezierOutAnimation;
        }
    }

    /// <summary>
    /// Caches the line's RectTransform and its starting texture offset, collapses the line to zero
    /// height and hides the curve, so nothing shows before the first event. It then subscribes to
    /// the match events.
    /// </summary>
    private void Start()
    {
        lineRectTransform = LineRenderer.GetComponent<RectTransform>();

        lineTextureOffset = LineRenderer.TextureOffset;

        Vector2 size = LineRenderer.rectTransform.sizeDelta;

        size.y = 0;

        LineRenderer.rectTransform.sizeDelta = size;

        BezierRenderer.gameObject.SetActive(false);

        ManualSingleton<MatchEvents>.Instance.OnActionEvent += OnActionEvent;
        ManualSingleton<MatchEvents>.Instance.OnPenaltyShootOutActionStarted += OnPenaltyShootOutActionStarted;
    }

    /// <summary>
    /// Sets both duration overrides from the shootout commentary, then handles the event like any
    /// other. The first commentary entry gives the idle time and SumPenaltyTime gives the bezier
    /// time, so commentaryText must hold at least one entry.
    /// </summary>
    private void OnPenaltyShootOutActionStarted(ActionEventShootout aes, PenaltyShootoutAction psa, ActionEvent ae)
    {
        idleAnimationOverride = psa.commentaryText[0].displayTime;

        bezierAnimationOverride = psa.commentaryText.SumPenaltyTime();

        OnActionEvent(ae);
    }

    /// <summary>
    /// Geometry from CreateBezier and CreateLine needs both indicators placed first, and every
    /// duration is set before PlayNext starts the first motion.
    /// </summary>
    private void OnActionEvent(ActionEvent ae)
    {
        // Runs before the null and negative-team checks, so it happens even for events that are
        // then ignored.
        DiscardUsedPoolItems();

        if (ae == null)
        {
            return;
        }

        if (ae.teamInPossession < 0)
        {
            return;
        }

        // The previous event's motions are cancelled here, while the list still holds them;
        // animationSequence is cleared further down.
        foreach (var animation in animationSequence)
        {
            animation.Cancel();
        }

        MatchPlayer.PlayerAction attemptedAction = ae.attemptedAction;

        MatchPlayer.ChallengeResult actionResult = ae.actionResult;

        MatchPlayer.ChallengeResult receiveResult = ae.receiveResult;

        // An action result shows for any value except none, failBlocked and success. A receive
        // result also shows for none.
        bool showActionResult = ShouldShow(actionResult, false);

        bool showReceiveResult = ShouldShow(receiveResult, true);

        // Every action that ShouldShowBezier accepts also makes IsGKEvent true, so showBezier
        // implies isGKEvent.
        bool isGKEvent = IsGKEvent(attemptedAction, actionResult);

        bool showBezier = ShouldShowBezier(attemptedAction);

        // Defaults for when there is no team data are white glow and Right. The else branch below
        // turns only the start and end directions to Left.
        PlayDirections startPositionPlayDirection = PlayDirections.Right;

        Color startPositionGlowColor = Color.white;

        PlayDirections endPositionPlayDirection = PlayDirections.Right;

        Color endPositionGlowColor = Color.white;

        PlayDirections receivePositionPlayDirection = PlayDirections.Right;

        Color receivePositionGlowColor = Color.white;

        PlayDirections bezierPlayDirection = PlayDirections.Right;

        // A team maps to Right only if it is the local team. The curve first follows the side in
        // possession.
        if (ManualSingleton<MatchGlobals>.Instance != null)
        {
            Team teamInPossession = ManualSingleton<MatchGlobals>.Instance.GetTeam(ae.teamInPossession);
            startPositionPlayDirection = GetPlayDirection(teamInPossession);
            startPositionGlowColor = teamInPossession.GetPrimaryColor();
            bezierPlayDirection = startPositionPlayDirection;

            // GetTeam can return null for results that belong to neither side; that indicator then
            // keeps white and Right.
            Team actionResultTeam = GetTeam(ae, actionResult);
            if (actionResultTeam != null)
            {
                endPositionPlayDirection = GetPlayDirection(actionResultTeam);
                endPositionGlowColor = actionResultTeam.GetPrimaryColor();
            }

            Team receiveResultTeam = GetTeam(ae, receiveResult);
            if (receiveResultTeam != null)
            {
                receivePositionPlayDirection = GetPlayDirection(receiveResultTeam);
                receivePositionGlowColor = receiveResultTeam.GetPrimaryColor();
            }
        }
        else
        {
            endPositionPlayDirection = PlayDirections.Left;
            startPositionPlayDirection = PlayDirections.Left;
        }

        Tactics.PlayerPosition ballPosition = ae.ballPosition;

        Tactics.PlayerPosition receivingPosition = ae.receivingPosition;

        // GK events always end at position 0, which GetPositionIndices places at row 0, column 1.
        // When team data exists, the curve takes the opposition's side.
        if (isGKEvent)
        {
            receivingPosition = 0;

            if (ManualSingleton<MatchGlobals>.Instance != null)
            {
                Team teamInOppossion = ManualSingleton<MatchGlobals>.Instance.GetTeam(ae.teamInOppossion);
                bezierPlayDirection = GetPlayDirection(teamInOppossion);
            }
        }

        // For a corner, the start uses the opposite of the possession side and a random cell: row
        // 0, column 0 when the random value exceeds 0.5, otherwise column 2.
        if (attemptedAction == MatchPlayer.PlayerAction.Corner)
        {
            PlayDirection = startPositionPlayDirection == PlayDirections.Left
                ? PlayDirections.Right
                : PlayDirections.Left;

            startPosition = AddCorner(UnityEngine.Random.value > 0.5f);
        }
        else
        {
            PlayDirection = startPositionPlayDirection;

            startPosition = AddPosition(ballPosition);
        }

        // PlayDirection is set before each Add call. The end indicator uses bezierPlayDirection,
        // which for a GK event with team data is the opposition's side.
        PlayDirection = bezierPlayDirection;

        endPosition = AddPosition(receivingPosition);

        // An indicator's icons are mirrored when its side is Left.
        bool startPositionMirrored = startPositionPlayDirection == PlayDirections.Left;

        bool endPositionMirrored = endPositionPlayDirection == PlayDirections.Left;

        bool receivePositionMirrored = receivePositionPlayDirection == PlayDirections.Left;

        // For an arced curve the start icon shows LongPass, and for a straight one ThroughBall, in
        // place of the attempted action. ae.attemptedAction keeps the original value, and the
        // penalty checks below read that.
        if (showBezier)
        {
            var arc = UnityEngine.Random.value > 0.5f;

            attemptedAction = arc
                ? MatchPlayer.PlayerAction.LongPass
                : MatchPlayer.PlayerAction.ThroughBall;

            CreateBezier(startPosition, endPosition, arc);
        }

        if (showReceiveResult)
        {
            CreateLine(startPosition, endPosition);
        }

        startPosition.Clear();

        endPosition.Clear();

        animationSequence.Clear();

        // animationCount starts at 2 and counts steps charged at MaxInOutAnimationTime. Idle and
        // bezier steps are counted separately because their lengths come from the time that
        // remains.
        int animationCount = 2;

        int idleAnimationCount = 0;

        int bezierAnimationCount = 0;

        startPosition.Icon1.Set(attemptedAction, startPositionGlowColor, startPositionMirrored);

        animationSequence.Add(startPosition.Icon1InAnimation);

        // Icon2's x is reset on every event before the GK offset below, so an earlier shift cannot
        // add up if the same indicator object comes back.
        Vector3 endIcon2LocalPosition = endPosition.Icon2.transform.localPosition;

        endIcon2LocalPosition.x = 0;

        endPosition.Icon2.transform.localPosition = endIcon2LocalPosition;

        // GK events show an empty-goal icon at the end and nudge the end indicator 3 units along
        // its right vector: +1 for a Left curve, -1 otherwise. Except for DEF_GOAL, they also move
        // Icon2 15 units the opposite way.
        if (isGKEvent)
        {
            endPosition.Icon1.Set("Events/emptygoal", endPositionGlowColor, endPositionMirrored);

            float dir = bezierPlayDirection == PlayDirections.Left
                ? 1f
                : -1f;

            endPosition.transform.position += dir * endPosition.transform.right * 3f;

            if (actionResult != MatchPlayer.ChallengeResult.DEF_GOAL)
            {
                endIcon2LocalPosition -= dir * endPosition.transform.right * 15f;

                endPosition.Icon2.transform.localPosition = endIcon2LocalPosition;
            }

            animationSequence.Add(endPosition.Icon1InAnimation);

            animationCount++;
        }

        // The slot after the opening icons holds either the curve-in motion or an idle motion,
        // never both.
        if (showBezier)
        {
            BezierRenderer.LineRenderers[0].SetColors(startPositionGlowColor, startPositionGlowColor);

            BezierRenderer.LineRenderers[1].SetColors(startPositionGlowColor, startPositionGlowColor);

            animationSequence.Add(BezierInAnimation);

            bezierAnimationCount++;
        }
        else
        {
            animationSequence.Add(IdleAnimation);

            idleAnimationCount++;
        }

        // The action-result icon goes on the end indicator for GK events and on the start
        // indicator otherwise, followed by an idle pause.
        if (showActionResult)
        {
            if (isGKEvent)
            {
                endPosition.Icon2.Set(actionResult, endPositionGlowColor, endPositionMirrored);

                animationSequence.Add(endPosition.Icon2InAnimation);
            }
            else
            {
                startPosition.Icon2.Set(actionResult, endPositionGlowColor, endPositionMirrored);

                animationSequence.Add(startPosition.Icon2InAnimation);
            }

            animationSequence.Add(IdleAnimation);

            animationCount++;

            idleAnimationCount++;
        }

        // Adds three entries (the line growing, the receive icon on the end indicator and an idle
        // pause), raising animationCount by 3 and idleAnimationCount by 1.
        if (showReceiveResult)
        {
            LineRenderer.Graphic.color = startPositionGlowColor;

            animationSequence.Add(LineInAnimation);

            endPosition.Icon1.Set(receiveResult, receivePositionGlowColor, receivePositionMirrored);

            animationSequence.Add(endPosition.Icon1InAnimation);

            animationSequence.Add(IdleAnimation);

            animationCount += 3;

            idleAnimationCount++;
        }

        // Reads ae.attemptedAction rather than the local copy, because the curve branch may have
        // replaced the local copy.
        if (ae.attemptedAction == MatchPlayer.PlayerAction.Penalty)
        {
            animationSequence.Add(PenaltiesIdleAnimation);
        }

        // commentaryTimeScale is 1 without config data and otherwise the inverse of
        // CommentaryTimeScale. Dividing by it therefore multiplies by the setting: a 4-second
        // action at CommentaryTimeScale 2 gets 8 seconds.
        float commentaryTimeScale = !ManualSingleton<ConfigSettings>.Instance.DataAvailable
            ? 1
            : 1 / ManualSingleton<ConfigSettings>.Instance.Data.CommentaryTimeScale;

        float totalDisplayTime = ae.totalActionDisplayTime / commentaryTimeScale;

        // Example without overrides: a non-GK action with a shown action result has animationCount
        // 3 and idleAnimationCount 2. With 6 s to display, 0.9 s goes to in/out steps and each
        // idle gets (6 - 0.9) / 2 = 2.55 s.
        float totalTime = MaxInOutAnimationTime * animationCount;

        float inOutAnimationTime = MaxInOutAnimationTime;

        float weightedTime = totalDisplayTime - totalTime;

        float bezierAnimationTime = 0;

        // An override uses the bezier time as given and does not reduce weightedTime. Only the
        // computed COMMENTARY_LONG time is subtracted from the idle budget.
        if (bezierAnimationOverride > 0)
        {
            bezierAnimationTime = bezierAnimationOverride / commentaryTimeScale;
        }
        else if(bezierAnimationCount > 0)
        {
            bezierAnimationTime = MatchSettings.COMMENTARY_LONG / commentaryTimeScale;

            weightedTime -= bezierAnimationTime * bezierAnimationCount;
        }

        float idleAnimationTime = 0;

        if (idleAnimationOverride > 0)
        {
            idleAnimationTime = idleAnimationOverride / commentaryTimeScale;
        }
        else if (idleAnimationCount > 0)
        {
            // If the fixed steps leave no time, the display time is split evenly over every
            // counted step, and the idle and curve times take that share too. For example, 0.6 s
            // over 3 in/out steps and 2 idle steps gives 0.12 s each.
            if (weightedTime > 0)
            {
                idleAnimationTime = weightedTime / idleAnimationCount;
            }
            else
            {
                int totalAnimationCount = animationCount + idleAnimationCount + bezierAnimationCount;

                inOutAnimationTime = totalDisplayTime / totalAnimationCount;

                idleAnimationTime = inOutAnimationTime;

                bezierAnimationTime = inOutAnimationTime;
            }
        }

        // Every motion in the list first gets the in/out value. The curve-in, idle and penalty
        // motions are set again afterwards, so those assignments must come after this loop.
        float normalizedInOutAnimationTime = 1f / inOutAnimationTime;

        for (int i = 0; i < animationSequence.Count; i++)
        {
            animationSequence[i].InNormalizedTime(normalizedInOutAnimationTime);
        }

        float normalizedBezierAnimationTime = 1f / bezierAnimationTime;

        BezierInAnimation.InNormalizedTime(normalizedBezierAnimationTime);

        float normalizedIdleAnimationTime = 1f / idleAnimationTime;

        IdleAnimation.InNormalizedTime(normalizedIdleAnimationTime);

        // Each motion except the last calls PlayNext on completion. PlayNext attaches PlayLast to
        // the last motion when it reaches it.
        for (int i = 0, count = animationSequence.Count - 1; i < count; i++)
        {
            animationSequence[i].Then(PlayNext);
        }

        // Outside DEF_GOAL, the curve-in motion gets a While condition that holds only while its
        // time is below 0.8.
        if (showBezier && actionResult != MatchPlayer.ChallengeResult.DEF_GOAL)
        {
            BezierInAnimation.While((time, sample) =>
                {
                    return time < 0.8f;
                });
        }

        if (ae.attemptedAction == MatchPlayer.PlayerAction.Penalty)
        {
            PenaltiesIdleAnimation.InNormalizedTime(1 / 2.9f);
        }

        // Starts the out motions once the sequence ends. The start indicator always goes out, the
        // end indicator for GK events, and the curve and line when shown; the curve and line out
        // motions also finish by running the end indicator's out motion.
        PlayLast = () =>
        {
            startPosition.OutAnimation.Run(this).InNormalizedTime(normalizedInOutAnimationTime);

            if (isGKEvent)
            {
                endPosition.OutAnimation.Run(this).InNormalizedTime(normalizedInOutAnimationTime);
            }

            if (showBezier)
            {
                BezierOutAnimation.Run(this).InNormalizedTime(normalizedInOutAnimationTime);
            }

            if (showReceiveResult)
            {
                LineOutAnimation.Run(this).InNormalizedTime(normalizedInOutAnimationTime);
            }
        };

        // Resetting the index before PlayNext starts the walk at the first entry of the new list.
        nextAnimationIndex = 0;

        PlayNext();
    }

    /// <summary>
    /// Maps a result to its side through getTeamForChallengeResult. Returns null when the result
    /// belongs to neither side or that side's id is negative; otherwise it asks MatchGlobals, which
    /// callers have already null-checked.
    /// </summary>
    private Team GetTeam(ActionEvent ae, MatchPlayer.ChallengeResult challengeResult)
    {
        int teamId = -1;

        switch (MatchPlayer.getTeamForChallengeResult(challengeResult))
        {
            case MatchPlayer.IconTeam.TeamInPossession:

                teamId = ae.teamInPossession;

                break;

            case MatchPlayer.IconTeam.TeamInOpposition:

                teamId = ae.teamInOppossion;

                break;
            default:

                return null;
        }

        if (teamId < 0)
        {
            return null;
        }

        return ManualSingleton<MatchGlobals>.Instance.GetTeam(teamId);
    }

    /// <summary>
    /// The local team plays Right and every other team Left; callers mirror icons on the Left side.
    /// </summary>
    private PlayDirections GetPlayDirection(Team team)
    {
        return team == ManualSingleton<LocalTeamLoader>.Instance.Team
            ? PlayDirections.Right
            : PlayDirections.Left;
    }

    /// <summary>
    /// Runs the motion at nextAnimationIndex and advances the index, and does nothing once past the
    /// end. PlayLast is attached just before the final motion runs.
    /// </summary>
    private void PlayNext()
    {
        if (nextAnimationIndex >= animationSequence.Count)
        {
            return;
        }

        Motion next = animationSequence[nextAnimationIndex];

        if (nextAnimationIndex == animationSequence.Count - 1)
        {
            next.Then(PlayLast);
        }

        next.Run(this);

        nextAnimationIndex++;
    }

    /// <summary>
    /// showSuccess only decides the in-progress value none: receive results pass true and show
    /// while in progress, while action results pass false and do not.
    /// </summary>
    private bool ShouldShow(MatchPlayer.ChallengeResult result, bool showSuccess)
    {
        switch (result)
        {
            // IN PROGRESS
            case MatchPlayer.ChallengeResult.none:
                return showSuccess;

            // No events
            case MatchPlayer.ChallengeResult.failBlocked:
            case MatchPlayer.ChallengeResult.success:
                return false;

            // Type events
            default:
                return true;
        }
    }

    /// <summary>
    /// True for Shot, Penalty, GK_GOALKICK and ThroughBall actions, and for any action whose result
    /// is save, goal, CLEARANCE or DEF_GOAL.
    /// </summary>
    private bool IsGKEvent(MatchPlayer.PlayerAction attemptedAction, MatchPlayer.ChallengeResult result)
    {
        switch (attemptedAction)
        {
            // Actions
            case MatchPlayer.PlayerAction.Shot:
            case MatchPlayer.PlayerAction.Penalty:
            case MatchPlayer.PlayerAction.GK_GOALKICK:
            case MatchPlayer.PlayerAction.ThroughBall:
                return true;
        }

        switch (result)
        {
            // Challenge
            case MatchPlayer.ChallengeResult.save:
            case MatchPlayer.ChallengeResult.goal:
            case MatchPlayer.ChallengeResult.CLEARANCE:
            case MatchPlayer.ChallengeResult.DEF_GOAL:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Accepts the same four actions as the first switch in IsGKEvent.
    /// </summary>
    private bool ShouldShowBezier(MatchPlayer.PlayerAction attemptedAction)
    {
        switch (attemptedAction)
        {
            case MatchPlayer.PlayerAction.Shot:
            case MatchPlayer.PlayerAction.Penalty:
            case MatchPlayer.PlayerAction.GK_GOALKICK:
            case MatchPlayer.PlayerAction.ThroughBall:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Fits the line between the two indicators' rims. Each radius is half the rect's local width
    /// times its x scale plus PlayerRadiusOffset, and both endpoints move inward by it. Example:
    /// centres (0,0) and (100,0) with 60-wide, unscaled rects give radii of 21, direction (1,0),
    /// endpoints (21,0) and (79,0), and a length of 58.
    /// </summary>
    private void CreateLine(PlayerPosition from, PlayerPosition to)
    {
        RectTransform lineRect = LineRenderer.GetComponent<RectTransform>();

        RectTransform fromRect = from.GetComponent<RectTransform>();

        RectTransform toRect = to.GetComponent<RectTransform>();

        fromRect.GetLocalCorners(corners);

        float fromRadius = (corners[2].x - corners[0].x) * 0.5f * fromRect.localScale.x + PlayerRadiusOffset;

        toRect.GetLocalCorners(corners);

        float toRadius = (corners[2].x - corners[0].x) * 0.5f * toRect.localScale.x + PlayerRadiusOffset;

        fromPoint = fromRect.localPosition;

        toPoint = toRect.localPosition;

        Vector2 fromTo = toPoint - fromPoint;

        float dist = fromTo.magnitude;

        // The clamp keeps the division away from zero when both indicators share a position.
        if (dist < 1e-7f)
        {
            dist = 1e-7f;
        }

        fromTo /= dist;

        dist -= (fromRadius + toRadius);

        fromPoint += fromTo * fromRadius;

        toPoint -= fromTo * toRadius;

        lineRect.localPosition = new Vector3(fromPoint.x, fromPoint.y, lineRect.localPosition.z);

        lineDistance = dist;

        // The height starts at 0 so the line stays hidden until LineInAnimation grows it.
        lineRect.sizeDelta = new Vector2(lineRect.sizeDelta.x, 0);

        // LookRotation with forward along Z turns the rect so its local up points from start to
        // end, which the pivot settings in the line motions depend on.
        lineRect.localRotation = Quaternion.LookRotation(Vector3.forward, fromTo);

        // OnActionEvent later replaces this whole colour with the start glow colour.
        LineRenderer.Graphic.color = new Color(LineRenderer.Graphic.color.r, LineRenderer.Graphic.color.g, LineRenderer.Graphic.color.b, 1);
    }

    /// <summary>
    /// Lays out the curve in world space from the start indicator's centre to a point past the end
    /// indicator's centre by its radius, reading the startPosition and endPosition fields. Both
    /// ends shift one unit along the start indicator's -forward. With arc, the tangents add or
    /// subtract that reverse vector from the direction and scale by 4; otherwise both tangents are
    /// the unit direction.
    /// </summary>
    private void CreateBezier(MatchActionIndicator from, MatchActionIndicator to, bool arc)
    {
        RectTransform toRect = to.GetComponent<RectTransform>();

        toRect.GetWorldCorners(corners);

        float toRadius = (corners[2].x - corners[0].x) * 0.5f * toRect.localScale.x;

        Vector3 fromPoint = startPosition.transform.position;

        Vector3 toPoint = endPosition.transform.position;

        Vector3 fromToNormalized = (toPoint - fromPoint).normalized;

        var reverse = -startPosition.transform.forward;

        BezierRenderer.WorldSpace = true;

        BezierRenderer.Bezier.Start = fromPoint + reverse;

        BezierRenderer.Bezier.End = toPoint + fromToNormalized * toRadius + reverse;

        if (arc)
        {
            BezierRenderer.Bezier.StartTangent = (fromToNormalized + reverse) * 4f;

            BezierRenderer.Bezier.EndTangent = (fromToNormalized - reverse) * 4f;
        }
        else
        {
            BezierRenderer.Bezier.StartTangent = fromToNormalized;

            BezierRenderer.Bezier.EndTangent = fromToNormalized;
        }

        BezierRenderer.Refresh();
    }

    /// <summary>
    /// Converts a tactics position to grid indices and adds an indicator at that cell within this
    /// object's rect.
    /// </summary>
    private MatchActionIndicator AddPosition(Tactics.PlayerPosition position)
    {
        int rowIndex, columnIndex;

        GetPositionIndices(position, out rowIndex, out columnIndex);

        return AddPlayerPosition(GetComponent<RectTransform>().rect, rowIndex, columnIndex, position, 0);
    }

    private MatchActionIndicator AddCorner(bool cornerToggle)
    {
        return AddPlayerPosition(GetComponent<RectTransform>().rect,
            0,
            !cornerToggle ? GridWidth - 1 : 0,
            0, 0);
    }

    /// <summary>
    /// Position 0 takes row 0, column 1. Positions from 1 upward fill the rows from row 1 in
    /// threes: 5 becomes 4, giving row 4 / 3 + 1 = 2 and column 4 % 3 = 1. With seven rows,
    /// positions 1 to 18 fit in rows 1 to 6.
    /// </summary>
    private void GetPositionIndices(Tactics.PlayerPosition position, out int rowIndex, out int columnIndex)
    {
        if (position == 0)
        {
            rowIndex = 0;
            columnIndex = 1;
        }
        else
        {
            position -= 1;

            rowIndex = ((int)position / GridWidth) + 1;
            columnIndex = (int)position % GridWidth;
        }
    }

    /// <summary>
    /// Empty override; indicators are placed only by OnActionEvent.
    /// </summary>
    protected override void Rebuild()
    {

    }
}
