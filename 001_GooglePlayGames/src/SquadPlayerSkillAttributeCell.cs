/// <summary>
/// Shows one skill attribute of the cell's player as text, picked by the Attribute field, with the
/// static overload usable for any player.
/// </summary>
public class SquadPlayerSkillAttributeCell : SquadPlayerTextCell
{
    public enum Attributes
    {
        anticipation, flair, shotPower, technique, ballControl, freeKick,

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
            // The first three values are read straight from base player fields; technique, ball
            // control and free kick go through getters that also take the user player record.
            case Attributes.anticipation:
                return player.BasePlayer.anticipation.ToString();
            case Attributes.flair:
                return player.BasePlayer.flair.ToString();
            case Attributes.shotPower:
                return player.BasePlayer.shotPower.ToString();
            case Attributes.technique:
                return player.BasePlayer.getTechnique(player.UserPlayer).ToString();
            case Attributes.ballControl:
                return player.BasePlayer.getBallControl(player.UserPlayer).ToString();
            case Attributes.freeKick:
                return player.BasePlayer.getFreeKick(player.UserPlayer).ToString();
            // COUNT, which equals 6, lands here.
            default:
                return Language.Get("NOT_APPLICABLE");
        }
    }
}
