/*
 * Shows only players whose status equals Type, which defaults to not being in the match squad, in
 * rows of a fixed 60-unit height.
 */
using privivan.MatchSupport;


public class ExtraPlayersTable : PlayersStatsTable {

  public MatchPlayer.PlayerStatus Type = MatchPlayer.PlayerStatus.NotInMatchSquad;


  protected override bool ShouldShowPlayer(Player p) {
    return p.GetPlayerStatus() == Type;
  }


  public override float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int rowIndex) {
    return 60f;
  }
}
