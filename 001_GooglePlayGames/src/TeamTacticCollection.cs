/*
 * Shows the choices for one tactic category as selectable items in a fixed display order. A picked
 * option is forwarded to a TeamTacticDelta panel that previews its impact. TacticType picks both
 * the enum shown and its row of display order, and changing it through SetTacticType refreshes the
 * items.
 */
using UnityEngine;
using System.Collections;

using privivan.MatchSupport;
using Tactics = privivan.MatchSupport.Tactics;
using Formation = privivan.MatchSupport.Tactics.Formation;
using Mentality = privivan.MatchSupport.Tactics.Mentality;
using PlayStyle = privivan.MatchSupport.Tactics.PlayStyle;
using PlayFocus = privivan.MatchSupport.Tactics.PlayFocus;
using Aggression = privivan.MatchSupport.Tactics.Aggression;
using Offside = privivan.MatchSupport.Tactics.Offside;
using CounterAttack = privivan.MatchSupport.Tactics.CounterAttack;

public class TeamTacticCollection : EnumPrefabCollection<TeamTactic> {

  [SerializeField]
  private TeamTacticQueue.Types TacticType = TeamTacticQueue.Types.Mentality;

  public TeamTacticDelta TacticDelta;

  /// <summary>
  /// There is one row per category, indexed by the integer value of TacticType. The rows must
  /// therefore follow the Types order: Mentality, PlayStyle, PlayFocus, Aggression, Offside,
  /// CounterAttack.
  /// </summary>
  object[][] customOrder = new object[][] {
    new object[] { Mentality.allOutAttack, Mentality.attacking, Mentality.balanced, Mentality.defensive, Mentality.ultraDefensive },
    new object[] { PlayStyle.directPlay, PlayStyle.longBall, PlayStyle.shortPassing, PlayStyle.possessionPlay, PlayStyle.mixed },
    new object[] { PlayFocus.wide, PlayFocus.central, PlayFocus.left, PlayFocus.right, PlayFocus.mixed },
    new object[] { Aggression.veryHigh, Aggression.high, Aggression.balanced, Aggression.low, Aggression.veryLow },
    new object[] { Offside.noOffside, Offside.playOffside },
    new object[] { CounterAttack.noCounterAttack, CounterAttack.playCounterAttack }
  };

  /// <summary>
  /// selection is the integer value of the chosen enum, as cast by the item, not its position in
  /// the display order.
  /// </summary>
  public void OptionSelected(int selection) {

    TacticDelta.Set(TacticType, selection);
  }

  public string GetDisplayName() {
    // The text key is the enum type name in upper case, for example MENTALITY for the Mentality
    // type.
    return Language.Get(GetEnumType().Name.ToUpper());
  }

  public void SetTacticType(TeamTacticQueue.Types type) {
    bool change = (type != TacticType);
    TacticType = type;

    // Refreshes only when the category actually changes.
    if (change) {
      Refresh();
    }
  }

  public TeamTacticQueue.Types GetType() {
    return TacticType;
  }

  protected override System.Type GetEnumType() {
    switch (TacticType) {
      case TeamTacticQueue.Types.Mentality:
        return typeof(privivan.MatchSupport.Tactics.Mentality);
      case TeamTacticQueue.Types.PlayStyle:
        return typeof(privivan.MatchSupport.Tactics.PlayStyle);
      case TeamTacticQueue.Types.PlayFocus:
        return typeof(privivan.MatchSupport.Tactics.PlayFocus);
      case TeamTacticQueue.Types.Aggression:
        return typeof(privivan.MatchSupport.Tactics.Aggression);
      case TeamTacticQueue.Types.Offside:
        return typeof(privivan.MatchSupport.Tactics.Offside);
      case TeamTacticQueue.Types.CounterAttack:
        return typeof(privivan.MatchSupport.Tactics.CounterAttack);
      default:
        // Types without a matching enum here, such as Formation, yield null.
        Debug.LogError("Unknown Tactic Type");
        break;
    }
    return null;
  }

  protected override void OnItemCreated(TeamTactic item) {
    item.OwnerCollection = this;
  }
  // ------------------------------------------------------------------------
  public void Flash(float duration) {

    // Flashes whichever item the collection currently reports as selected.
    TeamTactic selectedTactic = GetSelectedItem();
    selectedTactic.Flash(duration);
  }

  protected override IEnumerable GetValues() {
    // Returns the category's row from customOrder instead of the enum's declared order.
    return customOrder[(int)TacticType];
  }
}
