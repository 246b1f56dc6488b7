/// <summary>
/// Shows the player's long name from BasePlayer; the static form needs no cell instance.
/// </summary>
public class SquadPlayerLongNameCell : SquadPlayerTextCell
{
	public override string GetText()
	{
		return GetText(Player);
	}

	public static string GetText(Player player)
	{
		return player.BasePlayer.GetLongName();
	}
}
