/*
 * Looks up a commentary string in MatchCommentaryStrings.JSON by the category, subcategory,
 * outcome and index held in a CommentaryText. It then replaces placeholder tags with bold, colored
 * rich-text names of players and teams from an ActionEvent, plus the referee, stadium, position,
 * formation and number. JSON must already be loaded. A lookup that fails returns a localized error
 * string instead of throwing, although ct.id must parse as an int. One static StringBuilder is
 * shared by every call.
 */
using System;
using System.Text;
using UnityEngine;
using privivan.MatchSupport;

public class MatchCommentaryUtility
{
    // Variables
    private const int MaxTeamNameLength = 22;
    /// <summary>
    /// Created on first use and then reused, cleared by setting Length to 0 before each template is
    /// appended.
    /// </summary>
    private static StringBuilder sb;

    // Methods
    public static int GetStringCount(CommentaryText ct)
    {
        JSONObject mainCategory = MatchCommentaryStrings.JSON[ct.category];
        if (mainCategory == null)
        {
            return 0;
        }
        JSONObject subCategory = mainCategory[ct.subcategory];
        if (subCategory == null)
        {
            return 0;
        }
        JSONObject outcome = subCategory[ct.outcome];
        if (outcome == null)
        {
            return 0;
        }
        // int.Parse throws FormatException when the id is not numeric.
        int id = int.Parse(ct.id);
        if (id < 0 || id > outcome.list.Count)
        {
            return 0;
        }
        return outcome.list.Count;
    }

    /// <summary>
    /// A null ct gives an empty string. A missing level gives an error naming that level and the
    /// value that failed. Valid ids run from 0 to Count-1, so with 3 strings id 3 is an error.
    /// Without an action, the template is returned with its tags untouched.
    /// </summary>
    public static string GetCommentaryString(ActionEvent action, CommentaryText ct)
    {
        if (ct == null)
        {
            return string.Empty;
        }
        JSONObject mainCategory = MatchCommentaryStrings.JSON[ct.category];
        if (mainCategory == null)
        {
            return GetError(ct, Language.Get("ERROR_COMMENTARY_CATEGORY"), ct.category);
        }
        JSONObject subCategory = mainCategory[ct.subcategory];
        if (subCategory == null)
        {
            return GetError(ct, Language.Get("ERROR_COMMENTARY_SUBCATEGORY"), ct.subcategory);
        }
        JSONObject outcome = subCategory[ct.outcome];
        if (outcome == null)
        {
            return GetError(ct, Language.Get("ERROR_COMMENTARY_OUTCOME"), ct.outcome);
        }
        int id = int.Parse(ct.id);
        if (id < 0 || id >= outcome.list.Count)
        {
            return GetError(ct, Language.Get("ERROR_COMMENTARY_ID"), ct.id);
        }
        if (action != null)
        {
            return ReplacePlaceholders(action, outcome.list[id].str);
        }
        return outcome.list[id].str;
    }

