/*
 * Shows one match statistic as a selectable UI item and offers static helpers that turn a
 * statistic into per-player sort orders, text, sprites, colors and change flags. Refresh styles
 * the item from its owning collection. It then calls GetValue once with the local team's tracked
 * stats and once with the remote team's, and passes both rounded results to statsItem. GetValue
 * starts from grade defaults and replaces them with the team's tracked value when there is one.
 * The static helpers use only their FilterTypes and Player arguments, and GetValueString relies on
 * GetValueFloat for its numeric cases.
 */
using privivan.MatchSupport;
using System;
using UnityEngine.UI;

public class MatchFilter : EnumPrefabCollectionItem
{
    /// <summary>
    /// The item's Value is cast to this enum throughout. No switch below handles every member, so
    /// unhandled members fall through to each method's default result.
    /// </summary>
    public enum FilterTypes
    {
        Rating,
        Goals,
        ShotsOnTarget,
        ShotsOfftarget,
        Assists,
        PassComplete,
        TackleComplete,
        SuitabilityForPosition,
        Status,
        BestPosition,
        CurrentPosition,
        Fouls,
        Offside,
        PenaltyTaking,
        Possession,
        TeamQuality,
        TeamPositioning,
        Shots,
        Player
    }

    /// <summary>
    /// The Image fields are tinted with the grade color, and the UIText fields receive the
    /// formatted value, one pair per team.
    /// </summary>
    public Image Local;
    public Image Remote;
    public UIText UIAverage;
    public UIText UIAverageRemote;
    /// <summary>
    /// Receives the local and remote integers computed in Refresh.
    /// </summary>
    public StatsItem statsItem;
    /// <summary>
    /// Returns round(val * mult) and, as side effects, writes the formatted text to average and the
    /// grade color to image. Either of these may be null, and the return value is computed either
    /// way.
    /// </summary>
    int GetValue(MatchFilterStatTracker filterStats, UIText average, Image image)
    {
        // When no grade collection exists, the defaults are 0.5 and 100 with an average grade, so
        // the text reads "50%" and the result is 50.
        var grade = PlayerGrade.GetGradeCollection((FilterTypes)Value);
        float val = grade == null ? 0.5f : grade.val;
        float mult = grade == null ? 100 : grade.mult;
        MatchFilterValue.FilterGrade filterGrade = grade == null ? MatchFilterValue.FilterGrade.Avearge : grade.GetGrade(val);
        // A null filterStats means that team is not loaded, so the defaults above are kept.
        if (filterStats != null)
        {
            MatchFilterValue filter = null;
            // Types with no case here, such as Offside, keep the grade defaults.
            switch ((FilterTypes)Value)
            {
                case FilterTypes.Assists: filter = filterStats.assists; break;
                case FilterTypes.Goals: filter = filterStats.goals; break;
                case FilterTypes.PassComplete: filter = filterStats.passCompletePercent; break;
                case FilterTypes.Rating: filter = filterStats.rating; break;
                case FilterTypes.ShotsOfftarget: filter = filterStats.shotsOffTarget; break;
                case FilterTypes.ShotsOnTarget: filter = filterStats.shotsOnTarget; break;
                case FilterTypes.Fouls: filter = filterStats.fouls; break;
                // Shots sums the off- and on-target values and takes the on-target grade. filter
                // stays null, so the override below does not replace this sum.
                case FilterTypes.Shots: val = filterStats.shotsOffTarget.filterValue + filterStats.shotsOnTarget.filterValue; filterGrade = filterStats.shotsOnTarget.filterGrade; break;
                case FilterTypes.TackleComplete: filter = filterStats.tackleCompletePercent; break;
                case FilterTypes.Possession: filter = filterStats.possession; break;
                case FilterTypes.TeamQuality: filter = filterStats.teamQuality; break;
                case FilterTypes.TeamPositioning: filter = filterStats.teamPositioning; break;
            }
            if (filter != null)
            {
                val = filter.filterValue;
                filterGrade = filter.filterGrade;
            }
        }
        var color = ManualSingleton<SelectedGlobals>.Instance.GetColorFromGrade(filterGrade);
        if (image != null)
        {
            image.color = color;
        }
        if (average != null)
        {
            // A zero multiplier or a negative value gives empty text, but the integer is still
            // returned.
            if (mult == 0 || val < 0)
            {
                average.text = string.Empty;
            }
            else
            {
                // A multiplier of 100 means val is a fraction, so 0.634 shows as "63%".
                if (mult == 100)
                {
                    average.text = UnityEngine.Mathf.RoundToInt(val * mult) + "%";
                }
                else if ((FilterTypes)Value == FilterTypes.Rating)
                {
                    // Rating keeps one decimal, so val 6.85 with mult 1 shows "6.9".
                    average.text = (val * mult).ToString("F1");
                }
                else
                {
                    average.text = UnityEngine.Mathf.RoundToInt(val * mult).ToString();
                }

            }
        }
        // Rating is rounded to a whole number here, so 6.85 returns 7.
        return UnityEngine.Mathf.RoundToInt(val * mult);
    }
    /// <summary>
    /// Requires a SelectableStyler on the same object and an assigned OwnerCollection.
    /// </summary>
    public override void Refresh()
    {
        var selectableStyler = GetComponent<SelectableStyler>();
        selectableStyler.SetDisplayName(GetValueString((FilterTypes)Value));
        if (selectableStyler.Icon)
        {
            LoadValueSprite((FilterTypes)Value, selectableStyler.Icon);
        }
        // The two-argument Equals compares the values themselves, not references.
        bool isSelected = Equals(OwnerCollection.SelectedValue, Value);
        selectableStyler.Toggle(OwnerCollection.StyleProvider, isSelected);
        // A team that has not loaded passes null stats, so GetValue falls back to its defaults for
        // that side.
        int val1 = GetValue(ManualSingleton<LocalTeamLoader>.Instance.Team == null ? null : ManualSingleton<LocalTeamLoader>.Instance.Team.filterStats, UIAverage, Local);
        int val2 = GetValue(ManualSingleton<RemoteTeamLoader>.Instance.Team == null ? null : ManualSingleton<RemoteTeamLoader>.Instance.Team.filterStats, UIAverageRemote, Remote);
        statsItem.SetValues(val1, val2);
        // The selected item is drawn 10% larger.
        transform.localScale = isSelected ? new UnityEngine.Vector3(1.1f, 1.1f, 1.1f) : UnityEngine.Vector3.one;
    }
    public void OnClick()
    {
        // MatchFilterCollection.Select also passes the choice on to MatchGlobals.
        OwnerCollection.Select(Value);
    }

