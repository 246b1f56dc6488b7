/*
 * Keeps one shared grid per formation: twelve static instances are built once at type
 * initialization, and Get maps a formation value to its instance. Grid holds that formation's
 * player positions as an array of rows, assigned only through Set. ToString gives the formation's
 * enum name.
 */
using System;
using static privivan.MatchSupport.Tactics;

public partial class TeamFormationGrid {

  /// <summary>
  /// These are shared by every caller of Get, so any change made to a returned grid's arrays is
  /// seen by every later caller.
  /// </summary>
  private static readonly TeamFormationGrid f541 = new TeamFormationGrid(Formation.f541);
  private static readonly TeamFormationGrid f532 = new TeamFormationGrid(Formation.f532);
  private static readonly TeamFormationGrid f451 = new TeamFormationGrid(Formation.f451);
  private static readonly TeamFormationGrid f442 = new TeamFormationGrid(Formation.f442);
  private static readonly TeamFormationGrid f433 = new TeamFormationGrid(Formation.f433);
  private static readonly TeamFormationGrid f424 = new TeamFormationGrid(Formation.f424);
  private static readonly TeamFormationGrid f4231 = new TeamFormationGrid(Formation.f4231);
  private static readonly TeamFormationGrid f4141 = new TeamFormationGrid(Formation.f4141);
  private static readonly TeamFormationGrid f4132 = new TeamFormationGrid(Formation.f4132);
  private static readonly TeamFormationGrid f343 = new TeamFormationGrid(Formation.f343);
  private static readonly TeamFormationGrid f334 = new TeamFormationGrid(Formation.f334);
  private static readonly TeamFormationGrid f325 = new TeamFormationGrid(Formation.f325);

  public Formation Formation { get; private set; }
  public privivan.MatchSupport.Tactics.PlayerPosition[][] Grid { get; private set; }

  public static TeamFormationGrid Get(Formation formation) {
    switch (formation) {
      case Formation.f541: return f541;
      case Formation.f532: return f532;
      case Formation.f451: return f451;
      case Formation.f442: return f442;
      case Formation.f433: return f433;
      case Formation.f424: return f424;
      case Formation.f4231: return f4231;
      case Formation.f4132: return f4132;
      case Formation.f4141: return f4141;
      case Formation.f343: return f343;
      case Formation.f334: return f334;
      case Formation.f325: return f325;
    }
    // Reached for any value not listed above, such as an integer cast to Formation outside the
    // enum. The message carries the numeric value because an undefined value has no name.
    throw new Exception("Unknown Formation: " + (int)formation);
  }

  /// <summary>
  /// Because of params, rows can be passed as separate arrays: Set(a, b, c) gives a Grid of three
  /// rows. The array is stored by reference.
  /// </summary>
  private void Set(params privivan.MatchSupport.Tactics.PlayerPosition[][] rowCounts) {
    Grid = rowCounts;
  }

  public override string ToString() {
    return Formation.ToString();
  }

}
