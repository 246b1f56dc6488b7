/*
 * Builds the pooled list of post-match reward cards for the local team and plays their reward
 * animation. Rebuild pairs each eligible player with its achievement and reports earned training
 * points once. DoRewards then pulses every card, animates the bars, makes the list interactable
 * and starts the shine. After that, Update scrolls a shader value on the shine material every
 * frame.
 */
using privivan.MatchSupport;
using static privivan.MatchSupport.Tactics;
using System.Collections;
using UnityEngine;

public class PostMatchRewardPlayersTable : PooledList<PostMatchRewardPlayer> {
  public PostMatchRewardPlayer Prefab;
  public Material shine;
  public float pulseSize = 0.2f;
  public float pulseDuration = 0.5f;
  public float sliderDuration = 1.5f;
  public float shineStart = 2.9f;
  public float shineEnd = -1.0f;
  public float shineSpeed = 0.5f;

  private bool shining;
  private int shineShaderID;
  private float shineTime;

  private CanvasGroup group;
  private bool analyticsDone;


  protected override PostMatchRewardPlayer GetPrefab() {
    return Prefab;
  }

  void Start() {
    shining = false;
    group = GetComponent<CanvasGroup>();
    // Kept non-interactable until DoRewards has finished.
    group.interactable = false;
    // Caches the shader property ID and resets the material's scroll to its start.
    shineShaderID = Shader.PropertyToID("_scroll");
    shine.SetFloat(shineShaderID, shineStart);
    RequestRebuild();
  }

  protected override void Rebuild() {
    DiscardAll();

    MatchOutcome outcome = ManualSingleton<MatchEvents>.Instance.MatchOutcome;

    foreach(Player p in ManualSingleton<LocalTeamLoader>.Instance.Team.Players) {
      // Only players with base, user and match data get a card.
      if(p.BasePlayerAvailable == false)
        continue;

      if(p.UserPlayerAvailable == false)
        continue;

      if(p.MatchPlayerAvailable == false)
        continue;

      PostMatchRewardPlayer item = NextPooledItem();
      PlayerAchievement achievement = null;
      int improv = 0;

      // The first achievement whose player ID matches is used; without one, the card gets null and
      // the analytics report 0 points.
      foreach(var a in outcome.playerAchievements) {
        if(a.teamPlayerID == p.GetID()) {
          achievement = a;
          improv = achievement.trainingPointIncrease;
          break;
        }
      }

      // The flag is set only after the whole loop, so every player of the first rebuild is
      // reported and later rebuilds report none.
      if(!analyticsDone) {
        PlayerDepth depth = PlayerDepth.GK;

        // Positions not listed keep the GK default.
        switch(p.GetCurrentPosition()) {
          case Tactics.PlayerPosition.GK:
            depth = PlayerDepth.GK;
            break;
          case Tactics.PlayerPosition.DML:
          case Tactics.PlayerPosition.DMR:
          case Tactics.PlayerPosition.DMC:
            depth = PlayerDepth.DM;
            break;
          case Tactics.PlayerPosition.DL:
          case Tactics.PlayerPosition.DR:
          case Tactics.PlayerPosition.DC:
            depth = PlayerDepth.DEF;
            break;
          case Tactics.PlayerPosition.AML:
          case Tactics.PlayerPosition.AMR:
          case Tactics.PlayerPosition.AMC:
            depth = PlayerDepth.WIDEMID;
            break;
          case Tactics.PlayerPosition.ML:
          case Tactics.PlayerPosition.MR:
          case Tactics.PlayerPosition.MC:
            depth = PlayerDepth.MID;
            break;
          case Tactics.PlayerPosition.FL:
          case Tactics.PlayerPosition.FR:
          case Tactics.PlayerPosition.FC:
            depth = PlayerDepth.F;
            break;
        }

        Checkpoint.Training("Training_PointsEarned", depth.ToString(), improv);
      }

      item.SetPlayer(p, achievement);
    }

    analyticsDone = true;
  }

  public void DoRewards() {
    StartCoroutine(DoRewardCoRoutine());
  }

  private IEnumerator DoRewardCoRoutine() {
    float t = 0.0f;
    // WaitForEndOfFrame yields before each step, so the first change comes a frame later; t is
    // clamped so the final step hits the end values exactly.
    while(t < 1.0f) {
      yield return new WaitForEndOfFrame();
      t += Time.deltaTime / pulseDuration;
      if(t > 1.0f)
        t = 1.0f;

      // A single sine bump: with the default pulseSize, scale rises to 1.2 at t 0.5 and returns to
      // 1 at t 1.
      float scale = 1.0f + Mathf.Sin(t * Mathf.PI) * pulseSize;

      foreach(var c in GetUsedObjects())
        c.AnimPulse(scale);
    }

    t = 0.0f;
    while(t < 1.0f) {
      yield return new WaitForEndOfFrame();
      t += Time.deltaTime * sliderDuration;
      if(t > 1.0f)
        t = 1.0f;

      foreach(var c in GetUsedObjects())
        c.AnimSlider(t);
    }

    // The list becomes interactable and starts shining only after both phases.
    group.interactable = true;

    shining = true;
    UpdateShine();
  }

  void OnEnable() {
    // Re-applies the markers if the list is enabled again after the rewards ran; before that,
    // shining is false and nothing happens.
    UpdateShine();
  }

  private void UpdateShine() {
    if(shining) {
      foreach(var c in GetUsedObjects())
        c.ShowShine();
    }
  }

  public void Update() {
    if(shining) {
      // shineTime wraps in [0, 1), so the value sweeps from shineStart to shineEnd and then jumps
      // back; with shineSpeed 0.5, one sweep takes 2 seconds. Setting the float on the material
      // changes every graphic that uses it.
      shineTime = (shineTime + Time.deltaTime * shineSpeed) % 1.0f;
      shine.SetFloat(shineShaderID, Mathf.Lerp(shineStart, shineEnd, shineTime));
    }
  }
}