    public static string GetValueString(FilterTypes type)
    {
        return Language.GetEnum(type);
    }

    public static void LoadValueSprite(FilterTypes type, Image image)
    {
        // The sprite path is "Filters/" plus the localized icon id, and the sprite loads
        // asynchronously into image.
        AsyncSpriteLoader.Load("Filters/" + Language.GetEnumIconID(type), image);
    }

    /// <summary>
    /// Builds a player sort comparison, and reversed is passed straight to FilterComparer.
    /// TeamQuality and TeamPositioning both compare base quality. Types without a case, such as
    /// Possession, SuitabilityForPosition and PenaltyTaking, sort by first name.
    /// </summary>
    public static Comparison<Player> GetComparison(FilterTypes matchFilterType, bool reversed)
    {
        switch (matchFilterType)
        {
            case FilterTypes.Rating: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.playerRating, b.MatchPlayer.playerStats.playerRating); };
            case FilterTypes.Status: return (a, b) => { return FilterComparer.Compare(reversed, (int)a.MatchPlayer.playerStatus, (int)b.MatchPlayer.playerStatus); };
            // Compares the first entry of each player's position list as an integer.
            case FilterTypes.BestPosition: return (a, b) => { return FilterComparer.Compare(reversed, (int)a.BasePlayer.position[0], (int)b.BasePlayer.position[0]); };
            case FilterTypes.CurrentPosition: return (a, b) => { return FilterComparer.Compare(reversed, (int)a.MatchPlayer.currentPosition, (int)b.MatchPlayer.currentPosition); };
            case FilterTypes.Goals: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.goals, b.MatchPlayer.playerStats.goals); };
            case FilterTypes.ShotsOnTarget: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.shotsOnTarget, b.MatchPlayer.playerStats.shotsOnTarget); };
            case FilterTypes.Shots: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.shotsOnTarget + a.MatchPlayer.playerStats.shotsOffTarget, b.MatchPlayer.playerStats.shotsOnTarget + b.MatchPlayer.playerStats.shotsOffTarget); };
            case FilterTypes.ShotsOfftarget: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.shotsOffTarget, b.MatchPlayer.playerStats.shotsOffTarget); };
            case FilterTypes.Assists: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.assists, b.MatchPlayer.playerStats.assists); };
            case FilterTypes.PassComplete: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.calcPassCompleted(), b.MatchPlayer.playerStats.calcPassCompleted()); };
            case FilterTypes.TackleComplete: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.calcTackleCompleted(), b.MatchPlayer.playerStats.calcTackleCompleted()); };
            case FilterTypes.Fouls: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.fouls, b.MatchPlayer.playerStats.fouls); };
            case FilterTypes.Offside: return (a, b) => { return FilterComparer.Compare(reversed, a.MatchPlayer.playerStats.offside, b.MatchPlayer.playerStats.offside); };
            case FilterTypes.TeamQuality:
            case FilterTypes.TeamPositioning: return (a, b) => { return FilterComparer.Compare(reversed, a.BasePlayer.quality, b.BasePlayer.quality); };
        }
        return (a, b) => { return FilterComparer.Compare(reversed, a.BasePlayer.firstName, b.BasePlayer.firstName); };
    }

    /// <summary>
    /// Gives the display text for a player's value, or an empty string when no match player is
    /// available.
    /// </summary>
    public static string GetValueString(FilterTypes filterType, Player player)
    {
        if (!player.MatchPlayerAvailable)
        {
            return string.Empty;
        }
        var val = float.NaN;
        switch (filterType)
        {
            // SuitabilityForPosition always shows "?".
            case FilterTypes.SuitabilityForPosition: return "?";
            case FilterTypes.Status: return player.MatchPlayer.playerStatus.ToString();
            case FilterTypes.BestPosition:
            // TeamPositioning shows the best-position text, not a number.
            case FilterTypes.TeamPositioning: return SquadPlayerPositionCell.GetText(player.BasePlayer.position[0]);
            case FilterTypes.CurrentPosition: return SquadPlayerPositionCell.GetText(player.MatchPlayer.currentPosition);
            case FilterTypes.PassComplete:
            case FilterTypes.TackleComplete:
                // The fraction becomes a percentage, so 0.8 gives "80%".
                var value1 = UnityEngine.Mathf.RoundToInt(GetValueFloat(filterType, player) * 100) + "%";
                return value1.ToString();
            case FilterTypes.Possession:
                // Possession is a team-level value read through the player's team.
                var possesion = GetValueFloat(filterType, player);
                return UnityEngine.Mathf.RoundToInt(possesion * 100)  + "%";
            case FilterTypes.PenaltyTaking: return player.BasePlayer.finishing.ToString();
        }
        // The remaining types are numeric. Player gets NaN and shows the localized not-applicable
        // text. Rating keeps one decimal, and every other type is shown whole.
        val = GetValueFloat(filterType, player);
        if (float.IsNaN(val))
        {
            return Language.Get("NOT_APPLICABLE");
        }
        else
        {
            if (filterType == FilterTypes.Rating)
            {
                return val.ToString("F1");
            }
            else
            {
                return val.ToString("F0");
            }
        }
    }

    /// <summary>
    /// Returns -1 when no match player is available and NaN for types it does not handle.
    /// </summary>
    public static float GetValueFloat(FilterTypes filterType, Player player)
    {
        if (!player.MatchPlayerAvailable)
        {
            return -1f;
        }
        switch (filterType)
        {
            // Floors the rating to one decimal, so 6.87 becomes 6.8 and GetValueString's F1 shows
            // it truncated.
            case FilterTypes.Rating: return UnityEngine.Mathf.Floor(player.MatchPlayer.playerStats.playerRating * 10) / 10;
            case FilterTypes.Goals: return player.MatchPlayer.playerStats.goals;
            case FilterTypes.ShotsOnTarget: return player.MatchPlayer.playerStats.shotsOnTarget;
            case FilterTypes.ShotsOfftarget: return player.MatchPlayer.playerStats.shotsOffTarget;
            case FilterTypes.Shots: return player.MatchPlayer.playerStats.shotsOnTarget + player.MatchPlayer.playerStats.shotsOffTarget;
            case FilterTypes.Assists: return player.MatchPlayer.playerStats.assists;
            case FilterTypes.PassComplete: return player.MatchPlayer.playerStats.calcPassCompleted();
            case FilterTypes.TackleComplete: return player.MatchPlayer.playerStats.calcTackleCompleted();
            case FilterTypes.Fouls: return player.MatchPlayer.playerStats.fouls;
            case FilterTypes.Offside: return player.MatchPlayer.playerStats.offside;
            case FilterTypes.PenaltyTaking: return player.BasePlayer.finishing;
            case FilterTypes.TeamQuality:
            case FilterTypes.TeamPositioning: return player.BasePlayer.quality;
            case FilterTypes.Possession:
                var team = Team.GetByID(player.UserPlayer.teamID);
                // Falls back to 0.5 when the team has no possession stats.
                return team.filterStats != null && team.filterStats.possession != null ? team.filterStats.possession.filterValue : 0.5f;
            default: return float.NaN;
        }
    }
    /// <summary>
    /// True only for the three types whose GetDelta returns a stored change value rather than a 0/1
    /// flag.
    /// </summary>
    public static bool ShouldShowDelta(FilterTypes filterType)
    {
        switch (filterType)
        {
            case FilterTypes.Rating:
            case FilterTypes.PassComplete:
            case FilterTypes.TackleComplete:
                return true;
        }
        return false;
    }
    /// <summary>
    /// Rating, PassComplete and TackleComplete return stored changes. Counting stats return 1 if
    /// the count is above zero, so 3 goals gives 1. Every other type, and an unavailable match
    /// player, gives 0.
    /// </summary>
    public static float GetDelta(FilterTypes filterType, Player player)
    {
        if (!player.MatchPlayerAvailable)
        {
            return 0;
        }
        switch (filterType)
        {
            case FilterTypes.Rating: return player.MatchPlayer.playerStats.playerRatingChange;
            case FilterTypes.Goals: return player.MatchPlayer.playerStats.goals > 0 ? 1 : 0;
            case FilterTypes.ShotsOnTarget: return player.MatchPlayer.playerStats.shotsOnTarget > 0 ? 1 : 0;
            case FilterTypes.ShotsOfftarget: return player.MatchPlayer.playerStats.shotsOffTarget > 0 ? 1 : 0;
            case FilterTypes.Shots: return player.MatchPlayer.playerStats.shotsOnTarget + player.MatchPlayer.playerStats.shotsOffTarget > 0 ? 1 : 0;
            case FilterTypes.Assists: return player.MatchPlayer.playerStats.assists > 0 ? 1 : 0;
            case FilterTypes.PassComplete: return player.MatchPlayer.playerStats.passCompleteChange;
            case FilterTypes.TackleComplete: return player.MatchPlayer.playerStats.tackleCompleteChange;
            case FilterTypes.Fouls: return player.MatchPlayer.playerStats.fouls > 0 ? 1 : 0;
            case FilterTypes.Offside: return player.MatchPlayer.playerStats.offside > 0 ? 1 : 0;
        }

        return 0;
    }

    /// <summary>
    /// Returns whether a sprite was requested for image. Unhandled types disable the image and
    /// return false.
    /// </summary>
    public static bool LoadValueSprite(FilterTypes type, Player player, Image image)
    {
        switch (type)
        {
            case FilterTypes.Status: return SquadPlayerStatusCell.LoadSprite(player, image);
            case FilterTypes.SuitabilityForPosition:
            case FilterTypes.BestPosition:
            case FilterTypes.CurrentPosition:
                // All three position types share one sprite.
                AsyncSpriteLoader.Load("PlayerStatus/SuitabilityForPosition", image);
                return true;
            default: image.enabled = false; break;
        }
        return false;
    }

    public static UnityEngine.Color GetValueColor(FilterTypes type, Player player)
    {
        switch (type)
        {
            case FilterTypes.SuitabilityForPosition:
            case FilterTypes.BestPosition:
            case FilterTypes.CurrentPosition:
            case FilterTypes.TeamPositioning:
                // Colors by how well the base player suits their current match position. Other
                // types stay white.
                return ManualSingleton<SelectedGlobals>.Instance.GetSuitabilityColor(player.BasePlayer.getPlayerSuitabilityForPosition(player.MatchPlayer.currentPosition));
        }
        return UnityEngine.Color.white;
    }
}
