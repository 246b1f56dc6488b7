using static privivan.MatchSupport.Tactics;
using static privivan.MatchSupport.Tactics.PlayerPosition;

public partial class TeamFormationGrid {

  /// <summary>
  /// Row 0 holds the goalkeeper alone. Rows 1 to 5 run from defence to attack, five cells each from
  /// left to right, with NONE for an empty cell, so the cell in column c of row r is slot c * 5 + r of
  /// the formation's positionIndexes in Tactics.
  /// </summary>
  private TeamFormationGrid(Formation formation) {
    Formation = formation;
    var gk = new[] { GK };
    var empty = new[] { NONE, NONE, NONE, NONE, NONE };
    switch (formation) {
      case Formation.f541: Set(gk, new[] { DL, DC, DC, DC, DR }, empty, new[] { ML, MC, NONE, MC, MR }, empty, new[] { NONE, NONE, FC, NONE, NONE }); break;
      case Formation.f532: Set(gk, new[] { NONE, DC, DC, DC, NONE }, new[] { DML, NONE, NONE, NONE, DMR }, new[] { NONE, MC, MC, MC, NONE }, empty, new[] { NONE, FC, NONE, FC, NONE }); break;
      case Formation.f451: Set(gk, new[] { DL, DC, NONE, DC, DR }, empty, new[] { ML, MC, MC, MC, MR }, empty, new[] { NONE, NONE, FC, NONE, NONE }); break;
      case Formation.f442: Set(gk, new[] { DL, DC, NONE, DC, DR }, empty, new[] { ML, MC, NONE, MC, MR }, empty, new[] { NONE, FC, NONE, FC, NONE }); break;
      case Formation.f433: Set(gk, new[] { DL, DC, NONE, DC, DR }, empty, new[] { NONE, ML, MC, MR, NONE }, empty, new[] { NONE, FC, FC, FC, NONE }); break;
      case Formation.f424: Set(gk, new[] { DL, DC, NONE, DC, DR }, empty, new[] { NONE, MC, NONE, MC, NONE }, new[] { AML, NONE, NONE, NONE, AMR }, new[] { NONE, FC, NONE, FC, NONE }); break;
      case Formation.f4231: Set(gk, new[] { DL, DC, NONE, DC, DR }, new[] { NONE, DMC, NONE, DMC, NONE }, new[] { NONE, NONE, MC, NONE, NONE }, new[] { NONE, AMC, NONE, NONE, AMC }, new[] { NONE, NONE, FC, NONE, NONE }); break;
      case Formation.f4132: Set(gk, new[] { DL, DC, NONE, DC, DR }, new[] { NONE, NONE, DMC, NONE, NONE }, new[] { NONE, MC, NONE, MC, NONE }, new[] { NONE, NONE, AMC, NONE, NONE }, new[] { NONE, FC, NONE, FC, NONE }); break;
      case Formation.f4141: Set(gk, new[] { DL, DC, NONE, DC, DR }, new[] { NONE, NONE, DMC, NONE, NONE }, new[] { ML, MC, NONE, MC, MR }, empty, new[] { NONE, NONE, FC, NONE, NONE }); break;
      // Tactics lists both central midfielders of f343 at slot 18; the second takes slot 8.
      case Formation.f343: Set(gk, new[] { NONE, DC, DC, DC, NONE }, new[] { DML, NONE, NONE, NONE, DMR }, new[] { NONE, MC, NONE, MC, NONE }, empty, new[] { NONE, FC, FC, FC, NONE }); break;
      case Formation.f334: Set(gk, new[] { NONE, DC, DC, DC, NONE }, empty, new[] { NONE, MC, MC, MC, NONE }, new[] { AML, NONE, NONE, NONE, AMR }, new[] { NONE, FC, NONE, FC, NONE }); break;
      case Formation.f325: Set(gk, new[] { NONE, DC, DC, DC, NONE }, empty, new[] { NONE, MC, NONE, MC, NONE }, new[] { AML, NONE, NONE, NONE, AMR }, new[] { NONE, FC, FC, FC, NONE }); break;
    }
  }

}
