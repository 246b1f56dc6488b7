/// <summary>
/// Shows the player's price, formatted by UnitsManager with the player's legend service lookup
/// result.
/// </summary>
public class SquadPlayerValueCell : SquadPlayerTextCell
{
    public override string GetText()
    {
        return GetText(Player);
    }

    public static string GetText(Player player)
    {
        return UnitsManager.GetPriceCurrency(player, ManualSingleton<LegendPlayersService>.Instance.Find(player));
    }
}
