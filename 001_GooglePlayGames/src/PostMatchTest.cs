/*
 * Editor-only harness for the post-match screens. When no MatchEvents exists yet, it creates
 * MatchEvents with MatchGlobals and MatchServerConnection on the same object, then waits for the
 * local team's players. Once they are available, it builds a sample MatchOutcome and passes it to
 * MatchEvents.UpdateResults. Each list in that outcome holds one default-constructed entry and one
 * entry tied to the local user or team. NewLevelAchievement and the other New methods return
 * further sample entries with fixed amounts.
 */
using System.Collections.Generic;
using privivan.MatchSupport;
using UnityEngine;

public class PostMatchTest : MonoBehaviour
{
    private void Awake()
    {
        if (!Application.isEditor) { return; }
        // An existing MatchEvents means a real match flow is present, so no test data is injected.
        if (MatchEvents.Exists) { return; }

        // The three go on one object, as MatchGlobals and MatchServerConnection look up their
        // MatchEvents beside them.
        if (MatchEvents.Instance == null) { MatchEvents.Create(); }
        if (MatchGlobals.Instance == null) { MatchEvents.Instance.gameObject.AddComponent<MatchGlobals>(); }
        if (MatchServerConnection.Instance == null) { MatchEvents.Instance.gameObject.AddComponent<MatchServerConnection>(); }

        // Subscribes first, then calls directly if players are already loaded, so the test data is
        // sent whether the players arrive before or after Awake.
        LocalTeamLoader.Instance.OnUserPlayersUpdated += ShowTestResults;
        if (LocalTeamLoader.Instance.UserPlayersAvailable)
        {
            ShowTestResults();
        }
    }

    private void ShowTestResults()
    {
        // Unsubscribes at once so the sample outcome is sent only once, even if the players update
        // again.
        LocalTeamLoader.Instance.OnUserPlayersUpdated -= ShowTestResults;
        MatchOutcome outcome = new MatchOutcome();

        // These entries keep default values; only the entries added below carry the local user,
        // team or player ids.
        outcome.levelAchievements = new List<LevelAchievement>{new privivan.MatchSupport.LevelAchievement()};
        outcome.matchAchievements = new List<MatchAchievement>{new privivan.MatchSupport.MatchAchievement()};
        outcome.playerAchievements = new List<PlayerAchievement>{new privivan.MatchSupport.PlayerAchievement()};
        outcome.userAchievements = new List<UserAchievement>{new privivan.MatchSupport.UserAchievement()};
        outcome.wagerOutcomes = new List<privivan.MatchSupport.WagerOutcome>{new privivan.MatchSupport.WagerOutcome()};
        
        // In the reward table, this level entry yields two rows, 1000 coins and 1000 funds, and
        // the wager entry yields a third row of 1000 funds.
        outcome.levelAchievements.Add(new LevelAchievement{userID = GameGlobals.Instance.LocalUser.id,  coinsEarned = 1000, fundsEarned = 1000, rankReached = 99});
        outcome.matchAchievements.Add(new MatchAchievement{userTeamID = LocalTeamLoader.Instance.Team.ActiveUserTeam.id, earnedAcheivement = new PRIVIVANAchievement(){ achievementName = "MatchAchievement"}});
        // Reads Players[0], so the local team needs at least one player.
        outcome.playerAchievements.Add(new PlayerAchievement{teamPlayerID = LocalTeamLoader.Instance.Team.Players[0].GetID(), trainingPointIncrease = 4});
        outcome.userAchievements.Add(new UserAchievement{userID = GameGlobals.Instance.LocalUser.id, earnedAcheivement = new PRIVIVANAchievement(){ achievementName = "UserAchievement"}});
        outcome.wagerOutcomes.Add(new WagerOutcome{userID = GameGlobals.Instance.LocalUser.id, fundsEarned = 1000});
        
        MatchEvents.Instance.UpdateResults(outcome);
    }

    private LevelAchievement NewLevelAchievement()
    {
        // Sample level reward of 500 coins, 10 funds and rank 3, with no user id set.
        LevelAchievement item = new LevelAchievement();
        item.coinsEarned = 500;
        item.fundsEarned = 10;
        item.rankReached = 3;
        return item;
    }

    private MatchAchievement NewMatchAchievement()
    {
        MatchAchievement item = new MatchAchievement();
        item.earnedAcheivement = new PRIVIVANAchievement();
        item.earnedAcheivement.coinsEarned = 500;
        item.earnedAcheivement.fundsEarned = 10;
        item.earnedAcheivement.achievementName = "Test MatchAchievement";
        return item;
    }
    
    private PlayerAchievement NewPlayerAchievement()
    {
        // Only the training point increase is set, with no player id.
        PlayerAchievement item = new PlayerAchievement();
        item.trainingPointIncrease = 4;
        return item;
    }
    
    private UserAchievement NewUserAchievement()
    {
        UserAchievement item = new UserAchievement();
        item.earnedAcheivement = new PRIVIVANAchievement();
        item.earnedAcheivement.coinsEarned = 500;
        item.earnedAcheivement.fundsEarned = 10;
        item.earnedAcheivement.achievementName = "Test UserAchievement";
        return item;
    }
}
