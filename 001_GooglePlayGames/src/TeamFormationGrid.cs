using System;
using privivan.MatchSupport.Tactics;

public partial class TeamFormationGrid {

  /// <summary>
  /// One shared instance per formation, built when the type is first used. Get hands out these same
  /// objects, so every caller sees the same Grid arrays.
  /// </summary>
  private static readonly TeamFormationGrid f541 = new TeamFormationGrid(Formation.FiveFourOne);
  private static readonly TeamFormationGrid f532 = new TeamFormationGrid(Formation.FiveThreeTwo);
  private static readonly TeamFormationGrid f451 = new TeamFormationGrid(Formation.FourFiveOne);
  private static readonly TeamFormationGrid f442 = new TeamFormationGrid(Formation.FourFourTwo);
  private static readonly TeamFormationGrid f433 = new TeamFormationGrid(Formation.FourThreeThree);
  private static readonly TeamFormationGrid f424 = new TeamFormationGrid(Formation.FourTwoFour);
  private static readonly TeamFormationGrid f4231 = new TeamFormationGrid(Formation.FourTwoThreeOne);
  private static readonly TeamFormationGrid f4141 = new TeamFormationGrid(Formation.FourOneFourOne);
  private static readonly TeamFormationGrid f4132 = new TeamFormationGrid(Formation.FourOneThreeTwo);
  private static readonly TeamFormationGrid f343 = new TeamFormationGrid(Formation.ThreeFourThree);
  private static readonly TeamFormationGrid f334 = new TeamFormationGrid(Formation.ThreeThreeFour);
  private static readonly TeamFormationGrid f325 = new TeamFormationGrid(Formation.ThreeTwoFive);

  public Formation Formation { get; private set; }
  public PlayerPosition[][] Grid { get; private set; }

  /// <summary>
  /// Maps each formation to its shared instance. Any Formation value not listed here throws,
  /// including one added to the enum later.
  /// </summary>
  public static TeamFormationGrid Get(Formation formation) {
    switch (formation) {
      case Formation.FiveFourOne: return f541;
      case Formation.FiveThreeTwo: return f532;
      case Formation.FourFiveOne: return f451;
      case Formation.FourFourTwo: return f442;
      case Formation.FourThreeThree: return f433;
      case Formation.FourTwoFour: return f424;
      case Formation.FourTwoThreeOne: return f4231;
      case Formation.FourOneThreeTwo: return f4132;
      case Formation.FourOneFourOne: return f4141;
      case Formation.ThreeFourThree: return f343;
      case Formation.ThreeThreeFour: return f334;
      case Formation.ThreeTwoFive: return f325;
    }
    // The numeric value is used because a value missing from this switch may also have no name.
    throw new Exception("Unknown Formation: " + (int)formation);
  }

  /// <summary>
  /// Each argument is one row of the grid. The jagged array is stored by reference, not copied.
  /// </summary>
  private void Set(params PlayerPosition[][] rowCounts) {
    Grid = rowCounts;
  }

  public override string ToString() {
    return Formation.ToString();
  }

}
