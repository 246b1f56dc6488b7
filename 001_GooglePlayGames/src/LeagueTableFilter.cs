/*
 * Header button that stands for one sortable column of the league table and builds the matching
 * comparison for sorting LeagueTeamList entries.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using privivan.gameLobbyLib;
using static FilterComparer;

[RequireComponent(typeof(Button))]
public class LeagueTableFilter : SelectableBehaviour<LeagueTableFilter>
{
    public enum FilterTypes
    {
        TeamID,
        GamesPlayed,
        GoalDifference,
        Points
    }

    public FilterTypes FilterType;
    public Image SelectedIcon;

    /// <summary>
    /// The returned lambda captures reversed, so a change of direction needs a new call;
    /// LeagueStatsTable calls this on each selection.
    /// </summary>
    public System.Comparison<LeagueTeamList> GetComparison(bool reversed)
    {
        switch (FilterType)
        {
            case FilterTypes.TeamID:
                return (a, b) =>
                {
                    return Compare(reversed, a.teamID, b.teamID);
                };
            case FilterTypes.GamesPlayed:
                return (a, b) =>
                {
                    return Compare(reversed, a.gamesPlayed, b.gamesPlayed);
                };
            case FilterTypes.GoalDifference:
                return (a, b) =>
                {
                    return Compare(reversed, a.goalDifference, b.goalDifference);
                };
            case FilterTypes.Points:
                return (a, b) =>
                {
                    return Compare(reversed, a.points, b.points);
                };
            // A null result leaves LeagueTable.Rebuild to fall back on its points ordering.
            default:
                return null;
        }
    }
}
