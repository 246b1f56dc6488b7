/*
 * Shows the player's squad number from the UserPlayer record; the static form needs no cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquadPlayerNumberCell : SquadPlayerTextCell
{
	public override string GetText()
	{
		return GetText(Player);
	}

	public static string GetText(Player player)
	{
		return player.UserPlayer.squadNumber.ToString();
	}
}
