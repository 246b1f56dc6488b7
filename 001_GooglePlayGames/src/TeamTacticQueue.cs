/*
 * Holds the match's pending tactic and player changes until ApplyChanges submits them, as a shared
 * singleton reached mostly through static methods. Two parallel lists are kept index-aligned.
 * queue holds full Change records, while changes holds what the UI lists: the tactic value for
 * tactic changes, or the Types value for substitutions and swaps. Every add ends by raising
 * onQueueChanged. ApplyChanges clears both lists and raises it again before writing the new
 * tactics to the team.
 */
using privivan;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using UnityEngine;
using System;
using Generic = System.Collections.Generic;

using Formation = privivan.MatchSupport.Tactics.Formation;
using Mentality = privivan.MatchSupport.Tactics.Mentality;
using PlayStyle = privivan.MatchSupport.Tactics.PlayStyle;
using PlayFocus = privivan.MatchSupport.Tactics.PlayFocus;
using Aggression = privivan.MatchSupport.Tactics.Aggression;
using Offside = privivan.MatchSupport.Tactics.Offside;
using CounterAttack = privivan.MatchSupport.Tactics.CounterAttack;
using PlayerStatus = privivan.MatchSupport.MatchPlayer.PlayerStatus;

/**
 *  This has to be a singleton because it is shared between instances / scenes
 */
public class TeamTacticQueue : AutoSingleton<TeamTacticQueue> {

  public enum Types {
    Mentality,
    PlayStyle,
    PlayFocus,
    Aggression,
    Offside,
    CounterAttack,
    Formation,
    Substitution,
    PlayerSwap
  }

  /// <summary>
  /// A queued entry. swap is non-null only for player changes, which is how DoAddChange and
  /// DoChanges tell the two kinds apart.
  /// </summary>
  class Change {
    public Types type;
    public object value;
    public object swap;

    public Change(Types t, object v, object s = null) {
      type = t; value = v; swap = s;
    }
  }

  public static Action                 onQueueChanged;
  
  /// <summary>
  /// changes and queue must always be added to and removed from at the same index together.
  /// </summary>
  private Generic.List<object>         changes = new Generic.List<object>();
  private Generic.List<Change>          queue   = new Generic.List<Change>();

  private Team.Types TeamType = Team.Types.Local;

  // ===========================================================
  // Static Methods
  // ===========================================================
  public static Generic.List<object> Changes {
    get { return Instance.changes; }
  }

  // ===========================================================
  // Static Method - Add Change
  // ===========================================================
  public static bool AddChange(Types param, object value) {

    return Instance.DoAddChange(param, value, null);
  }

  // ===========================================================
  // Static Method - Add Change
  // ===========================================================
  public static bool AddChange(PlayerCard a, PlayerCard b) {
    // Two players already in use are swapped. If either is an unused substitute, the pair is
    // queued as a substitution.
    return Instance.DoAddChange(a.Player.GetPlayerStatus() != PlayerStatus.UnusedSub && b.Player.GetPlayerStatus() != PlayerStatus.UnusedSub ? Types.PlayerSwap : Types.Substitution,
      a, b);
  }
  
  public static bool HaveChange(Types param) {
    return Instance.queue.FindIndex((v) => v.type == param) >= 0;
  }

  private bool DoAddPlayerChange(Types param, PlayerCard value, PlayerCard swap) {

    bool foundSameSub = false;
    for (int i = 0; i < queue.Count; i++ ) {
      Change existing = queue[i];
      // Only player changes are compared here; tactic entries are skipped.
      if (existing.type != Types.Substitution && existing.type != Types.PlayerSwap) continue;

      PlayerCard existingVal = existing.value as PlayerCard;
      PlayerCard existingSwap = existing.swap as PlayerCard;

      bool same = false;
      // Queuing the same pair again, in either order, removes the existing entry and acts as a
      // toggle. For example, A/B after a queued B/A cancels it.
      if(object.Equals(existingVal, value)) {
        if (object.Equals(existingSwap, swap)) {
          same = true; // we've already queued this switch
        }
      } else if(object.Equals(existingSwap, value)) {
        if (object.Equals(existingVal, swap)) {
          same = true; // we've already queued this switch
        }
      }

      if(same) {
        queue.RemoveAt(i);
        changes.RemoveAt(i);
        return true;
      }
      

      // Any entry sharing a card with the new pair is dropped, so the new pair overlaps no pending
      // player change. i-- keeps the loop on the entry that shifted into this slot.
      bool conflict = object.Equals(existingVal, value) ||
                      object.Equals(existingVal, swap) ||
                      object.Equals(existingSwap, value) ||
                      object.Equals(existingSwap, swap);
      
      if (conflict) {
        // remove the conflicting change
        if (existing.type == Types.Substitution) {
          if (ManualSingleton<MatchTacticsChangeCountdown>.Exists) {
            ManualSingleton<MatchTacticsChangeCountdown>.Instance.CancelQueuedSub();
          }
        }
        queue.RemoveAt(i);
        changes.RemoveAt(i);
        i--;
      }
    }

    queue.Add(new Change(param, value, swap));
    // For player changes, the UI list gets the change type rather than a card.
    changes.Add(param);
    return true;
  }


