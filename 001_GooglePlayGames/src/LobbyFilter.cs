/*
 * Describes one player filter or sort key and turns it into display text, numbers, icons, colours
 * and comparisons. As a collection item, Refresh shows the filter's localized name and icon and
 * styles it as selected when it matches the owning collection's selection; OnClick sends its value
 * back to that collection. The static helpers take a FilterTypes and a Player and are used to sort
 * player lists and fill cells. Each helper handles its own subset of types and sends the rest to a
 * default branch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LobbyFilter : EnumPrefabCollectionItem
{
    /// <summary>
    /// None is listed in no helper's switch, so it always takes the default branch.
    /// </summary>
    public enum FilterTypes
    {
        SuitabilityForPosition,
        Status,
        BestPosition,
        CurrentPosition,
        Goals,
        Assists,
        Quality,
        Nationality,
        Age,
        Value,
        AverageRating,
        Attack,
        Defence,
        Skill,
        Physical,
        PenaltyTaking,
        None
    }

    public override void Refresh()
    {
        var styler = GetComponent<SelectableStyler>();
        styler.SetDisplayName(GetValueString((FilterTypes)this.Value));
        LoadValueSprite((FilterTypes)this.Value, styler.Icon);
        // object.Equals compares with Equals rather than by reference, so equal enum values match
        // even when boxed separately.
        styler.Toggle(OwnerCollection.StyleProvider, object.Equals(OwnerCollection.SelectedValue, this.Value));
    }

    /// <summary>
    /// Selection goes through the owning collection; for a LobbyFilterCollection this also stores
    /// the choice in SelectedGlobals.
    /// </summary>
    public void OnClick()
    {
        this.OwnerCollection.Select(this.Value);
    }

    public static string GetValueString(FilterTypes type)
    {
        // Returns only the localized filter name; the overload that takes a Player returns that
        // player's value for the filter.
        return Language.GetEnum(type);
    }

    public static void LoadValueSprite(FilterTypes type, Image image)
    {
        // Icons are looked up under "Filters/" by the enum's icon ID and arrive asynchronously in
        // the given image.
        AsyncSpriteLoader.Load("Filters/" + Language.GetEnumIconID(type), image);
    }

    /// <summary>
    /// Builds a Comparison for sorting players by the chosen filter. The lambda captures reversed
    /// and passes it to FilterComparer.Compare, so a change of direction needs a new call.
    /// SuitabilityForPosition, PenaltyTaking and None fall to the default, which sorts by first
    /// name.
    /// </summary>
    public static System.Comparison<Player> GetComparison(LobbyFilter.FilterTypes matchFilterType, bool reversed)
    {
        switch (matchFilterType)
        {
            case FilterTypes.Status:
                // Status and CurrentPosition compare by their integer enum values, not by their
                // display text.
                return (a, b) => { return FilterComparer.Compare<int>(reversed, (int)a.UserPlayer.status, (int)b.UserPlayer.status); };
            case FilterTypes.BestPosition:
                // BestPosition uses the first entry of the player's position list, the same entry
                // GetValueString shows.
                return (a, b) => { return FilterComparer.Compare<int>(reversed, (int)a.BasePlayer.position[0], (int)b.BasePlayer.position[0]); };
            case FilterTypes.CurrentPosition:
                return (a, b) => { return FilterComparer.Compare<int>(reversed, (int)a.UserPlayer.currentPosition, (int)b.UserPlayer.currentPosition); };
            case FilterTypes.Goals:
                return (a, b) => { return FilterComparer.Compare<int>(reversed, a.UserPlayer.goals, b.UserPlayer.goals); };
            case FilterTypes.Assists:
                return (a, b) => { return FilterComparer.Compare<int>(reversed, a.UserPlayer.assists, b.UserPlayer.assists); };
            case FilterTypes.Quality:
                return (a, b) => { return FilterComparer.Compare<float>(reversed, a.BasePlayer.quality, b.BasePlayer.quality); };
            case FilterTypes.Nationality:
                return (a, b) => { return FilterComparer.Compare<string>(reversed, a.BasePlayer.nationality, b.BasePlayer.nationality); };
            case FilterTypes.Age:
                return (a, b) => { return FilterComparer.Compare<int>(reversed, a.BasePlayer.age, b.BasePlayer.age); };
            case FilterTypes.Value:
                // Value sorts on GetValue, which GetValueString formats through
                // SquadPlayerValueCell.
                return (a, b) => { return FilterComparer.Compare<int>(reversed, a.GetValue(), b.GetValue()); };
            case FilterTypes.AverageRating:
                return (a, b) => { return FilterComparer.Compare<float>(reversed, a.BasePlayer.calcAverageAttributeRating(a.UserPlayer), b.BasePlayer.calcAverageAttributeRating(b.UserPlayer)); };
            case FilterTypes.Attack:
                return (a, b) => { return FilterComparer.Compare<float>(reversed, a.BasePlayer.calcAttackingDisplayRating(a.UserPlayer), b.BasePlayer.calcAttackingDisplayRating(b.UserPlayer)); };
            case FilterTypes.Defence:
                // Defence is the only display rating computed without the UserPlayer.
                return (a, b) => { return FilterComparer.Compare<float>(reversed, a.BasePlayer.calcDefendingDisplayRating(), b.BasePlayer.calcDefendingDisplayRating()); };
            case FilterTypes.Skill:
                return (a, b) => { return FilterComparer.Compare<float>(reversed, a.BasePlayer.calcSkillDisplayRating(a.UserPlayer), b.BasePlayer.calcSkillDisplayRating(b.UserPlayer)); };
            case FilterTypes.Physical:
                return (a, b) => { return FilterComparer.Compare<float>(reversed, a.BasePlayer.calcPhysicalDisplayRating(a.UserPlayer), b.BasePlayer.calcPhysicalDisplayRating(b.UserPlayer)); };
            default:
                return (a, b) => { return FilterComparer.Compare<string>(reversed, a.BasePlayer.firstName, b.BasePlayer.firstName); };
        }
    }

    /// <summary>
    /// Formats the player's value for the filter as display text. Status, Goals and Assists return
    /// an empty string when the player has no user data. None falls to the localized NOT_APPLICABLE
    /// text.
    /// </summary>
    public static string GetValueString(FilterTypes filterType, Player player)
    {
        switch (filterType)
        {
            case FilterTypes.SuitabilityForPosition:
                return player.BasePlayer.getPlayerSuitabilityForPosition(player.UserPlayer.currentPosition).ToString();
            case FilterTypes.Status:
                if (!player.UserPlayerAvailable)
                {
                    return string.Empty;
                }
                else
                {
                    return player.UserPlayer.status.ToString();
                }
            case FilterTypes.BestPosition:
                return SquadPlayerPositionCell.GetText(player.BasePlayer.position[0]);
            case FilterTypes.CurrentPosition:
                return SquadPlayerPositionCell.GetText(player.UserPlayer.currentPosition);
            case FilterTypes.Goals:
                if (!player.UserPlayerAvailable)
                {
                    return string.Empty;
                }
                else
                {
                    return player.UserPlayer.goals.ToString();
                }
            case FilterTypes.Assists:
                if (!player.UserPlayerAvailable)
                {
                    return string.Empty;
                }
                else
                {
                    return player.UserPlayer.assists.ToString();
                }
            case FilterTypes.Quality:
                return player.BasePlayer.quality.ToString();
            case FilterTypes.Nationality:
                return player.BasePlayer.nationality.ToString();
            case FilterTypes.Age:
                return player.BasePlayer.age.ToString();
            case FilterTypes.Value:
                return SquadPlayerValueCell.GetText(player);
            case FilterTypes.AverageRating:
                // FloorToInt(rating * 10) / 10 uses integer division, so 7.86 becomes 78 and then
                // 7; GetValueFloat divides by 10f instead and keeps 7.8.
                int averageRatingInt = Mathf.FloorToInt(player.UserPlayer.calcAveragePlayerMatchRating() * 10) / 10;
                return averageRatingInt.ToString();
            case FilterTypes.Attack:
                // Attack, Defence, Skill and Physical show the rating floored to a whole number,
                // so 64.9 shows as 64.
                int displayRatingInt = Mathf.FloorToInt(player.BasePlayer.calcAttackingDisplayRating(player.UserPlayer));
                return displayRatingInt.ToString();
            case FilterTypes.Defence:
                int displayRatingInt2 = Mathf.FloorToInt(player.BasePlayer.calcDefendingDisplayRating());
                return displayRatingInt2.ToString();
            case FilterTypes.Skill:
                int displayRatingInt3 = Mathf.FloorToInt(player.BasePlayer.calcSkillDisplayRating(player.UserPlayer));
                return displayRatingInt3.ToString();
            case FilterTypes.Physical:
                return Mathf.FloorToInt(player.BasePlayer.calcPhysicalDisplayRating(player.UserPlayer)).ToString();
            case FilterTypes.PenaltyTaking:
                // PenaltyTaking shows the player's finishing value.
                return player.BasePlayer.finishing.ToString();
            default:
                return Language.Get("NOT_APPLICABLE");
        }
    }

    /// <summary>
    /// Numeric counterpart of GetValueString for filters that have a number. Status, BestPosition,
    /// CurrentPosition, Nationality and None return NaN, and Goals and Assists give 0 for a player
    /// without user data.
    /// </summary>
    public static float GetValueFloat(FilterTypes filterType, Player player)
    {
        switch (filterType)
        {
            case FilterTypes.SuitabilityForPosition:
                return player.BasePlayer.getPlayerSuitabilityForPosition(player.UserPlayer.currentPosition);
            case FilterTypes.Goals:
                if (!player.UserPlayerAvailable)
                {
                    return 0;
                }
                else
                {
                    return player.UserPlayer.goals;
                }
            case FilterTypes.Assists:
                if (!player.UserPlayerAvailable)
                {
                    return 0;
                }
                else
                {
                    return player.UserPlayer.assists;
                }
            case FilterTypes.Quality:
                return player.BasePlayer.quality;
            case FilterTypes.Age:
                return player.BasePlayer.age;
            case FilterTypes.Value:
                return player.GetValue();
            case FilterTypes.AverageRating:
                // Keeps one decimal by flooring: 7.86 gives 78 and then 7.8.
                return Mathf.FloorToInt(player.UserPlayer.calcAveragePlayerMatchRating() * 10) / 10f;
            case FilterTypes.Attack:
                return Mathf.FloorToInt(player.BasePlayer.calcAttackingDisplayRating(player.UserPlayer));
            case FilterTypes.Defence:
                return Mathf.FloorToInt(player.BasePlayer.calcDefendingDisplayRating());
            case FilterTypes.Skill:
                return Mathf.FloorToInt(player.BasePlayer.calcSkillDisplayRating(player.UserPlayer));
            case FilterTypes.Physical:
                return Mathf.FloorToInt(player.BasePlayer.calcPhysicalDisplayRating(player.UserPlayer));
            case FilterTypes.PenaltyTaking:
                return player.BasePlayer.finishing;
            default:
                return float.NaN;
        }
    }

    /// <summary>
    /// Sets an icon for the filters that have one and returns true. For every other type it
    /// disables the image and returns false, so callers can tell whether an icon is shown.
    /// </summary>
    public static bool LoadValueSprite(FilterTypes type, Player player, Image image)
    {
        switch (type)
        {
            case FilterTypes.Status:
                SquadPlayerStatusCell.LoadSprite(player, image);
                return true;
            case FilterTypes.SuitabilityForPosition:
            // The three position filters share one suitability icon.
            case FilterTypes.BestPosition:
            case FilterTypes.CurrentPosition:
                AsyncSpriteLoader.Load("PlayerStatus/SuitabilityForPosition", image);
                return true;
            case FilterTypes.Nationality:
                SquadPlayerNationalityCell.LoadSprite(player, image);
                return true;
            default:
                image.enabled = false;
                return false;
        }
    }

    /// <summary>
    /// The three position filters colour by the player's suitability for the current position,
    /// whichever of the three is chosen; all other filters give white.
    /// </summary>
    public static Color GetValueColor(FilterTypes type, Player player)
    {
        switch (type)
        {
            case FilterTypes.SuitabilityForPosition:
            case FilterTypes.BestPosition:
            case FilterTypes.CurrentPosition:
                return ManualSingleton<SelectedGlobals>.Instance.GetSuitabilityColor(player.BasePlayer.getPlayerSuitabilityForPosition(player.UserPlayer.currentPosition));
            default:
                return Color.white;
        }
    }
}
