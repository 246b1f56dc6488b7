/*
 * Renders one challenge row: a title, reward text, a progress bar and a tick once the challenge is
 * complete. One Set overload builds a placeholder row from a plain index with a fixed target of
 * 10. The other reads a ChallengeProgress and keeps it for the debug toggle, which moves its award
 * status through ChallengeService and updates the debug label.
 */
using System;
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeMatchProgressRow : MonoBehaviour
{
    public UIText UINameText;
    public UIText UIRewardText;
    public Image TickIcon;
    public ChallengeMatchProgressBar ProgressBar;
    public UIText UIDebugStatus;

    /// <summary>
    /// In this placeholder row, the value serves as the label number, the reward base and the
    /// progress out of 10.
    /// </summary>
    public void Set(int value)
    {
        if (UINameText != null)
        {
            UINameText.text = string.Format(Language.Get("CHALLENGE_ITEM"), value.ToString());
        }
        
        if (UIRewardText != null)
        {
            // The reward is value × 1000, with a coins sprite for odd values and cash for even
            // ones; for example, 3 gives the thousands form of 3000 with coins.
            UIRewardText.text = (value * 1000).GetThousandsString() + (value % 2 != 0 ? "<sprite name=\"Coins\">" : "<sprite name=\"Cash\">");
        }
        
        if (ProgressBar != null)
        {
            ProgressBar.Show(value, 10);
        }
        
        if (TickIcon != null)
        {
            TickIcon.gameObject.SetActive(value >= 10);
        }
    }

    ChallengeProgress challengeProgress;
    public void Set(ChallengeProgress item)
    {
        challengeProgress = item;
        if (UIDebugStatus != null)
            UIDebugStatus.text = item.awardStatus.ToString();
        
        if (UINameText != null)
        {
            UINameText.text = item.challengeInfo.title;
        }

        if (UIRewardText != null)
        {
            if (item.challengeInfo.reward != null)
            {
                int a = 0;
                // A reward value that fails to parse leaves a at 0. The coins case prints the raw
                // number, while funds use the thousands format.
                Int32.TryParse(item.challengeInfo.reward.value, out a);
                // Categories not listed leave the reward text unchanged.
                switch(item.challengeInfo.reward.prizeCategory)
                {
                    case PrizeCategory.COINS:
                        UIRewardText.text = a + "<sprite name=\"Coins\">";
                        break;
                    case PrizeCategory.FUNDS:
                        UIRewardText.text = a.GetThousandsString() + "<sprite name=\"Cash\">";
                        break;
                    case PrizeCategory.PLAYERS:
                        UIRewardText.text = Language.Get("REWARD_PLAYER");
                        break;
                    case PrizeCategory.AVATAR:
                        UIRewardText.text = Language.Get("REWARD_AVATAR");
                        break;
                    case PrizeCategory.TEAM_BADGE:
                        UIRewardText.text = Language.Get("REWARD_BADGE");
                        break;
                    case PrizeCategory.TRAINING_POINT_BOOSTS:
                        UIRewardText.text = Language.Get("REWARD_TRAINING_POINTS");
                        break;
                }    
            }
            
            // A reward pack title, when present, overwrites any text set from the single reward
            // above.
            if (item.challengeInfo.rewardPack != null)
            {
                UIRewardText.text = item.challengeInfo.rewardPack.title;
            }
        }
        
        if (ProgressBar != null)
        {
            ProgressBar.Show(item.numberAchieved, item.challengeInfo.requiredValue);
        }
        
        if (TickIcon != null)
        {
            TickIcon.gameObject.SetActive(item.numberAchieved >= item.challengeInfo.requiredValue);
        }
    }
    
    public void DebugToggle()
    {
        // Uses the item stored by the ChallengeProgress overload. PENDING is left as it is, so
        // toggling only moves UNAWARDED to PENDING and AWARDED back to UNAWARDED.
        switch (challengeProgress.awardStatus)
        {
            case AchievementAwardStatus.UNAWARDED:
            {
                SetAchievementPending();
            }
                break;
            case AchievementAwardStatus.PENDING:
                break;
            case AchievementAwardStatus.AWARDED:
            {
                SetAchievementUnawarded();
            }
                break;
        }
    }
    
    public void SetAchievementPending()
    {
        // The local status is set before ChallengeService is told, so the debug label shows the
        // new value.
        challengeProgress.awardStatus = AchievementAwardStatus.PENDING;
        ManualSingleton<ChallengeService>.Instance.SetAchievementPending(challengeProgress);
        if (UIDebugStatus != null)
            UIDebugStatus.text = challengeProgress.awardStatus.ToString();
    }
    
    public void SetAchievementUnawarded()
    {
        challengeProgress.awardStatus = AchievementAwardStatus.UNAWARDED;
        ManualSingleton<ChallengeService>.Instance.SetAchievementUnawarded(challengeProgress);
        if (UIDebugStatus != null)
            UIDebugStatus.text = challengeProgress.awardStatus.ToString();
    }
}
