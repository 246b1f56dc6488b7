/// <summary>
/// Shows one physical attribute of the cell's player as text, picked by the Attribute field. The
/// instance GetText passes Player to the static overload, which reads each value through a base
/// player getter that also takes the user player record; any other value gets the localized
/// not-applicable text.
/// </summary>
public class SquadPlayerPhysicalAttributeCell : SquadPlayerTextCell
{
    public enum Attributes
    {
        pace,
        stamina,
        strength,
        heading,
        jumping,

        /// <summary>
        /// COUNT equals 5, the number of real attributes, and falls to the default branch.
        /// </summary>
        COUNT
    }

    public Attributes Attribute;


    public override string GetText()
    {
        return GetText(Player, Attribute);
    }

    public static string GetText(Player player, Attributes attribute)
    {
        switch (attribute)
        {
            case Attributes.pace:
                return player.BasePlayer.getPace(player.UserPlayer).ToString();
            case Attributes.stamina:
                return player.BasePlayer.getStamina(player.UserPlayer).ToString();
            case Attributes.strength:
                return player.BasePlayer.getStrength(player.UserPlayer).ToString();
            case Attributes.heading:
                return player.BasePlayer.getHeading(player.UserPlayer).ToString();
            case Attributes.jumping:
                return player.BasePlayer.getJumping(player.UserPlayer).ToString();
            default:
                return Language.Get("NOT_APPLICABLE");
        }
    }
}
