/*
 * Table row that holds one team and passes it to every stat cell beneath it, which makes each of
 * those cells refresh its text.
 */
using UnityEngine;
using Tacticsoft;
using privivan.gameLobbyLib;

public class LeagueTableRow : TableViewCell
{
    public ImageStyle SelectedImageStyle;
    public TextStyle SelectedTextStyle;
    public ImageStyle DeselectedImageStyle;
    public TextStyle DeselectedTextStyle;
    public UIStyler Styler;
    public LeagueTeamList SelectedTeam
    {
        get; private set;
    }
    public void SetTeam(LeagueTeamList team)
    {
        SelectedTeam = team;
        // Passing true also reaches inactive child cells.
        foreach (LeagueStatCell statCell in GetComponentsInChildren<LeagueStatCell>(true))
        {
            statCell.Team = team;
        }
    }
    public void OnClick()
    {
    }
}
