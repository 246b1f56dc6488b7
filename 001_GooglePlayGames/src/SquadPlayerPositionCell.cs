/*
 * Renders a player's current position as a rich-text color tag, using the color the selected
 * globals give for that position.
 */
using System.Text;
using UnityEngine;

public class SquadPlayerPositionCell : SquadPlayerTextCell
{
    public override string GetText()
    {
        return GetText(Player.UserPlayer.currentPosition);
    }

    public static string GetText(privivan.MatchSupport.Tactics.PlayerPosition playerPosition)
    {
        StringBuilder builder = new StringBuilder();

        // ToHtmlStringRGBA yields eight hex digits, so the output reads
        // <color=#RRGGBBAA>Position</color>.
        builder.Append("<color=#");
        builder.Append(ColorUtility.ToHtmlStringRGBA(ManualSingleton<SelectedGlobals>.Instance.GetPositionColor(playerPosition)));
        builder.Append(">");
        builder.Append(playerPosition);
        builder.Append("</color>");

        return builder.ToString();
    }
}
