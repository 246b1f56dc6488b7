/*
 * Shows one defending attribute of the cell's player, chosen by Attribute and read straight from
 * BasePlayer through a static lookup that needs no cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquadPlayerDefendingAttributeCell : SquadPlayerTextCell
{
    public enum Attributes
	{
        tackling,
		marking,
		positioning,
		aggression,
		fightingSpirit,
		COUNT
	}

    public Attributes Attribute;

	public override string GetText()
	{
        return GetText(Player, Attribute);
	}
    
    public static string GetText(Player player, Attributes attribute)
	{
		switch(attribute)
		{
			case Attributes.tackling:
				return player.BasePlayer.tackling.ToString();
			case Attributes.marking:
				return player.BasePlayer.marking.ToString();
			case Attributes.positioning:
				return player.BasePlayer.positioning.ToString();
			case Attributes.aggression:
				return player.BasePlayer.aggression.ToString();
			case Attributes.fightingSpirit:
				return player.BasePlayer.fightingSpirit.ToString();
		}

		// COUNT, or any value outside the five attributes, gives the localized not-applicable
		// text.
		return Language.Get("NOT_APPLICABLE");
	}
}
