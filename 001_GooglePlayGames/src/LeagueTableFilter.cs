using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using privivan.gameLobbyLib;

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
    /// Returns null for any FilterType outside the four handled ones.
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
            default:
                return null;
        }
    }
    /// <summary>
    /// Negating the result flips the order, e.g. 3 vs 5 gives -1, reversed gives 1.
    /// </summary>
    static int Compare<T>(bool reversed, T a, T b) where T : System.IComparable<T>
    {
        var value = a.CompareTo(b);
        return reversed ? -value : value;
    }
}
