/*
 * Builds the request URLs for the game's web server. Nearly every builder joins a fixed path and
 * its query fragments through GetURL. GetURL prefixes a base address: the value given to SetServer
 * if that is non-empty, otherwise ServerURL from the ConfigSettings singleton's data. The override
 * only affects URLs built after SetServer has run. A few builders take the user or active team
 * from the GameGlobals singleton's LocalUser instead of a parameter. GetVersionCheck alone skips
 * GetURL and builds its address from separate configuration values.
 */
using UnityEngine;
using privivan.MatchSupport;
using privivan.gameLobbyLib;
using static privivan.MatchSupport.Tactics;


public static class ServerInfo
{
    /// <summary>
    /// Base address that takes precedence over the configured ServerURL. It starts empty, so until
    /// SetServer stores a non-empty value, GetServerAssetsPath uses configuration.
    /// </summary>
    private static string overrideServerURL = string.Empty;

    /// <summary>
    /// Passing null or an empty string restores the configured server, because GetServerAssetsPath
    /// tests with IsNullOrEmpty. A '/' is always inserted before the path, so a url ending in '/'
    /// yields a double slash.
    /// </summary>
    public static void SetServer(string url)
    {
        overrideServerURL = url;
    }

    /// <summary>
    /// provider and profileId are appended exactly as given, without escaping. Values containing
    /// '&amp;' or '=' would therefore split into extra query parameters; they must already be
    /// URL-safe.
    /// </summary>
    public static string GetFindUserURL(string provider, string profileId)
    {
        return GetURL("findUser?provider=", provider, "&profileId=", profileId); 
    }

    public static string GetLoginURL(string userName)
    {
        return GetURL("client/users/login?userName=", WWW.EscapeURL(userName)); 
    }
   
    public static string GetUpdateUserURL()
    {
        return GetURL("client/users/updateUser");
    }

    public static string GetUpdateUserSocialURL(int userID, string provider)
    {
        // The int is rendered with ToString, so no escaping is needed; provider is appended
        // unescaped.
        return GetURL("client/users/updateUserSocial?id=", userID.ToString(), "&provider=", provider);
    }

    public static string GetUserURL(int userID)
    {
        return GetURL("client/users/getUserByID?userID=", userID.ToString());
    }

    public static string GetBuyCashURL(int userID, int coins)
    {
        return GetURL("client/users/buyCash?userID=", userID.ToString(), "&coins=", coins.ToString());
    }

    public static string GetDefaultNames(string first, string second, string email)
    {
        // Each value is escaped on its own and the results are joined with literal ';' separators
        // into one use parameter. For example, first "a", second "b" and email "c" give use=a;b;c.
        return GetURL("public/users/newname?use=", WWW.EscapeURL(first), ";", WWW.EscapeURL(second), ";", WWW.EscapeURL(email));
    }

    public static string GetRegistrationURL()
    {
        return GetURL("public/registration/createGuestUser");
    }

    public static string GetChangeActiveTeamURL(int userID, int activeUserTeamID)
    {
        return GetURL("client/users/setActiveUserTeam?userID=", userID.ToString(), "&activeUserTeamID=", activeUserTeamID.ToString());
    }

    public static string GetUserTeamURL(int userteamID)
    {
        return GetURL("client/userTeam/getUserTeam?userTeamID=", userteamID.ToString());
    }

    public static string GetActiveUserTeamURL(int userID)
    {
        return GetURL("client/userTeam/getActiveUserTeamByUserID?userID=", userID.ToString());
    }

    public static string GetUserTeamsURL(int userID)
    {
        return GetURL("client/userTeam/getUserTeamsByUserID?userID=", userID.ToString());
    }

    public static string GetUpdateManagerNameURL(int userID, string name)
    {
        return GetURL("client/users/updateName?userID=", userID.ToString(), "&newName=", WWW.EscapeURL(name));
    }

    public static string GetIAPPurchaseURL(int userID, string item)
    {
        return GetURL("client/users/purchase?userID=", userID.ToString(), "&itemID=", WWW.EscapeURL(item));
    }

