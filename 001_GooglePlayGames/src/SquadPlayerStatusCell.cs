/*
 * Picks a status icon for a player and loads it into an image, or hides the image when no status
 * applies. Live match data takes precedence: only when no match player is available are the user
 * player's ban and injury checked. LoadSprite returns true when it started a load and false when
 * it hid the image.
 */
using privivan.MatchSupport;
using UnityEngine.UI;

public class SquadPlayerStatusCell : SquadPlayerStatCell
{
    public Image StatusImage;


    public override void Refresh()
    {
        LoadSprite(Player, StatusImage);
    }

    public static bool LoadSprite(Player player, Image image)
    {
        if (player.MatchPlayerAvailable)
        {
            MatchPlayer.PlayerStatus status = player.GetPlayerStatus();

            switch (status)
            {
                // On the pitch, injury outranks a red card, which outranks a yellow; a clean
                // record breaks out and hides the image.
                case MatchPlayer.PlayerStatus.OnPitch:
                    if (player.MatchPlayer.playerStats.injured)
                    {
                        AsyncSpriteLoader.Load("PlayerStatus/InjuredOff", image);
                        return true;
                    }
                    else if (player.MatchPlayer.playerStats.redCards > 0)
                    {
                        AsyncSpriteLoader.Load("PlayerStatus/SentOff", image);
                        return true;
                    }
                    else if (player.MatchPlayer.playerStats.yellowCards > 0)
                    {
                        AsyncSpriteLoader.Load("PlayerStatus/YellowCard", image);
                        return true;
                    }
                    break;
                case MatchPlayer.PlayerStatus.IN_GOAL:
                case MatchPlayer.PlayerStatus.UsedSub:
                    // The sprite path is built from the status name, so these two statuses need
                    // matching assets under PlayerStatus.
                    AsyncSpriteLoader.Load("PlayerStatus/" + player.GetPlayerStatus().ToString(), image);
                    return true;
            }
        }
        else if (player.UserPlayerAvailable)
        {
            if (player.UserPlayer.banStatus > 0)
            {
                AsyncSpriteLoader.Load("PlayerStatus/SentOff", image);
                return true;
            }
            else if (player.UserPlayer.injuredStatus > 0)
            {
                AsyncSpriteLoader.Load("PlayerStatus/InjuredOff", image);
                return true;
            }
        }

        image.enabled = false;
        return false;
    }
}
