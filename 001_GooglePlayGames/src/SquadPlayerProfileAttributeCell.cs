/*
 * Shows a profile field for the player, as text or, for nationality, as a sprite. Refresh first
 * writes the text through the base class and then, if an Image is assigned, loads the sprite. Both
 * static methods take the player and attribute directly. Age and positions reuse the static
 * GetText of the age and role cells, and nationality reuses the nationality cell's LoadSprite, so
 * their output matches those cells.
 */
using UnityEngine.UI;

public class SquadPlayerProfileAttributeCell : SquadPlayerTextCell
{
    public enum Attributes
    {
        Nationality, Age, Positions, Height, Weight,
        Personality,

        Goals, YellowCards, RedCards, Assists, RecentForm, PassSuccess, TackleSuccess,

        /// <summary>
        /// BASE_COUNT shares the value 5 with Personality, so the five members Nationality to
        /// Weight lie below it; TOTAL_COUNT is 13, one past TackleSuccess.
        /// </summary>
        BASE_COUNT = Personality,
        TOTAL_COUNT = TackleSuccess + 1
    }

    public Attributes Attribute;
    public Image Image;


    public override string GetText()
    {
        return GetText(Player, Attribute);
    }

    public void LoadSprite(Image image)
    {
        LoadSprite(Player, Attribute, image);
    }

    public override void Refresh()
    {
        base.Refresh();

        if (Image != null)
        {
            LoadSprite(Image);
        }
    }

    public static string GetText(Player player, Attributes attribute)
    {
        switch (attribute)
        {
            case Attributes.Nationality:
                // Nationality has no text; LoadSprite shows it in Image instead.
                return string.Empty;
            case Attributes.Age:
                return SquadPlayerAgeCell.GetText(player);
            case Attributes.Positions:
                return SquadPlayerRoleCell.GetText(player);
            case Attributes.Height:
                return player.BasePlayer.height.ToString();
            case Attributes.Weight:
                return player.BasePlayer.weight.ToString();
            case Attributes.Personality:
                return player.BasePlayer.personality.ToString();
            case Attributes.Goals:
                return player.UserPlayer.goals.ToString();
            case Attributes.YellowCards:
                return player.UserPlayer.yellowCards.ToString();
            case Attributes.RedCards:
                return player.UserPlayer.redCards.ToString();
            case Attributes.Assists:
                return player.UserPlayer.assists.ToString();
            case Attributes.RecentForm:
                return Language.Get("NOT_APPLICABLE");
            case Attributes.PassSuccess:
                return player.UserPlayer.passSuccess.ToString();
            case Attributes.TackleSuccess:
                return player.UserPlayer.tackleSuccess.ToString();
            default:
                return Language.Get("NOT_APPLICABLE");
        }
    }

    /// <summary>
    /// Only Nationality loads a sprite; for any other attribute the image is left as it is.
    /// </summary>
    public static void LoadSprite(Player player, Attributes attribute, Image image)
    {
        switch (attribute)
        {
            case Attributes.Nationality:
                SquadPlayerNationalityCell.LoadSprite(player, image);
                break;
        }
    }
}