    public static string GetUpdateAvatarURL(int userID, int avatarID, ColourChoice.COLOUR_CHOICE color1, ColourChoice.COLOUR_CHOICE color2)
    {
        // The colour enums are cast to int, so the server receives their numeric values. The enums
        // elsewhere in this class are sent by name through ToString.
        return GetURL("client/users/updateAvatarInfo?userID=", userID.ToString(), "&avatarID=", avatarID.ToString(), 
            "&avatarColor=", ((int)color1).ToString(), "&avatarColor2=", ((int)color2).ToString());
    }   

	public static string GetAddFBFriendsURL(int userID)
	{
		// The returned string ends with an empty friends parameter. Any text a caller appends to
		// it becomes the friends value.
		return GetURL("client/users/addFBFriends?userID=", userID.ToString(), "&friends=");
	}

    public static string GetDraftURL(int userTeamID, string focus, string playerType, string keyPosition, bool isRedraft)
    {
        // Every argument is appended in a fixed order, and focus, playerType and keyPosition are
        // not escaped.
        return GetURL("client/userTeam/teamDraft?userTeamID=", userTeamID.ToString(),            
                      "&configFocus=", focus,
                      "&configPlayerType=", playerType,
                      "&configKeyPosition=", keyPosition,
                      "&isRedraft=", isRedraft ? "true" : "false"
            );
    }

    public static string GetUpdateUserTeamNameURL(int userTeamID, string name)
    {
        return GetURL("client/userTeam/updateName?userTeamID=", userTeamID.ToString(), "&newName=", WWW.EscapeURL(name));
    }

    public static string GetUpdateUserBadgeURL(UserTeam team, int BadgeShape, int BadgeDecal, int MainColorChoice, int SecondaryColorChoice)
    {
        // team must be non-null because its id is read directly. This targets the same
        // updateTeamStyle endpoint as GetUpdateUserStripsURL, but sends only the badge and colour
        // fields.
        return GetURL("client/userTeam/updateTeamStyle?userTeamID=", team.id.ToString(), 
            "&badgeShapeID=", BadgeShape.ToString(),
            "&badgeDecalID=", BadgeDecal.ToString(),
            "&mainColour=", MainColorChoice.ToString(),
            "&secondColour=", SecondaryColorChoice.ToString());
    }

    public static string GetUpdateUserStripsURL(UserTeam team, int[] strips)
    {
        // strips must hold at least two entries: index 0 is sent as stripID and index 1 as
        // stripAwayID. A shorter array throws IndexOutOfRangeException before any URL is built.
        return GetURL("client/userTeam/updateTeamStyle?userTeamID=", team.id.ToString(), "&stripID=", strips[0].ToString(), "&stripAwayID=", strips[1].ToString());
    }

    public static string GetKeyManRedraftURL(UserTeam team, int teamPlayerID, PlayerDepth depth)
    {
        // "MID" is the fallback for any depth the switch does not list.
        string depthString = "MID";
        // GK and DEF keep their names, and F is sent as "ATT". Any other PlayerDepth value leaves
        // depthString at "MID".
        switch (depth)
        {
            case PlayerDepth.GK:
                depthString = "GK";
                break;
            case PlayerDepth.DEF:
                depthString = "DEF";
                break;
            case PlayerDepth.F:
                depthString = "ATT";
                break;
        }

        // depthString is sent as configKeyPosition, the same parameter name GetDraftURL uses.
        return GetURL("client/userTeam/keyManRedraft?userTeamID=", team.id.ToString(), 
            "&teamPlayerID=", teamPlayerID.ToString(), 
            "&configKeyPosition=", depthString);
    }

    public static string GetUpdateRegistrationProgressURL(int userID, int progress)
    {
        return GetURL("client/users/updateRegistrationProgress?userID=", userID.ToString(), "&registrationProgress=", progress.ToString());
    }

    public static string GetUpdateUserTeamURL(int userTeamID)
    {
        return GetURL("client/userTeam/update?userTeamID=", userTeamID.ToString());
    }

    public static string GetTeamChangeRequestURL()
    {
        return GetURL("client/userTeam/teamChangeRequest");
    }
    #region Game

    public static string GetUserPlayersURL(int userTeamID)
    {
        return GetURL("client/teamPlayer/getPlayersByUserTeam?userTeamID=", userTeamID.ToString());
    }

