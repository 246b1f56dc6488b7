/*
 * Icon tile for one entry of the pending tactic-change queue. Its value can be a formation, a
 * queue type standing for a substitution or swap, or a tactic enum value.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using Tactics = privivan.MatchSupport.Tactics;
using Formation = privivan.MatchSupport.Tactics.Formation;
using Mentality = privivan.MatchSupport.Tactics.Mentality;
using PlayStyle = privivan.MatchSupport.Tactics.PlayStyle;
using PlayFocus = privivan.MatchSupport.Tactics.PlayFocus;
using Aggression = privivan.MatchSupport.Tactics.Aggression;
using Offside = privivan.MatchSupport.Tactics.Offside;
using CounterAttack = privivan.MatchSupport.Tactics.CounterAttack;

public class TeamTacticChange : EnumPrefabCollectionItem {

  public override void Refresh() {
    SelectableStyler style = GetComponent<SelectableStyler>();

    var v = Value;
    // A null value leaves the previous icon on the tile.
    if(v != null) {

      Sprite icon = null;

      // The icon source depends on the value's runtime type. Formations use the formation sprites,
      // queue types are looked up by their icon ID under Tactics, and any other value is treated
      // as a tactic enum.
      if(v is Formation) {
        icon = TeamFormationSub.GetValueSprite((Formation)v);
      }
      else if(v is TeamTacticQueue.Types) {

        TeamTacticQueue.Types type = (TeamTacticQueue.Types)v;
        string name = "Tactics/" + Language.GetEnumIconID(type);
        Debug.LogError("Sprite=" + name);
        icon = ManualSingleton<ResourceSprites>.Instance.GetSprite(name, true);
      }
      else {
        icon = TeamTactic.GetValueSprite(v);
      }
      
      style.SetIcon(icon);
    }
  }
}
