/*
 * Plays the post-match reward sequence for the local user. Start subscribes to the outcome event
 * and, if an outcome is already there, asks for a rebuild at once; Rebuild starts RewardAnimation
 * only when none is running. RewardAnimation waits two seconds, then walks the level, match, user
 * and wager results that belong to the local user or team. For each positive coin or fund amount
 * it adds a pooled row and waits for it to animate while the two total rows count up. It ends by
 * calling the players table and clearing its coroutine field, which also stops the scrollbar
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using privivan.MatchSupport;

public class PostMatchRewardTable : PooledList<PostMatchRewardRow>
{
    public PostMatchRewardRow Prefab;
    public PostMatchRewardPlayersTable RewardPlayersTable;

    public Sprite CoinsIcon;
    public Sprite FundsIcon;
    public Sprite RankUpIcon;

    public Scrollbar Scrollbar;

    public PostMatchRewardRow TotalCoins;
    public PostMatchRewardRow TotalFunds;

    private const float Delay = 2f;

    /// <summary>
    /// Static flag set in Start and cleared in OnDestroy, readable without a reference to this
    /// table.
    /// </summary>
    public static bool isVisible;

    private Coroutine rewardAnimationCoroutine;
    private int currentCoinsTotal = 0;
    private int currentFundsTotal = 0;
    
    public void OnDestroy() {
		isVisible = false;
	}

    protected override PostMatchRewardRow GetPrefab()
    {
        return Prefab;
    }

    private void Start()
    {
        isVisible = true;
        MatchEvents.Instance.OnOutcomeReceived += RequestRebuild;
        if (MatchEvents.Instance.OutcomeAvailable)
        {
            RequestRebuild();
        }
    }

    protected override void Rebuild()
    {
        // The field is cleared only at the end of RewardAnimation, so outcome events that arrive
        // mid-sequence do not start a second pass.
        if (rewardAnimationCoroutine == null)
        {
            rewardAnimationCoroutine = StartCoroutine(RewardAnimation());
        }
    }

    private IEnumerator RewardAnimation ()
    {
        yield return new WaitForSeconds(Delay);

        // MatchEvents may be gone after the two-second wait, in which case no rows are added.
        if (!MatchEvents.Exists) { yield break; }

        // Totals restart from zero so each pass counts up from nothing.
        currentCoinsTotal = 0;
        currentFundsTotal = 0;

        if (Scrollbar != null)
        {
            StartCoroutine(ScrollbarAnimation());
        }

        MatchOutcome outcome = MatchEvents.Instance.MatchOutcome;
        foreach (LevelAchievement achievement in outcome.levelAchievements)
        {
            if (achievement.userID != GameGlobals.Instance.LocalUser.id) { continue; }

            string rankupText = string.Format(Language.Get("RANK_UP_LEVEL"), achievement.rankReached);
            if (achievement.coinsEarned > 0) {
                // Coins and funds become two separate rows, and yielding on each row makes them
                // appear one after another.
                yield return AddItem(rankupText, achievement.coinsEarned, 0, CoinsIcon);
            }
            if (achievement.fundsEarned > 0){
                yield return AddItem(rankupText, 0, achievement.fundsEarned, FundsIcon);
            }
        }

        foreach (MatchAchievement awt in outcome.matchAchievements)
        {
            // Match achievements are matched by the active user team id, not by the user id that
            // the other three lists use.
            if (awt.userTeamID != LocalTeamLoader.Instance.Team.ActiveUserTeam.id) { continue; }
            PRIVIVANAchievement achievement = awt.earnedAcheivement;

            if (achievement.coinsEarned > 0) {
                yield return AddItem(achievement.achievementName, achievement.coinsEarned, 0, CoinsIcon);
            }
            if (achievement.fundsEarned > 0){
                yield return AddItem(achievement.achievementName, 0, achievement.fundsEarned, FundsIcon);
            }
        }

        foreach (UserAchievement uat in outcome.userAchievements)
        {
            if (uat.userID != GameGlobals.Instance.LocalUser.id) { continue; }
            PRIVIVANAchievement achievement = uat.earnedAcheivement;

            if (achievement.coinsEarned > 0) {
                yield return AddItem(achievement.achievementName, achievement.coinsEarned, 0, CoinsIcon);
            }
            if (achievement.fundsEarned > 0){
                yield return AddItem(achievement.achievementName, 0, achievement.fundsEarned, FundsIcon);
            }
        }
        
        foreach (WagerOutcome outcomeWager in outcome.wagerOutcomes)
        {
            if (outcomeWager.userID != GameGlobals.Instance.LocalUser.id) { continue; }

            if (outcomeWager.fundsEarned > 0){
                yield return AddItem(Language.Get("POSTMATCH_WAGER"), 0, outcomeWager.fundsEarned, FundsIcon);
            }
        }

        RewardPlayersTable.DoRewards();

        rewardAnimationCoroutine = null;
    }

    /// <summary>
    /// Both totals start counting before the row is shown. With a coin total of 1000 and coins 500,
    /// the coin row counts from 1000 to 1500 while the fund row, given 0, does not move. Callers
    /// pass one of coins or funds as zero, so the row amount coins + funds is that single value.
    /// </summary>
    private Coroutine AddItem(string name, int coins, int funds, Sprite icon)
    {
        TotalCoins.CountUp(currentCoinsTotal, currentCoinsTotal + coins);
        TotalFunds.CountUp(currentFundsTotal, currentFundsTotal + funds);

        currentCoinsTotal += coins;
        currentFundsTotal += funds;

        PostMatchRewardRow row = NextPooledItem();
        return row.Show(name, coins + funds, icon);
    }

    private IEnumerator ScrollbarAnimation ()
    {
        while (rewardAnimationCoroutine != null)
        {
            // Moves the scrollbar one full unit per second and stops when RewardAnimation clears
            // its field.
            Scrollbar.value -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
