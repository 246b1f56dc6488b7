/// <summary>
/// Shows the short name the base player record provides for the cell's player.
/// </summary>
public class SquadPlayerShortNameCell : SquadPlayerTextCell
{
    public override string GetText()
    {
        return GetText(Player);
    }

    public static string GetText(Player player)
    {
        return player.BasePlayer.GetShortName();
    }
}
