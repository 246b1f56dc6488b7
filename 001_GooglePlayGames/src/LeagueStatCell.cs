/*
 * Table cells that each show one number from a LeagueTeamList entry. Setting Team on any cell
 * calls Refresh at once; text cells then ask their own GetText override and write the result to
 * UIText. Each concrete cell also offers a static GetText, so the same formatting can be used
 * without a cell instance.
 */
using UnityEngine;
using UnityEngine.UI;

using privivan.gameLobbyLib;

public class LeagueGamesPlayedCell : LeagueTextCell
{
    override public string GetText()
    {
        return GetText(Team);
    }
    static public string GetText(LeagueTeamList team)
    {
        return team.gamesPlayed.ToString();
    }
}
public class LeagueGoalDifferenceCell : LeagueTextCell
{
    override public string GetText()
    {
        return GetText(Team);
    }
    static public string GetText(LeagueTeamList team)
    {
        return team.goalDifference.ToString();
    }
}
public class LeaguePointsCell : LeagueTextCell
{
    override public string GetText()
    {
        return GetText(Team);
    }
    static public string GetText(LeagueTeamList team)
    {
        return team.points.ToString();
    }
}
public abstract class LeagueStatCell : MonoBehaviour
{
    LeagueTeamList team;
    public LeagueTeamList Team
    {
        get { return team; }
        // Refresh runs on every assignment, so the shown text follows the team without a separate
        // call.
        set { team = value; Refresh(); }
    }
    public abstract void Refresh();
}
public class LeagueTeamIDCell : LeagueTextCell
{
    override public string GetText()
    {
        return GetText(Team);
    }
    static public string GetText(LeagueTeamList team)
    {
        return team.teamID.ToString();
    }
}
public abstract class LeagueTextCell : LeagueStatCell
{
    public UIText UIText;
    [SerializeField]
    UnityEngine.UI.Text Text;

    public abstract string GetText();

    public override void Refresh()
    {
        // With no UIText assigned, Refresh does nothing.
        if (UIText != null)
        {
            UIText.text = GetText();
        }
    }
}
