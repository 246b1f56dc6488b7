/*
 * Drives the formation tab. It follows the team loader's tactics and the tactic queue, keeps the
 * formation collection's default and selection in step, and shows old, current and queued
 * formation icons. On ApplyChanges it queues the selected formation and animates the result. The
 * Queue and Changed states are fired as animator triggers. While waitingForChange is set, the
 * current icon and the closed-tab selection hold still until OnShowChange releases them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static privivan.MatchSupport.Tactics;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle), typeof(SelectableStyler))]
public class TeamFormationTab : Tab {

  /// <summary>
  /// Current never fires a trigger; the other states fire one named after themselves.
  /// </summary>
  private enum States { Current, Queue, Changed, Cancel }
  private States state = States.Current;

  public Animator queueAnimator;

  public Image oldIcon;
  public Image currentIcon;
  public Image newIcon;

  public Team.Types TeamType;
  public TeamFormationCollection FormationCollection;
  public bool waitingForChange = false;

  public TeamTacticDelta TacticDelta;

  protected override void Start() {
    base.Start();
    if (ManualSingleton<MatchServerConnection>.Exists) {
      // The assigned TacticDelta is cloned only when a match server connection exists. The clone
      // is put first under the collection and replaces the field's value.
      TacticDelta = Object.Instantiate(TacticDelta);
      TacticDelta.transform.SetParent(FormationCollection.transform, false);
      TacticDelta.transform.SetSiblingIndex(0);
    }
    ITeamLoader teamLoader = Team.GetLoader(TeamType);
    teamLoader.OnTacticsUpdated += OnTacticsUpdated;
    // Removing before adding keeps a single subscription, because OnEnable has already added this
    // handler before Start runs.
    TeamTacticQueue.onQueueChanged -= OnTacticsUpdated;
    TeamTacticQueue.onQueueChanged += OnTacticsUpdated;
    if (teamLoader.TacticsAvailable) {
      OnTacticsUpdated();
    }
  }

  private void OnEnable() {
    TeamTacticQueue.onQueueChanged -= OnTacticsUpdated;
    TeamTacticQueue.onQueueChanged += OnTacticsUpdated;
  }

  private void OnDisable() {
    TeamTacticQueue.onQueueChanged -= OnTacticsUpdated;
  }

  private void OnTacticsUpdated() {
    Formation formation = Team.Get(TeamType).GetFormation();
    FormationCollection.Default(formation);
    Sprite formationSprite = TeamFormationSub.GetValueSprite(formation);
    // Changed fires only while queued, once the team's actual formation matches the queued icon
    // and no longer matches the current icon.
    if (state == States.Queue && currentIcon.sprite != formationSprite && newIcon.sprite == formationSprite) {
      SwitchState(States.Changed);
    }
    Toggle toggle = GetComponent<Toggle>();
    // The selection is resynced only while the tab is closed and no change is awaited, so a pick
    // in progress in an open tab is not overwritten.
    if (toggle != null && !toggle.isOn && !waitingForChange) {
      SetSelect();
    }
    Refresh();
  }

  private void SetSelect() {
    object newFormation;
    object oldFormation;
    TeamTacticQueue.GetCurrentState(TeamTacticQueue.Types.Formation, out oldFormation, out newFormation);
    // With nothing queued, the selection falls back to the formation currently in effect.
    if (newFormation == null) {
      newFormation = oldFormation;
    }
    FormationCollection.Select((Formation)newFormation);
    TacticDelta.Set(TeamTacticQueue.Types.Formation, (int)newFormation);
  }

  protected override void OnToggle(bool enabled) {
    // SetSelect runs before the base toggle, so the collection already holds the fresh selection
    // when it is shown.
    if (enabled) {
      SetSelect();
    }
    base.OnToggle(enabled);
    queueAnimator.SetBool("Open", enabled);
  }

  public override void Refresh() {
    FormationCollection.TacticDelta = TacticDelta;
    // Find out our Team data
    Team team = Team.Get(TeamType);
    if (team == null) {
      return;
    }

    // If tactics aren't there yet, don't freak out
    if (!team.TacticsAvailable) {
      return;
    }

    // Update icon, text and styling of the tab
    SelectableStyler selectable = GetComponent<SelectableStyler>();
    Formation formation = team.GetFormation();
    selectable.SetDisplayName(TeamFormationSub.GetValueString(formation));

    // Grab the queued formation from the current queue (if there is one)
    object newFormation;
    object oldFormation;
    TeamTacticQueue.GetCurrentState(TeamTacticQueue.Types.Formation, out oldFormation, out newFormation);

    Sprite original = oldFormation == null ? null : TeamFormationSub.GetValueSprite((Formation)oldFormation);
    Sprite changed = newFormation == null ? null : TeamFormationSub.GetValueSprite((Formation)newFormation);

    if (changed != null && changed != newIcon.sprite) {
      newIcon.sprite = changed;
    }

    // The current icon moves to oldIcon only when no change is awaited, so the previous formation
    // stays visible during the animation.
    if (!waitingForChange && original != null && original != currentIcon.sprite) {
      oldIcon.sprite = currentIcon.sprite;
      currentIcon.sprite = original;
    }

  }

  public void OnShowChange() {
    waitingForChange = false;
    Refresh();
  }

  private void SwitchState(States newState) {
    if (state != newState) {
      state = newState;
      if (state != States.Current) {
        queueAnimator.SetTrigger(state.ToString());
      }
    }
  }

  protected override void ApplyChanges() {
    Team team = Team.Get(TeamType);
    // AddChange reports whether the selected formation was accepted into the queue.
    bool formationValid = TeamTacticQueue.AddChange(TeamTacticQueue.Types.Formation, FormationCollection.subCollection.SelectedValue);

    if (FormationCollection.gameObject.activeInHierarchy) {
      BasicInOutAnimationController smartCloser = FormationCollection.GetComponentInParent<BasicInOutAnimationController>();
      if (smartCloser != null) {
        // A one-second delay matches the one-second flashes below, so the popup closes after they
        // play. A rejected change closes it at once.
        smartCloser.HideDelay = formationValid ? 1f : 0f;
      }

      if (formationValid) {
        FormationCollection.GetSelectedItem().Flash(1f);
        TeamFormationSub ani = FormationCollection.subCollection.GetSelectedItem();
        if (ani) {
          ani.Flash(1f);
        }
        
        object newFormation;
        object oldFormation;
        TeamTacticQueue.GetCurrentState(TeamTacticQueue.Types.Formation, out oldFormation, out newFormation);
        // If the queue still holds a new formation, the tab waits in Queue. Otherwise the change
        // needs no wait and the tab returns to Current.
        if (newFormation != null) {
          waitingForChange = true;
          SwitchState(States.Queue);
        } else {
          waitingForChange = false;
          SwitchState(States.Current);
        }
        Refresh();
      }
    }

    // Outside a match, queued changes are applied immediately.
    if (ManualSingleton<MatchGlobals>.Instance == null) {
      TeamTacticQueue.ApplyChanges();
    }
  }

}
