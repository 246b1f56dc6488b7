/*
 * A squad text cell that shows one attacking attribute of its player, chosen by the Attribute
 * field. The static GetText does the lookup, so it can be called without a cell instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquadPlayerAttackingAttributeCell : SquadPlayerTextCell
{
    public enum Attributes
	{
		passing,
		finishing,
		dribbling,
        creativity,
        offTheBall,
		crossing,
		gameVision,
		longShots,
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
			// BasePlayer computes long shots and passing from the UserPlayer record; every other
			// attribute is read directly from a BasePlayer field.
			case Attributes.longShots:
                int value = player.BasePlayer.getLongShot(player.UserPlayer);
                return value.ToString();
			case Attributes.passing:
				return player.BasePlayer.getPassing(player.UserPlayer).ToString();
			case Attributes.finishing:
				return player.BasePlayer.finishing.ToString();
			case Attributes.dribbling:
				return player.BasePlayer.dribbling.ToString();
			case Attributes.creativity:
				return player.BasePlayer.creativity.ToString();
			case Attributes.offTheBall:
				return player.BasePlayer.off_the_ball.ToString();
			case Attributes.crossing:
				return player.BasePlayer.crossing.ToString();
			case Attributes.gameVision:
				return player.BasePlayer.gameVision.ToString();
		}

		// COUNT or any unmatched value falls through to the localized not-applicable text.
		return Language.Get("NOT_APPLICABLE");
	}
}
