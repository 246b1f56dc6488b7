/*
 * Shows the formations of one tactics group at a time. GetValues uses the parent collection's
 * selected value as a row index into a fixed three-by-four table, so the four items shown follow
 * the parent's selection. GetGroup maps a formation back to its row. ResetHighlight sends the
 * animated highlight vertically off to one side.
 */
using System;
using System.Collections;
using static privivan.MatchSupport.Tactics;
using UnityEngine;
using UnityEngine.UI;

public class TeamFormationSubCollection : EnumPrefabCollection<TeamFormationSub> {

  public TeamFormationCollection parentColection;

  public Team.Types TeamType;
  public Toggle PopupViewToggle;

  /// <summary>
  /// The row index is the TacticsGroups value that GetGroup casts it to. For example, f433 sits in
  /// row 1, so GetGroup returns group 1.
  /// </summary>
  private Formation[][] customOrder = new Formation[][] {
    new Formation[] { Formation.f325, Formation.f334, Formation.f343, Formation.f424 },
    new Formation[] { Formation.f442, Formation.f433, Formation.f4231, Formation.f4132 },
    new Formation[] { Formation.f541, Formation.f451, Formation.f4141, Formation.f532 }
  };

  protected override Type GetEnumType() {
    return typeof(Formation);
  }

  /// <summary>
  /// The item is switched back on only after OwnerCollection is assigned, so any enable-time code
  /// on the item runs with its owner already set.
  /// </summary>
  protected override void OnItemCreated(TeamFormationSub item) {
    item.gameObject.SetActive(false);
    item.OwnerCollection = this;
    item.gameObject.SetActive(true);
  }

  protected override IEnumerable GetValues() {
    // A null parent selection shows row 0. Any selected value must lie between 0 and 2 to index
    // the table.
    int groupIndex = parentColection.SelectedValue == null ? 0 : (int)parentColection.SelectedValue;
    return customOrder[groupIndex];
  }

  public TeamFormationCollection.TacticsGroups GetGroup(Formation formation) {
    for (int i = 0; i < customOrder.Length; ++i) {
      foreach (Formation f in customOrder[i]) {
        if (f == formation) {
          return (TeamFormationCollection.TacticsGroups)i;
        }
      }
    }
    // Used for a formation that appears in no row.
    return TeamFormationCollection.TacticsGroups.Attacking;
  }

  public void ResetHighlight(bool instant) {
    // Tactics can change while the popup holding this is closed (inactive), so inactive children count.
    UIAnimatedHighlight highlight = GetComponentInChildren<UIAnimatedHighlight>(true);
    // Only y is replaced; the highlight keeps its current x target.
    Vector2 tar = highlight.posEase.target;
    tar.y = -375f;
    highlight.Off(tar);
    highlight.instant = instant;
  }
}
