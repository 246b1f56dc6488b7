using privivan.gameLobbyLib;
using privivan.MatchSupport;
using static privivan.MatchSupport.MatchRules;
using static privivan.MatchSupport.Tactics;
using UnityEngine;

/// <summary>
/// Wraps up to three views of one player: base data, user-team data and match data. In-match state
/// is preferred when MatchGlobals exists.
/// </summary>
public class Player
{
    #region Accessors
    public BasePlayer BasePlayer { get; private set; }

    public TeamPlayer UserPlayer { get; private set; }

    public MatchPlayer MatchPlayer { get; private set; }

    public bool BasePlayerAvailable
    {
        get { return BasePlayer != null; }
    }

    public bool UserPlayerAvailable
    {
        get { return UserPlayer != null; }
    }

    public bool MatchPlayerAvailable
    {
        get { return MatchPlayer != null; }
    }

    public bool IsDirty { get; private set; }

    public void SetDirty()
    {
        IsDirty = true;
    }

    #endregion

    #region Public Methods
    public void SetBasePlayer(BasePlayer basePlayer)
    {
        BasePlayer = basePlayer;
    }

    public void SetUserPlayer(TeamPlayer userPlayer)
    {
        UserPlayer = userPlayer;
    }

    public void SetMatchPlayer(MatchPlayer matchPlayer)
    {
        MatchPlayer = matchPlayer;
        // The fitness is truncated to int, so 87.6 gives 87. This throws if matchPlayer is null.
        MatchPlayer.playerStats.matchFitness = (int)matchPlayer.currentFitness;
    }

    public void ClearMatchPlayer()
    {
        MatchPlayer = null;
    }

    /// <summary>
    /// Grabs the current position of a player. If in a match instance, the position could be slightly different from the remote team.
    /// </summary>
    /// <returns></returns>
    public Tactics.PlayerPosition GetCurrentPosition()
    {
        // Unlike the getters below, this does not check availability, so the chosen view must be
        // set.
        if (ManualSingleton<MatchGlobals>.Exists)
        {
            return MatchPlayer.currentPosition;
        }
       
            return UserPlayer.currentPosition;
        
    }

    /// <summary>
    /// Returns a predictable Player ID for the player instance
    /// </summary>
    /// <returns></returns>
    public int GetID()
    {
        // When MatchGlobals exists but no MatchPlayer is set, this falls back to the UserPlayer.
        // -1 means neither is available.
        if (ManualSingleton<MatchGlobals>.Exists && MatchPlayerAvailable)
        {
            return MatchPlayer.teamPlayerID;
        }
        else if(UserPlayerAvailable)
        {
            return UserPlayer.teamPlayerID;
        }

        return -1;
    }

    /// <summary>
    /// Grabs the current position index of a player. If in a match instance, the match player's index is used.
    /// </summary>
    /// <returns></returns>
    public int GetPositionIndex()
    {
        if (ManualSingleton<MatchGlobals>.Exists && MatchPlayerAvailable)
        {
            return MatchPlayer.positionIndex;            
        }
        else if(UserPlayerAvailable)
        {
            return UserPlayer.positionIndex;
        }

        return -1;
    }

    /// <summary>
    /// Grabs the current status of a player. This may include fatigue problems or sending the player off.
    /// </summary>
    /// <returns></returns>
    public MatchPlayer.PlayerStatus GetPlayerStatus()
    {
        if (ManualSingleton<MatchGlobals>.Exists && MatchPlayerAvailable)
        {
            return MatchPlayer.playerStatus;
        }
        else if(UserPlayerAvailable)
        {
            return UserPlayer.status;
        }
        return MatchPlayer.PlayerStatus.NotInMatchSquad;
    }

    /// <summary>
    /// Grabs the player's current match fitness. This will only be effective if you are in the cycle of
    /// a match instance.
    /// </summary>
    /// <returns></returns>
    public float GetCurrentFitness()
    {
        if (ManualSingleton<MatchGlobals>.Exists && MatchPlayerAvailable)
        {
            return MatchPlayer.playerStats.matchFitness;
        }
        else if(UserPlayerAvailable)
        {
            return UserPlayer.currentFitness;
        }

        return 1f;
    }

    /// <summary>
    /// Computes whether a player can play or not. This will be false if they are injured, unavailable for play or in match have a red card.
    /// </summary>
    /// <returns></returns>
    public bool CanPlay()
    {
        // Match data takes precedence: a red card blocks play before status is checked. The ban
        // status is only consulted when there is no MatchPlayer.
        if (MatchPlayerAvailable)
        {
            if (MatchPlayer.playerStats.redCards > 0)
            {
                return false;
            }
            MatchPlayer.PlayerStatus playerStatus = GetPlayerStatus();
            if (playerStatus == MatchPlayer.PlayerStatus.InjuredOff || playerStatus == MatchPlayer.PlayerStatus.NotInMatchSquad)
            {
                return false;
            }
            if (playerStatus == MatchPlayer.PlayerStatus.UnusedSub)
            {
                // A player in WAITINGON can play if no countdown exists, or if the countdown
                // allows substitutions.
                return !ManualSingleton<MatchTacticsChangeCountdown>.Exists || ManualSingleton<MatchTacticsChangeCountdown>.Instance.AllowSubChanges();
            }
        }
        else if (UserPlayerAvailable && UserPlayer.banStatus > 0)
        {
            return false;
        }
        return true;
    }

    public int GetValue()
    {
        // Owned players report sellValue; others report value. BasePlayer must be set in both
        // cases.
        if (UserPlayerAvailable)
        {
            return BasePlayer.sellValue;
        }
        return BasePlayer.value;
    }
    #endregion
}
