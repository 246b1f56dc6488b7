/*
 * Loads the local user's team once the user is logged in, either at Start or when a later register
 * or login success event fires. It subscribes to those events again after each scene load, except
 * in waiting scenes.
 */
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.UI;


public class LocalTeamLoader : TeamLoader<LocalTeamLoader> {

  private void Start() {
    RegisterEvents();

    if (GameGlobals.Instance.IsLoggedIn) {
      LoadActiveTeam();
    }
  }


  protected override void OnLevelWasLoaded(int level) {
    base.OnLevelWasLoaded(level);

    if (Scenes.IsWaiting(level)) return;

    RegisterEvents();
  }


  private void RegisterEvents() {
    GameGlobals.Instance.OnRegisterSuccess += LoadActiveTeam;
    GameGlobals.Instance.OnLoginSuccess += LoadActiveTeam;
  }


  private void LoadActiveTeam() {
    SelectTeam(Team.RequestTeam(GameGlobals.Instance.LocalUser, null));
  }
}