    public static string GetBasePlayerURL(int basePlayerID)
    {
        return GetURL("client/basePlayer/getSinglePlayer?basePlayerID=", basePlayerID.ToString());
    }

    /// <summary>
    /// Repeats the basePlayerIDs key once per ID. For example, [3, 7, 9] gives
    /// getPlayers?basePlayerIDs=3&amp;basePlayerIDs=7&amp;basePlayerIDs=9. An empty list leaves the
    /// key with no value, and a null list throws on Count.
    /// </summary>
    public static string GetBasePlayersURL(System.Collections.Generic.List<int> basePlayerIDs)
    {
        System.Text.StringBuilder b = new System.Text.StringBuilder();
        // GetURL supplies the base address and path; the IDs are appended to the StringBuilder
        // afterwards, outside GetURL.
        b.Append(GetURL("client/basePlayer/getPlayers?basePlayerIDs="));
        for(int i = 0; i < basePlayerIDs.Count; i++)
        {
            b.Append(basePlayerIDs[i]);
            // The separator is added only between items, so the string never ends with a dangling
            // key.
            if (i < basePlayerIDs.Count - 1)
            {
                b.Append("&basePlayerIDs=");
            }
        }
        return b.ToString();
    }

    public static string GetTipsOfTheDayURL()
    {
        return GetURL("client/tipoftheday");
    }

    public static string GetGoldItemsURL()
    {
        return GetURL("client/purchase/getGoldItems");
    }

    public static string GetPacksURL()
    {
        return GetURL("client/purchase/prizePacks");
    }

    public static string GetActiveUsersURL(string userName)
    {
        return GetURL("client/users/activeUsers?userName=", WWW.EscapeURL(userName));
    }
        
    public static string GetBattleUUIDGenerationURL()
    {
        return GetURL("client/battle/generateBattleUUID");
    }

    public static string GetBattleCreationURL(privivan.MatchSupport.MatchRules.MatchType matchType, int hostUserID, int inviteUserID)
    {
        // This overload targets create and sends the two integer IDs under the userName and
        // inviteUserName keys. The overload below targets createNew, uses userID and inviteUserID,
        // and adds the battle reference.
        return GetURL("client/battle/create?matchType=", matchType.ToString(), "&userName=", hostUserID.ToString(), "&inviteUserName=", inviteUserID.ToString());
    }

    public static string GetBattleCreationURL(privivan.MatchSupport.MatchRules.MatchType matchType, int hostUserID, int inviteUserID, string strBattleRefID)
    {
        return GetURL("client/battle/createNew?matchType=", matchType.ToString(), "&userID=", hostUserID.ToString(), "&inviteUserID=", inviteUserID.ToString(), "&strBattleRefID=", strBattleRefID);
    }

    public static string AcceptBotMatchURL(string pollingID)
    {
        return GetURL("client/matchMaking/acceptBotMatch?pollingID=", pollingID);
    }

    public static string GetAvailableBattlesURL(string inviteUserName, BattleSyncNotice.BATTLE_STATUS battleStatus)
    {
        // The invitee name is escaped, but the status enum is sent by its name through ToString.
        return GetURL("client/battle/view?inviteeUserName=", WWW.EscapeURL(inviteUserName), "&battleStatusFilter=", battleStatus.ToString());
    }

    public static string GetTeamURL(string userID)
    {
        return GetURL("game/team/requestTeam?userID=", WWW.EscapeURL(userID));
    }

    public static string GetBattleSetupURL(string uuid)
    {
        return GetURL("client/battle/requestBattleSetupData?strBattleRefID=", uuid);
    }

    public static string GetBattleSetupChangeURL()
    {
        return GetURL("client/battle/requestBattleSetupChange");
    }

    public static string GetBattleEventsURL(string strBattleRefID)
    {
        return GetURL("client/battle/requestBattleEvents?strBattleRefID=", strBattleRefID);
    }

    public static string GetBattleOutcomeURL(string strBattleRefID)
    {
        return GetURL("client/battle/requestBattleOutcome?strBattleRefID=", strBattleRefID);
    }

