/*
 * Singleton base that wraps one Team and re-raises that team's update events through its own
 * events. Subscribers attach to the loader once and keep working when SelectTeam swaps the team.
 * Each availability property is false while no team is set. SelectTeam moves the forwarding
 * handlers to the new team and replays the events whose data is already available. Scene loads
 * either clear the subscriber lists or re-attach the handlers.
 */
using UnityEngine;

/// <summary>
/// T is the concrete subclass itself, which lets the ManualSingleton base be typed per loader.
/// </summary>
public class TeamLoader<T> : ManualSingleton<T>, ITeamLoader where T:TeamLoader<T> {

  public string Name {
    // Returns the runtime type's name, so each subclass reports its own name.
    get { return GetType().Name; }
  }
  public bool UserAvailable {
    get { return team != null && team.UserAvailable; }
  }
  public bool UserTeamsAvailable {
    get { return team != null && team.UserTeamsAvailable; }
  }
  public bool ActiveUserTeamAvailable {
    get { return team != null && team.ActiveUserTeamAvailable; }
  }
  public bool MatchTeamAvailable {
    get { return team != null && team.MatchTeamAvailable; }
  }
  public bool BasePlayersAvailable {
    get { return team != null && team.BasePlayersAvailable; }
  }
  public bool UserPlayersAvailable {
    get { return team != null && team.UserPlayersAvailable; }
  }
  public bool MatchPlayersAvailable {
    get { return team != null && team.MatchPlayersAvailable; }
  }
  public bool TacticsAvailable {
    get { return team != null && team.TacticsAvailable; }
  }
  public Team Team {
    get { return this.team; }
  }

  protected Team team;

  public event System.Action OnTeamSelected;
  public event System.Action OnUserUpdated;
  public event System.Action OnUserTeamsUpdated;
  public event System.Action OnMatchTeamUpdated;
  public event System.Action OnBasePlayersUpdated;
  public event System.Action OnUserPlayersUpdated;
  public event System.Action OnMatchPlayersUpdated;
  public event System.Action OnTacticsUpdated;
  public event System.Action OnRegistrationUpdated;

  /// <summary>
  /// A waiting scene drops every subscriber list except OnTeamSelected and OnRegistrationUpdated,
  /// and clears the team's own events. Any other scene re-attaches the handlers; deregistering
  /// first prevents double forwarding.
  /// </summary>
  protected virtual void OnLevelWasLoaded(int level) {
    if (Scenes.IsWaiting(level)) {
      OnUserUpdated = null;
      OnUserTeamsUpdated = null;
      OnMatchTeamUpdated = null;
      OnBasePlayersUpdated = null;
      OnUserPlayersUpdated = null;
      OnMatchPlayersUpdated = null;
      OnTacticsUpdated = null;
      if (this.Team != null) {
        this.Team.ClearEvents();
      }
    } else {
      DeregisterTeamEvents();
      RegisterTeamEvents();
    }
  }

  /// <summary>
  /// Does nothing when no team is selected.
  /// </summary>
  private void RegisterTeamEvents() {
    if (team == null) {
      return;
    }
    team.OnUserUpdated += PushOnUserUpdated;
    team.OnUserTeamsUpdated += PushOnUserTeamUpdated;
    team.OnMatchTeamUpdated += PushOnMatchTeamUpdated;
    team.OnBasePlayersUpdated += PushOnBasePlayersUpdated;
    team.OnUserPlayersUpdated += PushOnUserPlayersUpdated;
    team.OnMatchPlayersUpdated += PushOnMatchPlayersUpdated;
    team.OnTacticsUpdated += PushOnTacticsUpdated;
    team.OnRegistrationUpdated += PushOnRegistrationUpdated;
  }

