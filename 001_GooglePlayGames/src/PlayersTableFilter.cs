/*
 * Table header button that supplies the player sort order for its column. GetComparison returns a
 * Comparison<Player> for the header's FilterType, passing the reversed flag through to
 * FilterComparer. Every named FilterTypes value has a case, so null is returned only for values
 * outside the enum.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Button))]
public class PlayersTableFilter : SelectableBehaviour<PlayersTableFilter> {
    public FilterTypes FilterType;

    public enum FilterTypes {
        Age,
        Name,
        Nationality,
        Number,
        Position,
        Quality,
        Role,
        Status,
        Value,
        Rating,
        SelectedMatchFilter
    }

    public Image SelectedIcon;

    public Comparison<Player> GetComparison(bool reversed) {
        switch (FilterType) {
            case FilterTypes.Age:
                return (a, b) => FilterComparer.Compare(reversed, a.BasePlayer.age, b.BasePlayer.age);
            case FilterTypes.Name:
                // Sorts on first name only.
                return (a, b) => FilterComparer.Compare(reversed, a.BasePlayer.firstName, b.BasePlayer.firstName);
            case FilterTypes.Nationality:
                return (a, b) => FilterComparer.Compare(reversed, a.BasePlayer.nationality, b.BasePlayer.nationality);
            case FilterTypes.Number:
                // Number and Position read UserPlayer data, so players must have user data loaded.
                return (a, b) => FilterComparer.Compare(reversed, a.UserPlayer.squadNumber, b.UserPlayer.squadNumber);
            case FilterTypes.Position:
                return (a, b) => FilterComparer.Compare(reversed, (int)a.UserPlayer.currentPosition, (int)b.UserPlayer.currentPosition);
            case FilterTypes.Quality:
                return (a, b) => FilterComparer.Compare(reversed, a.BasePlayer.calcDisplayRating(a.UserPlayer), b.BasePlayer.calcDisplayRating(b.UserPlayer));
            case FilterTypes.Rating:
                return (a, b) => FilterComparer.Compare(reversed, a.BasePlayer.calcAverageAttributeRating(a.UserPlayer), b.BasePlayer.calcAverageAttributeRating(b.UserPlayer));
            case FilterTypes.Role:
                // Uses the first entry of the base position list, so each player needs at least
                // one position.
                return (a, b) => FilterComparer.Compare(reversed, (int)a.BasePlayer.position[0], (int)b.BasePlayer.position[0]);
            case FilterTypes.SelectedMatchFilter:
                // Reads the match's selected filter when this is called; the comparison does not
                // follow later changes to that filter.
                return MatchFilter.GetComparison(ManualSingleton<MatchGlobals>.Instance.SelectedFilter, reversed);
            case FilterTypes.Status:
                // Status reads MatchPlayer data.
                return (a, b) => FilterComparer.Compare(reversed, (int)a.MatchPlayer.playerStatus, (int)b.MatchPlayer.playerStatus);
            case FilterTypes.Value:
                return (a, b) => FilterComparer.Compare(reversed, a.GetValue(), b.GetValue());
        }
        return null;
    }
}