    public static string GetSyncRequestURL(string strBattleRefID, int userID, int progressPosition, BattleSyncNotice.MESSAGE_CHAT chatMessage, BattleSyncNotice.VIEWABLE_ACTION interest)
    {
        // Both enums are sent by name through ToString; the battle reference is appended
        // unescaped.
        return GetURL("client/battle/requestSyncStatus?strBattleRefID=", strBattleRefID,
            "&userID=", userID.ToString(),
            "&progressPosition=", progressPosition.ToString(),
            "&chatMessage=", chatMessage.ToString(),
            "&recentViewableAction=", interest.ToString());
    }

    public static string GetPauseRequestURL(string strBattleRefID, int userID)
    {
        return GetURL("client/battle/requestPause?strBattleRefID=", strBattleRefID, "&userID=", userID.ToString());
    }

    public static string GetRequestResumeURL(string strBattleRefID, int userID)
    {
        return GetURL("client/battle/requestResume?strBattleRefID=", strBattleRefID, "&UserID=", userID.ToString());
    }

    public static string GetWagerStatusURL(string strBattleRefID, int userID)
    {
        return GetURL("client/battle/getWager?strBattleRefID=", strBattleRefID, "&userID=", userID.ToString());
    }

    public static string GetPlaceWagerURL(string strBattleRefID, int userID, int wagerAmount)
    {
        return GetURL("client/battle/placeWager?strBattleRefID=", strBattleRefID, "&userID=", userID.ToString(), "&wagerAmount=", wagerAmount.ToString());
    }

    public static string GetAcceptWagerURL(string strBattleRefID, int userID)
    {
        return GetURL("client/battle/acceptWager?strBattleRefID=", strBattleRefID, "&userID=", userID.ToString());
    }

    public static string GetRejectWagerURL(string strBattleRefID, int userID)
    {
        return GetURL("client/battle/rejectWager?strBattleRefID=", strBattleRefID, "&userID=", userID.ToString());
    }

    public static string GetSponsorStatusURL(string strBattleRefID, int userID)
    {
        return GetURL("client/battle/getSponsorStatus?strBattleRefID=", strBattleRefID, "&userID=", userID.ToString());
    }

    public static string GetBasePlayerSearchURL(int pageNumber, int resultsPerPage)
    {
        return GetURL("client/basePlayer/search?pageNumber=", pageNumber.ToString(), "&resultsPerPage=", resultsPerPage.ToString());
    }

    public static string GetFriendsSearchURL(int userID, string nameSearch, int resultPosition)
    {
        return GetURL("client/friends/friendsSearch?nameSearch=", nameSearch, "&resultPosition=", resultPosition.ToString(), "&userID=", userID.ToString());
    }

    /// <summary>
    /// Without the optional arguments, the first page of 25 results is requested, starting at
    /// position 0.
    /// </summary>
    public static string GetLeaderboardsURL(int userID, LeaderBoardChoices.SELECTION_CHOICE choice, int resultPosition = 0, int numPerPage = 25)
    {
        return GetURL("client/users/leaderBoard?userID=", userID.ToString(), "&selectionChoice=",
            choice.ToString(), "&startPosition=", resultPosition.ToString(), "&resultSize=", numPerPage.ToString());
    }

    public static string GetLeagueURL(int userTeamID)
    {
        return GetURL("client/league/getLeague?userTeamID=", userTeamID.ToString());
    }

    /// <summary>
    /// The league ID is a long, unlike the int IDs used elsewhere.
    /// </summary>
    public static string GetLeagueTeamsURL(long leagueID)
    {
        return GetURL("client/league/getLeagueTeams?leagueID=", leagueID.ToString());
    }

    public static string GetFriendInviteURL(int userID, int friendUserID)
    {
        return GetURL("client/friends/sendFriendsInvite?userID=", userID.ToString(), "&friendUserID=", friendUserID.ToString());
    }

    public static string GetFriendsInviteAcceptURL(int messageID)
    {
        return GetURL("client/friends/acceptFriendsInvite?messageID=", messageID.ToString());
    }

    public static string GetFriendsInviteBlockURL(int messageID)
    {
        return GetURL("client/friends/blockFriendsInvite?messageID=", messageID.ToString());
    }