  private void DeregisterTeamEvents() {
    if (team == null) {
      return;
    }
    team.OnUserUpdated -= PushOnUserUpdated;
    team.OnUserTeamsUpdated -= PushOnUserTeamUpdated;
    team.OnMatchTeamUpdated -= PushOnMatchTeamUpdated;
    team.OnBasePlayersUpdated -= PushOnBasePlayersUpdated;
    team.OnUserPlayersUpdated -= PushOnUserPlayersUpdated;
    team.OnMatchPlayersUpdated -= PushOnMatchPlayersUpdated;
    team.OnTacticsUpdated -= PushOnTacticsUpdated;
    team.OnRegistrationUpdated -= PushOnRegistrationUpdated;
  }

  public void SelectTeam(Team team) {
    // Reselecting the same team only raises OnTeamSelected and replays no data events.
    if (team == this.team) {
      if (OnTeamSelected != null) {
        OnTeamSelected();
      }
      return;
    }

    // Handlers are removed from the old team before it is replaced, so it stops forwarding to this
    // loader.
    if (this.team != null) {
      DeregisterTeamEvents();
    }

    this.team = team;

    if (this.team == null) {
      if (OnTeamSelected != null) {
        OnTeamSelected();
      }
      return;
    }

    RegisterTeamEvents();

    // Replay order is user, user teams, base players, user players, match players, match team,
    // then tactics. Only events whose data is available fire. OnTeamSelected and
    // OnRegistrationUpdated follow in every case.
    if (team.UserAvailable && OnUserUpdated != null) {
      OnUserUpdated();
    }
    if (team.UserTeamsAvailable && OnUserTeamsUpdated != null) {
      OnUserTeamsUpdated();
    }
    if (team.BasePlayersAvailable && OnBasePlayersUpdated != null) {
      OnBasePlayersUpdated();
    }
    if (team.UserPlayersAvailable && OnUserPlayersUpdated != null) {
      OnUserPlayersUpdated();
    }
    if (team.MatchPlayersAvailable && OnMatchPlayersUpdated != null) {
      OnMatchPlayersUpdated();
    }
    if (team.MatchTeamAvailable && OnMatchTeamUpdated != null) {
      OnMatchTeamUpdated();
    }
    if (team.TacticsAvailable && OnTacticsUpdated != null) {
      OnTacticsUpdated();
    }
    if (OnTeamSelected != null) {
      OnTeamSelected();
    }
    if (OnRegistrationUpdated != null) {
      OnRegistrationUpdated();
    }
  }

  /// <summary>
  /// Drops the team without raising any event.
  /// </summary>
  public void Clear() {
    DeregisterTeamEvents();
    team = null;
  }

  private void PushOnTeamSelected() {
    if (OnTeamSelected != null) {
      OnTeamSelected();
    }
  }

  private void PushOnUserUpdated() {
    if (OnUserUpdated != null) {
      OnUserUpdated();
    }
  }

  private void PushOnUserTeamUpdated() {
    if (OnUserTeamsUpdated != null) {
      OnUserTeamsUpdated();
    }
  }

  private void PushOnMatchTeamUpdated() {
    if (OnMatchTeamUpdated != null) {
      OnMatchTeamUpdated();
    }
  }

  private void PushOnBasePlayersUpdated() {
    if (OnBasePlayersUpdated != null) {
      OnBasePlayersUpdated();
    }
  }

  private void PushOnUserPlayersUpdated() {
    if (OnUserPlayersUpdated != null) {
      OnUserPlayersUpdated();
    }
  }

  private void PushOnMatchPlayersUpdated() {
    if (OnMatchPlayersUpdated != null) {
      // The subscriber list is logged before the handlers are invoked.
      NetworkedTypeExtensions.LogInvocationList(OnMatchPlayersUpdated);
      OnMatchPlayersUpdated();
    }
  }

  private void PushOnTacticsUpdated() {
    if (OnTacticsUpdated != null) {
      OnTacticsUpdated();
    }
  }

  private void PushOnRegistrationUpdated() {
    if (OnRegistrationUpdated != null) {
      OnRegistrationUpdated();
    }
  }

}
