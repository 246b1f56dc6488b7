/*
 * One post-match card showing a player's training progress bar. SetPlayer computes the bar's end
 * state from the player's training level. With a training-point achievement, the bar starts lower
 * and the table's animation calls AnimPulse and AnimSlider to move it up; otherwise the bar is set
 * directly. ShowShine later reveals the upgrade markers.
 */
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using Renrivan;
using UnityEngine;
using UnityEngine.UI;

public class PostMatchRewardPlayer : MonoBehaviour {
  public PlayerCard card;
  public UIImagePro upgradeSlider;
  public UIText upgradeText;
  public UIImagePro shine;
  public Image canUpgrade;

  private PlayerAchievement achievement;
  private PlayerUpgradeLevel pul;
  private Player player;
  private float endFill;
  private float startPoints;
  private float endPoints;
  private float endMaxPoints;

  /// <summary>
  /// Set when SetPlayer runs on an inactive or disabled card, so the OnEnable that follows doesn't
  /// redo the setup without the achievement.
  /// </summary>
  private bool ignoreFirstEnable;

  public void SetPlayer(Player p, PlayerAchievement a) {
    if(!gameObject.activeInHierarchy || !enabled)
      ignoreFirstEnable = true;

    achievement = a;
    card.SetPlayer(p);
    player = p;

    pul = p.UserPlayer.calcTrainingLevelData(p.BasePlayer);
    endFill = pul.percentToNextLevel;
    startPoints = endPoints = pul.totalPoints;
    endMaxPoints = pul.nextLevelPoints;

    int fullUpgrades = player.UserPlayer.calcTrainingUpgradePointAvailable(player.BasePlayer);
    // When a full upgrade is available, the bar is drawn full, with points and maximum both at the
    // full value.
    if(fullUpgrades > 0) {
      endPoints = SelectedPlayerDialog.CalcFullPoints(pul.currentLevel, player.BasePlayer, player.UserPlayer);
      endMaxPoints = endPoints;
      endFill = 1.0f;
    }

    if(HaveAchievement) {
      // For example, 120 points toward 200 with an increase of 30 starts at 90/200 and ends at
      // 120/200.
      startPoints -= achievement.trainingPointIncrease;
      if(startPoints > endMaxPoints)
        startPoints = endMaxPoints;
      AnimSlider(0f);
    } else {
      upgradeSlider.fillAmount = endFill;
      upgradeText.text = endPoints + "/" + endMaxPoints;
    }
    // Upgrade markers stay hidden until ShowShine runs.
    canUpgrade.gameObject.SetActive(false);
    shine.gameObject.SetActive(false);
  }

  void OnEnable() {
    // A later re-enable redraws the bar statically, with no achievement, and shows the markers.
    if(!ignoreFirstEnable && player != null) {
      SetPlayer(player, null);
      ShowShine();
    }
    ignoreFirstEnable = false;
  }

  private bool HaveAchievement {
    get {
      return achievement != null && achievement.trainingPointIncrease > 0;
    }
  }

  public void AnimPulse(float scale) {
    if(!HaveAchievement)
      return;

    transform.localScale = Vector3.one * scale;
  }

  public void AnimSlider(float ratio) {
    if(!HaveAchievement)
      return;

    float points = Mathf.Lerp(startPoints, endPoints, ratio);
    // At ratio 0.5 in the example above, this gives 105 points, fill 0.525 and the text "105/200".
    float fill = points / endMaxPoints;
    upgradeSlider.fillAmount = fill;
    upgradeText.text = Mathf.FloorToInt(points) + "/" + endMaxPoints;
  }

  public void ShowShine() {
    bool showSparkles = player.UserPlayer.calcTrainingUpgradePointAvailable(player.BasePlayer) > 0;
    canUpgrade.gameObject.SetActive(showSparkles);
    shine.gameObject.SetActive(showSparkles);
  }
}