    public static string GetFriendsInviteRejectURL(int messageID)
    {
        return GetURL("client/friends/rejectFriendsInvite?messageID=", messageID.ToString());
    }

    public static string GetHudServiceDeleteURL(int messageID)
    {
        // The user ID comes from GameGlobals rather than a parameter, so a local user must be set;
        // a null LocalUser throws NullReferenceException.
        return GetURL("client/hudService/removeMessage?userID=", ManualSingleton<GameGlobals>.Instance.LocalUser.id.ToString(), "&messageID=", messageID.ToString());
    }

    public static string GetHudServiceURL(int userID)
    {
        return GetURL("client/hudService/poll?userID=", userID.ToString());
    }

    /// <summary>
    /// Same poll endpoint as the overload above, with lastMessageID added.
    /// </summary>
    public static string GetHudServiceURL(int userID, int lastMessageID)
    {
        return GetURL("client/hudService/poll?userID=", userID.ToString(), "&lastMessageID=", lastMessageID.ToString());
    }

    public static string GetHudServiceRefreshMessageURL(int userID, int messageID)
    {
        return GetURL("client/hudService/pollSingleMessage?userID=", userID.ToString(), "&messageID=", messageID.ToString());
    }

    public static string GetHudServiceUpdateMessageURL(int userID, int messageID)
    {
        return GetURL("client/hudService/pollSingleMessage?userID=", userID.ToString(), "&messageID=", messageID.ToString());
    }

    public static string GetNewsCycleTimeURL()
    {
        return GetURL("client/news/cycletime");
    }

    public static string GetNewsArticlesURL(int userID)
    {
        return GetURL("client/news/feed?userID=", userID.ToString());
    }

    /// <summary>
    /// Same feed endpoint as the overload above, with lastArticleID added.
    /// </summary>
    public static string GetNewsArticlesURL(int userID, int lastArticleID)
    {
        return GetURL("client/news/feed?userID=", userID.ToString(), "&lastArticleID=", lastArticleID.ToString());
    }

    public static string GetUnopenedPrizePacksURL(int userID)
    {
        return GetURL("client/purchase/unopenedPrizePacks?userID=", userID.ToString());
    }

    public static string GetProgressURL(int userID)
    {
        return GetURL("client/users/global/progress?userID=", userID.ToString());
    }

    public static string GetDailyChallengeProgressURL(int userID)
    {
        return GetURL("client/challenges/daily/progress?userID=", userID.ToString());
    }

    public static string GetOpenPrizePackURL(int userID, int prizePackID)
    {
        return GetURL("client/purchase/openPrizePack?userID=", userID.ToString(), "&prizePackID=", prizePackID.ToString());
    }
    #endregion

    #region Store

    public static string GetBadgesURL(int userID)
    {
        return GetURL("client/badges?userID=", userID.ToString());
    }

    public static string GetAvatarsURL(int userID)
    {
        return GetURL("client/pictures?userID=", userID.ToString());
    }

    public static string GetBuyBadgeURL(int userID, int badgeID)
    {
        return GetURL("client/badges/buy?userID=", userID.ToString(), "&badgeID=", badgeID.ToString());
    }

    public static string GetBuyAvatarURL(int userID, int pictureID)
    {
        return GetURL("client/pictures/buy?userID=", userID.ToString(), "&pictureID=", pictureID.ToString());
    }

    public static string GetChallengesURL(int userID)
    {
        return GetURL("client/challenges?userID=", userID.ToString());
    }

    public static string GetPracticeChallengesURL()
    {
        return GetURL("client/practice/teams");
    }

    public static string GetChallengesUpdateURL(int userID, long challengeID, long challengeProgressID)
    {
        // The challenge and progress IDs are longs rendered with ToString.
        return GetURL("client/challenges/update?userID=", userID.ToString(), "&challengeID=", challengeID.ToString(), "&challengeProgressID=", challengeProgressID.ToString());
    }

    public static string GetChallengesSetAchievementPendingURL(int userID, long challengeID, long challengeProgressID)
    {
        return GetURL("client/challenges/setAchievementPending?userID=", userID.ToString(), "&challengeID=", challengeID.ToString(), "&challengeProgressID=", challengeProgressID.ToString());
    }

