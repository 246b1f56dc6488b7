/*
 * Lists every position of the base player as space-separated rich-text tags, each colored from the
 * PositionColors table.
 */
using System.Text;
using UnityEngine;

public class SquadPlayerRoleCell : SquadPlayerTextCell
{
    public override string GetText()
    {
        return GetText(Player);
    }

    public static string GetText(Player player)
    {
        StringBuilder builder = new StringBuilder();

        foreach (privivan.MatchSupport.Tactics.PlayerPosition position in player.BasePlayer.position)
        {
            builder.Append("<color=#");
            // The position's enum value indexes PositionColors; a player with no positions yields
            // an empty string.
            builder.Append(ColorUtility.ToHtmlStringRGBA(ManualSingleton<SelectedGlobals>.Instance.PositionColors[(int)position]));
            builder.Append(">");
            builder.Append(position);
            builder.Append("</color> ");
        }

        return builder.ToString();
    }
}