  private bool DoAddTacticChange(Types param, object value) {

    bool change = false;

    // If we have a queued change, remove it with set it to the pending value
    int idx = queue.FindIndex((v) => v.type == param);
    // Returns false when the same value is already queued.
    if (idx >= 0) {
      change = !object.Equals(queue[idx].value, value);
      if (change) {

        // Remove the queued change
        object current = GetCurrentTacticValue(param);
        queue.RemoveAt(idx);
        changes.RemoveAt(idx);

        // If the new value is not the same as the current value, queue it
        if (!object.Equals(value, current)) {
          queue.Add(new Change(param, value));
          changes.Add(value);
        }
      }
    }
    else {
      object current = GetCurrentTacticValue(param);
      // With nothing queued, a value equal to the current tactic is ignored and the method returns
      // false.
      change = !object.Equals(value, current);

      if (change) {
        queue.Add(new Change(param, value));
        changes.Add(value);
      }
    }

    return change;
  }


  private bool DoAddChange(Types param, object value, object swap) {

    // When the MatchGlobals instance is null, both lists are emptied before the new change is
    // considered.
    bool wasEmpty = ManualSingleton<MatchGlobals>.Instance != null;
    if (!wasEmpty) {
      changes.Clear();
      queue.Clear();
    }
    int prevCount = changes.Count;

    bool ret = false;
    // A null swap routes to the tactic path; otherwise the player path is used.
    if (swap == null) {
      ret = DoAddTacticChange(param, value);
    }
    else {
      ret = DoAddPlayerChange(param, value as PlayerCard, swap as PlayerCard);
    }

    // Listeners are notified even when nothing was added or removed.
    QueueChanged();
    return ret;
  }

  public static bool ApplyChanges() {
    return Instance.DoChanges();
  }
  // Submits any pending tactic changes to the server
  private bool DoChanges() {

    // An empty queue submits nothing and returns false.
    if (queue.Count == 0) return false;

    // Apply changes to the server, update the Queuu

    Team t = Team.Get(TeamType);
    // Tactic values are written to the object returned by GenericClone, which is then passed to
    // ChangeTactics.
    Tactics tactics = t.GetTactics().GenericClone<Tactics>();
    bool changed = false;
    bool doSwaps = false;
    foreach (Change change in queue) {

      if(change.swap != null) {
        // Player changes are applied here through PlayerCard.Swap, and doSwaps records whether any
        // swap returned true.
        doSwaps = (change.value as PlayerCard).Swap(change.swap as PlayerCard) || doSwaps;

      } else {

        SetTacticValue(tactics, change.type, change.value);
        changed = true;
      }
    }

    // The queue is cleared and listeners are notified before the tactics are sent, whatever
    // ChangeTactics returns.
    queue.Clear();
    changes.Clear();

    QueueChanged();
    // Apply the changes

    bool ret = doSwaps;
    // Returns true when any swap or the tactics update reported success. ChangeTactics is called
    // only if at least one tactic entry was queued.
    if (changed) {
      ret = t.ChangeTactics(tactics) || doSwaps;
    }
    return ret;
  }

  private void QueueChanged() {
    if (onQueueChanged != null) {
      onQueueChanged();
    }
  }

  // Outs the current tactic status
  public static void GetCurrentState(Types param, out object cur, out object queued) {

    // When Instance evaluates false, both outputs are null.
    if (Instance) {
      cur = Instance.GetCurrentTacticValue(param);
      queued = Instance.GetChange(param);
    }
    else {
      cur = null;
      queued = null;
    }
  }

  // Returns queued changes for a particular type
  private object GetChange(Types param) {

    int idx = queue.FindIndex((v) => v.type == param);
    // Returns the queued value for the type, or null when none is queued.
    if (idx >= 0) {
      return queue[idx].value;
    }
    return null;
  }

  private void SetTacticValue(Tactics tactics, Types param, object value) {

    // Substitution and PlayerSwap have no tactic field and are ignored.
    switch (param) {
      case Types.Mentality:
        tactics.mentality = (Mentality)value;
        break;

      case Types.PlayStyle:
        tactics.playerStyle = (PlayStyle)value;
        break;

      case Types.PlayFocus:
        tactics.playerFocus = (PlayFocus)value;
        break;

      case Types.Aggression:
        tactics.aggression = (Aggression)value;
        break;

      case Types.Offside:
        tactics.offside = (Offside)value;
        break;

      case Types.CounterAttack:
        tactics.counterAttack = (CounterAttack)value;
        break;

      case Types.Formation:
        tactics.formation = (Formation)value;
        break;
    }
  }

  public object GetCurrentTacticValue(Types param) {

    Team t = Team.Get(TeamType);
    Tactics tactics = t.GetTactics();

    switch (param) {
      case Types.Mentality:
        return tactics.mentality;
      case Types.PlayStyle:
        return tactics.playerStyle;
      case Types.PlayFocus:
        return tactics.playerFocus;
      case Types.Aggression:
        return tactics.aggression;
      case Types.Offside:
        return tactics.offside;
      case Types.CounterAttack:
        return tactics.counterAttack;
      case Types.Formation:
        return tactics.formation;
    }

    // Reached for Substitution and PlayerSwap, which have no tactic value.
    return null;
  }
}