    public static string GetChallengesSetAchievementUnawardedURL(int userID, long challengeID, long challengeProgressID)
    {
        return GetURL("client/challenges/setAchievementUnawarded?userID=", userID.ToString(), "&challengeID=", challengeID.ToString(), "&challengeProgressID=", challengeProgressID.ToString());
    }

    public static string GetChallengeUserProgressURL(int userID, long challengeID)
    {
        return GetURL("client/challenges/getProgress?userID=", userID.ToString(), "&challengeID=", challengeID.ToString());
    }

    public static string GetChallengePlayURL(int userID, long challengeID)
    {
        return GetURL("client/challenges/play?userID=", userID.ToString(), "&challengeID=", challengeID.ToString());
    }

    /// <summary>
    /// Same play endpoint as the two-argument overload, with practiceUserID added.
    /// </summary>
    public static string GetChallengePlayURL(int userID, long challengeID, int practiceUserID)
    {
        return GetURL("client/challenges/play?userID=", userID.ToString(), "&challengeID=", challengeID.ToString(), "&practiceUserID=", practiceUserID.ToString());
    }

    public static string GetChallengeResetURL(int userID, long challengeID)
    {
        return GetURL("client/challenges/reset?userID=", userID.ToString(), "&challengeID=", challengeID.ToString());
    }    

    public static string GetLegendPlayersURL(int userID)
    {
        return GetURL("client/legends?userID=", userID.ToString());
    }

    public static string GetBuyLegendPlayerURL(int userID, int legendID)
    {
        return GetURL("client/legends/buy?userID=", userID.ToString(), "&legendID=", legendID.ToString());
    }
    #endregion

    #region Hub

    public static string GetSendChallengeURL(int fromUserID, int toUserID)
    {
        return GetURL("client/hudService/sendNewChallenge?fromUserID=", fromUserID.ToString(), "&toUserID=", toUserID.ToString());
    }

    public static string GetSendChallengeResponseURL(int userID, int respondingToMessageID, HubService.CHALLENGE_RESPONSE challengeResponse)
    {
        return GetURL("client/hudService/challengeResponse?userID=", userID.ToString(), "&respondingToMessageID=", respondingToMessageID.ToString(), "&challengeResponse=", challengeResponse.ToString());
    }
    #endregion

    public static string GetBuyPlayerURL(int userTeamID, int basePlayerID)
    {
        return GetURL("client/transfers/buyPlayer?userTeamID=", userTeamID.ToString(), "&basePlayerID=", basePlayerID.ToString());
    }

    public static string GetBuyPrizePackURL(int prizePackId)
    {
        // The team is the local user's activeUserTeamID taken from GameGlobals, so this needs a
        // logged-in user with an active team.
        return GetURL("client/purchase/buyPrizePack?userTeamID=", ManualSingleton<GameGlobals>.Instance.LocalUser.activeUserTeamID.ToString(),
        "&prizePackID=", prizePackId.ToString());
    }

    public static string GetAddPackURL(int prizePackId)
    {
        // Unlike GetBuyPrizePackURL, this sends the local user's ID rather than their active team.
        return GetURL("client/purchase/addPrizePack?userID=", ManualSingleton<GameGlobals>.Instance.LocalUser.id.ToString(), 
        "&prizePackID=", prizePackId.ToString());
    }

    public static string GetSellPlayerURL(int userTeamID, int teamPlayerID)
    {
        return GetURL("client/transfers/sellPlayer?userTeamID=", userTeamID.ToString(), "&teamPlayerID=", teamPlayerID.ToString());
    }

    public static string GetTrainingUpgradeCosts()
    {
        return GetURL("game/config/trainingUpgradeCosts");
    }

    public static string GetTrainingUpgradeNamesPhysical()
    {
        return GetURL("game/config/trainingUpgradeNamesPhysical");
    }

    public static string GetTrainingUpgradeNamesSkill()
    {
        return GetURL("game/config/trainingUpgradeNamesSkill");
    }

