/*
 * Asynchronously loads the player's flag into Image from a path built from iso2, so "BR" gives
 * Nationalities/FLAG_BR.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquadPlayerNationalityCell : SquadPlayerStatCell
{
    public Image Image;

	public override void Refresh()
	{
		LoadSprite(Player, Image);
	}

	public static void LoadSprite(Player player, UnityEngine.UI.Image image)
	{
		AsyncSpriteLoader.Load("Nationalities/FLAG_" + player.BasePlayer.iso2, image);
	}
}