    /// <summary>
    /// Each tag is replaced only when its player or team index is 0 or more, so a tag for a role
    /// left at a negative index stays in the text as written. GetTeam results may be null, and
    /// LightColor turns a null team into white.
    /// </summary>
    private static string ReplacePlaceholders(ActionEvent action, string commentary)
    {
        if (sb == null)
        {
            sb = new StringBuilder(commentary);
        }
        else
        {
            sb.Length = 0;
            sb.Append(commentary);
        }
        Team teamOne = ManualSingleton<MatchGlobals>.Instance.GetTeam(action.teamOne);
        Team teamTwo = ManualSingleton<MatchGlobals>.Instance.GetTeam(action.teamTwo);
        Team teamInPossession = ManualSingleton<MatchGlobals>.Instance.GetTeam(action.teamInPossession);
        Team teamInOppossion = ManualSingleton<MatchGlobals>.Instance.GetTeam(action.teamInOppossion);
        Color white = Color.white;
        Color teamOneColor = LightColor(teamOne);
        Color teamTwoColor = LightColor(teamTwo);
        Color teamInPossessionColor = LightColor(teamInPossession);
        Color teamInOppossionColor = LightColor(teamInOppossion);
        if (action.playerOne >= 0)
        {
            sb.Replace("<PLAYER>", BoldAndColor(GetPlayerName(teamOne, action.playerOne), teamOneColor));
        }
        if (action.playerInPossession >= 0)
        {
            sb.Replace("<PLAYER_POSSESSION>", BoldAndColor(GetPlayerName(teamInPossession, action.playerInPossession), teamInPossessionColor));
        }
        // The receiving player is looked up in the team in possession, and the opposing receiver
        // in the opposing team.
        if (action.playerRecieving >= 0)
        {
            sb.Replace("<PLAYER_RECEIVE>", BoldAndColor(GetPlayerName(teamInPossession, action.playerRecieving), teamInPossessionColor));
        }
        if (action.playerOppossing >= 0)
        {
            sb.Replace("<PLAYER_OPPOSE>", BoldAndColor(GetPlayerName(teamInOppossion, action.playerOppossing), teamInOppossionColor));
        }
        if (action.playerOppossingReciever >= 0)
        {
            sb.Replace("<PLAYER_OPPOSE_RECEIVER>", BoldAndColor(GetPlayerName(teamInOppossion, action.playerOppossingReciever), teamInOppossionColor));
        }
        if (action.teamInPossession >= 0)
        {
            // Team names go through RestrictLength with MaxTeamNameLength, which is 22.
            sb.Replace("<TEAM_ATTACKING>", BoldAndColor(teamInPossession.MatchTeam.teamName.RestrictLength(MaxTeamNameLength), teamInPossessionColor));
        }
        if (action.teamInOppossion >= 0)
        {
            sb.Replace("<TEAM_DEFENDING>", BoldAndColor(teamInOppossion.MatchTeam.teamName.RestrictLength(MaxTeamNameLength), teamInOppossionColor));
        }
        if (action.teamOne >= 0)
        {
            sb.Replace("<TEAM>", BoldAndColor(teamOne.MatchTeam.teamName.RestrictLength(MaxTeamNameLength), teamOneColor));
        }
        sb.Replace("<REFEREE>", BoldAndColor(ManualSingleton<MatchGlobals>.Instance.RefereeName, white));
        sb.Replace("<STADIUM>", BoldAndColor(ManualSingleton<MatchGlobals>.Instance.StadiumName, white));
        sb.Replace("<POSITION>", BoldAndColor(Language.GetEnum(action.ballPosition), white));
        // The same number field fills two tags: cast to Tactics.Formation for <FORMATION> and
        // written as digits for <NUMBER>.
        sb.Replace("<FORMATION>", BoldAndColor(Language.GetEnum((Tactics.Formation)action.number), white));
        sb.Replace("<NUMBER>", BoldAndColor(action.number.ToString(), white));
        if (action.playerTwo >= 0)
        {
            sb.Replace("<PLAYER_2>", BoldAndColor(GetPlayerName(teamOne, action.playerTwo), teamOneColor));
        }
        if (action.teamTwo >= 0)
        {
            sb.Replace("<TEAM_2>", BoldAndColor(teamTwo.MatchTeam.teamName.RestrictLength(MaxTeamNameLength), teamTwoColor));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Adds 0.3 to each channel without clamping, so (0.2, 0.5, 0.9) becomes (0.5, 0.8, 1.2).
    /// </summary>
    private static Color LightColor(Team team)
    {
        if (team == null)
        {
            return Color.white;
        }
        Color color = team.GetPrimaryColor();
        return new Color(color.r + 0.3f, color.g + 0.3f, color.b + 0.3f);
    }

    /// <summary>
    /// Wraps text in Unity rich-text tags, so pure red gives
    /// "&lt;b&gt;&lt;color=#FF0000&gt;text&lt;/color&gt;&lt;/b&gt;".
    /// </summary>
    private static string BoldAndColor(string text, Color color)
    {
        return "<b><color=#" + ColorUtility.ToHtmlStringRGB(color) + ">" + text + "</color></b>";
    }

    /// <summary>
    /// Matches players by GetID rather than by list position. Find returns null when no player
    /// matches.
    /// </summary>
    public static Player GetPlayer(Team team, int teamPlayerID)
    {
        return team.Players.Find((Player a) => a.GetID() == teamPlayerID);
    }

    /// <summary>
    /// A missing player yields the error text followed by the id and the team name. Otherwise only
    /// the last name is used.
    /// </summary>
    private static string GetPlayerName(Team team, int teamPlayerID)
    {
        Player player = GetPlayer(team, teamPlayerID);
        if (player == null)
        {
            return Language.Get("ERROR_MISSING_TEAM_PLAYER") + teamPlayerID + team.GetTeamName();
        }
        return player.BasePlayer.lastName;
    }

    /// <summary>
    /// The localized ERROR_COMMENTARY format receives the error type and failing value, followed by
    /// the full lookup path.
    /// </summary>
    private static string GetError(CommentaryText ct, string type, string value)
    {
        return string.Format(Language.Get("ERROR_COMMENTARY"), type, value, ct.category, ct.subcategory, ct.outcome, ct.id);
    }
}