    public static string GetUpgradeTrainingURL(int side, int teamPlayerID)
    {
        // side 0 selects the physical training upgrade. Any other value, such as 1 or -1, falls
        // through to the skill upgrade.
        if (side == 0)
        {
            return GetURL("client/teamPlayer/upgrade/physicalTrainingLevel?userID=",
            ManualSingleton<GameGlobals>.Instance.LocalUser.id.ToString(), "&teamPlayerID=", teamPlayerID.ToString());
        }

        return GetURL("client/teamPlayer/upgrade/skillTrainingLevel?userID=",
        ManualSingleton<GameGlobals>.Instance.LocalUser.id.ToString(), "&teamPlayerID=", teamPlayerID.ToString());
    }

    public static string GetVersionInfo()
    {
        return GetURL("game/version");
    }

    public static string GetVersionCheck()
    {
        // An empty string means no version check can be built. This happens when configuration
        // data is not yet available or has no VersionCheckURL. The DataAvailable test must come
        // first so Data is not read before it is loaded.
        if (!ManualSingleton<ConfigSettings>.Instance.DataAvailable
            || string.IsNullOrEmpty(ManualSingleton<ConfigSettings>.Instance.Data.VersionCheckURL))
        {
            return string.Empty;
        }

        // Built by hand rather than through GetURL, so SetServer's override does not apply. The
        // client version, release type and both library versions are appended unescaped, with the
        // libraries identified by fixed names.
        var baseUrl = ManualSingleton<ConfigSettings>.Instance.Data.VersionCheckURL + "/versionCheck?clientVersion=" +
                        ManualSingleton<ConfigSettings>.Instance.InternalSettings.ClientVersion + "&releaseType=" + ManualSingleton<ConfigSettings>.Instance.Data.ReleaseType +
                         "&clientLibName1=gamelobbylib&clientLibVersion1=" + ManualSingleton<ConfigSettings>.Instance.InternalSettings.gameLobbyVersion +
                         "&clientLibName2=matchsupport&clientLibVersion2=" + ManualSingleton<ConfigSettings>.Instance.InternalSettings.matchSupportVersion;

        // serverVersion is added only when configuration already holds a non-empty value.
        if (!string.IsNullOrEmpty(ManualSingleton<ConfigSettings>.Instance.Data.ServerVersion))
        {
            baseUrl += "&serverVersion=" + ManualSingleton<ConfigSettings>.Instance.Data.ServerVersion;
        }

        return baseUrl;
    }

    public static string MatchMakingEnterQueue(privivan.MatchSupport.MatchRules.MatchType matchType, int userID, int userTeamID, int teamRank, int strength)
    {
        // Every argument is rendered with ToString, including the match type enum by name.
        return GetURL("client/matchMaking/newRequest?matchType=", matchType.ToString(), "&userID=", userID.ToString(),
            "&userTeamID=", userTeamID.ToString(), "&teamRank=", teamRank.ToString(), "&strength=", strength.ToString());
    }

    public static string MatchMakingPoll(string pollingID)
    {
        // ToBinary on the current UTC time gives a 64-bit value that changes between calls, so
        // successive poll URLs for the same pollingID differ. A null pollingID throws at ToString.
        return GetURL("client/matchMaking/requestMatchPolling?pollingID=", pollingID.ToString(), "&timeStamp=", System.DateTime.UtcNow.ToBinary().ToString());
    }

    /// <summary>
    /// string.Concat treats null entries as empty. For example, GetURL("client/x?id=", "5") passes
    /// "client/x?id=5" on to be prefixed.
    /// </summary>
    public static string GetURL(params string[] filename)
    {
        return GetServerAssetsPath(string.Concat(filename));
    }

    private static string GetServerAssetsPath(string subPath)
    {
        // The override wins whenever it is non-empty. For example, an override of "B" and a
        // subPath of "p" give "B/p".
        if (!string.IsNullOrEmpty(overrideServerURL))
        {
            return overrideServerURL + "/" + subPath;
        }
        
        // Otherwise the configured ServerURL is used, which requires ConfigSettings data to be
        // loaded by this point.
        return ManualSingleton<ConfigSettings>.Instance.Data.ServerURL + "/" + subPath;
    }
}
