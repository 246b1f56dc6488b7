/*
 * Shows one goalkeeping attribute of the cell's player, chosen by Attribute, each read directly
 * from a BasePlayer field through the static GetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquadPlayerGoalkeepingAttributeCell : SquadPlayerTextCell
{
    public enum Attributes
	{
		RushingOut,
		AerialAbilitys,
		Kicking,
		Handling,
		Throwing,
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
			case Attributes.RushingOut:
				return player.BasePlayer.gkRushing_out.ToString();
			case Attributes.AerialAbilitys:
				return player.BasePlayer.gkAerial_ability.ToString();
			case Attributes.Kicking:
				return player.BasePlayer.gkKicking.ToString();
			case Attributes.Handling:
				return player.BasePlayer.gkHandling.ToString();
			case Attributes.Throwing:
				return player.BasePlayer.gkThrowing.ToString();
		}

		// COUNT or any unmatched value shows the localized not-applicable text instead of a
		// number.
		return Language.Get("NOT_APPLICABLE");
	}
}
