/*
 * A toggle tab for one tactic category of a team. It shows the previous, active and queued tactic
 * icons and drives a queue animator as changes are queued and take effect. Start may clone a
 * TacticDelta under the tactic collection, then subscribes to the team's tactic updates and to the
 * static TeamTacticQueue change event. OnTacticsUpdated, OnShowChange and ApplyChanges all end in
 * Refresh, which reads the active and queued states for this tab's Value from TeamTacticQueue.
 * While waitingForChange is set, the current icon is held until OnShowChange clears it.
 */
using System;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class TeamTacticTab : Tab
{
    /// <summary>
    /// Every name except Current is also used as an animator trigger name by SwitchState.
    /// </summary>
    enum States
    {
        Current,
        Queue,
        Changed,
        Cancel,
    }

    States state;

    public Animator queueAnimator;
    public Image oldIcon;
    public Image currentIcon;
    public Image newIcon;

    public Team.Types TeamType;
    public TeamTacticCollection TacticCollection;
    public TeamTacticDelta TacticDelta;

    /// <summary>
    /// Set once a change is queued. It stops Refresh from swapping in a new active icon and stops
    /// OnTacticsUpdated from resetting the selection.
    /// </summary>
    public bool waitingForChange = false;

    protected override void Start()
    {
        base.Start();
        if (ManualSingleton<MatchServerConnection>.Exists)
        {
            // When a match server connection exists, the prefab reference is replaced by a fresh
            // instance placed first under the collection.
            TacticDelta = Instantiate(TacticDelta);
            TacticDelta.transform.SetParent(TacticCollection.transform, false);
            TacticDelta.transform.SetSiblingIndex(0);
        }

        var moti = GetComponentInChildren<MatchPointOfInterest>();
        if (moti != null)
        {
            // Assumes the tactic actions follow TACTICS_0 in the same order as
            // TeamTacticQueue.Types, e.g. Types value 2 maps to TACTICS_0 + 2.
            moti.Type = (BattleSyncNotice.VIEWABLE_ACTION)((int)BattleSyncNotice.VIEWABLE_ACTION.TACTICS_0 + (int)((TeamTacticQueue.Types)Value));
        }

        var team = Team.GetLoader(TeamType);
        team.OnTacticsUpdated += OnTacticsUpdated;
        // Removing the handler before adding it leaves one subscription, because OnEnable may
        // already have added it to this static event.
        TeamTacticQueue.onQueueChanged -= OnTacticsUpdated;
        TeamTacticQueue.onQueueChanged += OnTacticsUpdated;
        // If tactics are already loaded, the tab is filled now instead of waiting for the event.
        if (team.TacticsAvailable) OnTacticsUpdated();
    }


    void OnEnable()
    {
        TeamTacticQueue.onQueueChanged -= OnTacticsUpdated;
        TeamTacticQueue.onQueueChanged += OnTacticsUpdated;
    }

    void OnDisable()
    {
        TeamTacticQueue.onQueueChanged -= OnTacticsUpdated;
    }


    private void OnTacticsUpdated()
    {
        var teamTactic = GetDisplayValue(Team.Get(TeamType).GetTactics());

        TacticCollection.Default(teamTactic);

        Sprite valueSprite = teamTactic == null ? null : TeamTactic.GetValueSprite(teamTactic);

        // A queued tab moves to Changed once the team's tactic icon matches the queued icon and no
        // longer matches the current one.
        if (state == States.Queue)
        {
            if (currentIcon.sprite != valueSprite && newIcon.sprite == valueSprite)
                SwitchState(States.Changed);
        }
        
        var toggle = GetComponent<Toggle>();
        // Re-syncs the selection only on tabs that are closed and have no pending change, so an
        // open tab keeps the user's choice.
        if(toggle && !toggle.isOn && !waitingForChange)
        {
            SetSelect();
        }

        Refresh();
    }

    private void SetSelect()
    {
        object activeState, queuedState;
        TeamTacticQueue.GetCurrentState((TeamTacticQueue.Types)Value, out activeState, out queuedState);
        // With nothing queued, the active value is selected instead.
        if (queuedState == null) queuedState = activeState;

        TacticCollection.Select(queuedState);
        TacticDelta.Set((TeamTacticQueue.Types)Value, (int)queuedState);
    }

    protected override void OnToggle(bool enabled)
    {
        if (enabled)
            SetSelect();

        base.OnToggle(enabled);
        // Opens or closes the queue panel animation together with the toggle.
        queueAnimator.SetBool("Open", enabled);
    }

    public override void Refresh()
    {
        TacticCollection.SetTacticType((TeamTacticQueue.Types)Value);
        TacticCollection.TacticDelta = TacticDelta;

        var team = Team.Get(TeamType);
        if (team == null)
            return;

        if (!team.TacticsAvailable)
            return;

        var styler = GetComponent<SelectableStyler>();
        styler.SetDisplayName(TacticCollection.GetDisplayName());
        
        object activeState, queuedState;
        TeamTacticQueue.GetCurrentState((TeamTacticQueue.Types)Value, out activeState, out queuedState);

        Sprite activeSprite = activeState == null ? null : TeamTactic.GetValueSprite(activeState);
        Sprite queuedSprite = queuedState == null ? null : TeamTactic.GetValueSprite(queuedState);

        // A null queued sprite leaves the new icon unchanged.
        if (queuedSprite != null && queuedSprite != newIcon.sprite)
        {
            newIcon.sprite = queuedSprite;
        }

        if(!waitingForChange)
        {
            // The outgoing current icon moves to oldIcon, so one step of history stays visible.
            if(activeSprite != null && activeSprite != currentIcon.sprite)
            {
                oldIcon.sprite = currentIcon.sprite;
                currentIcon.sprite = activeSprite;
            }
        }
    }

    /// <summary>
    /// Clears the hold so that this Refresh can show the new active icon.
    /// </summary>
    public void OnShowChange()
    {
        waitingForChange = false;
        Refresh();
    }

    void SwitchState(States newState)
    {
        Debug.LogError("Switch state " + newState + ", " + state);
        // Repeated requests for the same state are ignored, and entering Current fires no trigger.
        if (state != newState)
        {
            state = newState;

            if (state != States.Current)
            {
                queueAnimator.SetTrigger(state.ToString());
            }
        }
    }

    object GetDisplayValue(Tactics tactics)
    {
        switch (((TeamTacticQueue.Types)Value))
        {
            case TeamTacticQueue.Types.Mentality: return (tactics.mentality);
            case TeamTacticQueue.Types.PlayStyle: return (tactics.playerStyle);
            case TeamTacticQueue.Types.PlayFocus: return (tactics.playerFocus);
            case TeamTacticQueue.Types.Aggression: return (tactics.aggression);
            case TeamTacticQueue.Types.Offside: return (tactics.offside);
            case TeamTacticQueue.Types.CounterAttack: return (tactics.counterAttack);
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Only the local team can be edited. If the change is accepted and the collection is visible,
    /// the popup's HideDelay becomes 1 instead of 0 and the collection flashes. The tab then enters
    /// Queue when a value is now queued, or Cancel when the change left nothing queued.
    /// </summary>
    protected override void ApplyChanges()
    {
        if (TacticCollection.SelectedValue == null) return;

        if (TeamType != Team.Types.Local)
        {
            Debug.LogError("Editing of non local team not curently supported.");
            return;
        }

        bool changed = TeamTacticQueue.AddChange(TacticCollection.GetType(), TacticCollection.SelectedValue);

        if (TacticCollection.gameObject.activeInHierarchy)
        {
            var popup = TacticCollection.GetComponentInParent<BasicInOutAnimationController>();
            if (popup != null)
                popup.HideDelay = changed ? 1 : 0;

            if (changed)
            {
                TacticCollection.Flash(1f);
                
                object activeState, queuedState;
                TeamTacticQueue.GetCurrentState((TeamTacticQueue.Types)Value, out activeState, out queuedState);

                if (queuedState != null)
                {
                    waitingForChange = true;
                    SwitchState(States.Queue);
                }
                else
                {
                    waitingForChange = false;
                    SwitchState(States.Cancel);
                }

                Refresh();
            }
        }

        // Outside a match, when no MatchGlobals instance exists, queued changes are applied at
        // once.
        if (ManualSingleton<MatchGlobals>.Instance == null)
        {
            TeamTacticQueue.ApplyChanges();
        }
    }
}
