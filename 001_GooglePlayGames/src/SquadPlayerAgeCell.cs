/// <summary>
/// Shows the player's base age as text; the static form needs no cell and is reused by the
/// selected-player stats table.
/// </summary>
public class SquadPlayerAgeCell : SquadPlayerTextCell
{
	public override string GetText()
	{
		return GetText(Player);
	}

	public static string GetText(Player player)
	{
		return player.BasePlayer.age.ToString();
	}
}
