/*
 * Static extension methods used across the lobby and match code. They convert lobby colour types
 * to Unity colours, format player names and values, and shorten large numbers with localised
 * thousand and million formats. Other helpers copy fields by reflection, and set or swap positions
 * on the match player when a MatchGlobals instance exists, or on the user player otherwise. Others
 * show challenge and friend-request dialogs from hub notifications, add up commentary display
 * times, and send news-article redirects to lobby screens. The only shared state is the two format
 * strings that GetThousandsString caches lazily.
 */
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using static privivan.MatchSupport.MatchRules;
using static privivan.MatchSupport.Tactics;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A collection of extensions for networked information
/// </summary>
public static class NetworkedTypeExtensions
{
    // LOBBY LIB EXTENSIONS

    static string million;

    /// <summary>
    /// Localised format strings for GetThousandsString, both loaded on its first call while million
    /// is still null. Each receives the already scaled value as its format argument.
    /// </summary>
    static string thousand;

    #region SimplColor
    /// <summary>
    /// Extensions for color
    /// </summary>
    /// <param name="color">extended function to act as method</param>
    public static Color ToUnityColor(this simpleColor color, bool forceOpaque = false)
    {
        // With forceOpaque set, alpha is 1 whatever the source alpha is.
        return new Color(color.red, color.green, color.blue, forceOpaque ? 1 : color.alpha);
    }

    /// <summary>
    /// Extensions for color
    /// </summary>
    /// <param name="strColor">colour choice index as a string</param>
    public static Color ToUnityColor(this string strColor)
    {
        // If strColor doesn't parse, TryParse leaves 0, so colour choice 0 is used.
        int colorInt = 0;
        int.TryParse(strColor, out colorInt);

        //convert ColourChoice to hex colour string
        strColor = ColourChoice.convertColourChoiceToHexColourString((ColourChoice.COLOUR_CHOICE)colorInt);
        Color newCol;
        ColorUtility.TryParseHtmlString(strColor, out newCol);

        return newCol;
    }
    public static Color ToUnityColor(this ColourChoice.COLOUR_CHOICE choiceColor)
    {
        string htmlStringColor = ColourChoice.convertColourChoiceToHexColourString(choiceColor);
        Color newCol;
        ColorUtility.TryParseHtmlString(htmlStringColor, out newCol);

        return newCol;

    }

    #endregion
    #region Players
    public static string GetShortName(this BasePlayer player)
    {
        // Takes the first initial plus the last name, with '?' when the first name is empty. For
        // example, "Ann" and "Lee" give "A.Lee".
        return (player.firstName.Length > 0 ? player.firstName[0] : '?') + "." + player.lastName;
    }

    /// <summary>
    /// Gives the player's first and last name.
    /// </summary>
    /// <param name="player"></param>
    /// <returns>Long name format string</returns>
    public static string GetLongName(this BasePlayer player)
    {
        return player.firstName + " " + player.lastName;
    }
    public static string GetFormatedValue(this Player player)
    {
        // Takes the sell value or the base value from Player.GetValue and shortens it with
        // GetThousandsString.
        return GetThousandsString(player.GetValue());
    }
    #endregion
    #region Users
    public static int GetRankInt(this User user)
    {
        // Rounds the rank down, so 3.7 gives 3 and -0.5 gives -1.
        int userInteger = Mathf.FloorToInt(user.userRank);

        return userInteger;
    }
    #endregion
    /// <summary>
    /// Give a nicely formatted value, Returns a K suffix for a thousand and M suffix for a million.
    /// </summary>
    public static string GetThousandsString(this int value)
    {
        if (million == null)
        {
            million = Language.Get("MILLION");
            thousand = Language.Get("THOUSAND");
        }
        float f = value;
        // Scales by the largest unit passed. For example, 2500000 passes 2.5 to the million
        // format, 1500 passes 1.5 to the thousand format, and 999 or any negative value is printed
        // whole with culture grouping.
        if (value > 999999)
        {
            f /= 1000000;
            return string.Format(million, f);
        }
        if (value > 999)
        {
            f /= 1000;
            return string.Format(thousand, f);
        }
        return f.ToString("N0");
    }


    #region Clone
    //Generic Clone
    public static T GenericClone<T>(this T original) where T : new()
    {
        // Builds a new instance, then copies the public instance fields into it with the overload
        // below.
        T clone = new T();
        GenericClone(original, clone);
        return clone;
    }

    /// <summary>
    /// Generic Clone, but don't use heavily, as it uses reflection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public static void GenericClone<T>(this T from, T to) where T : new()
    {
        // Copies only public instance fields, not properties or non-public fields. Reference-typed
        // fields end up pointing at the same objects as the source.
        FieldInfo[] infos = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
        foreach (FieldInfo info in infos)
        {
            info.SetValue(to, info.GetValue(from));
        }
    }
    public static void Clone(this MatchPlayer from, MatchPlayer to)
    {
        // Keeps the target's own playerStats, because the field copy would otherwise replace it
        // with the source's stats object.
        MatchPlayerStatTracker stats = to.playerStats;
        from.GenericClone(to);
        to.playerStats = stats;
    }
    #endregion

    /// <summary>
    /// Sets the personas position on the pitch and is aware to set it at a MatchInstance level, or on a local level.
    /// </summary>
    public static void SetCurrentPosition(this Player player, int positionIndex, Tactics.PlayerPosition role)
    {
        // Writes to the match player during a match and to the user player otherwise. Both the
        // current and starting positions are set to role.
        if (ManualSingleton<MatchGlobals>.Instance != null)
        {
            player.MatchPlayer.positionIndex = positionIndex;
            player.MatchPlayer.currentPosition = role;
            player.MatchPlayer.startingPosition = role;
        }
        else
        {
            player.UserPlayer.positionIndex = positionIndex;
            player.UserPlayer.currentPosition = role;
            player.UserPlayer.startingPosition = role;
        }
    }

    public static void SwapPosition(this Player player, Player other)
    {
        int myIndex = 0;
        int otherIndex = 0;

        Tactics.PlayerPosition myPos = Tactics.PlayerPosition.NONE;
        Tactics.PlayerPosition otherPos = Tactics.PlayerPosition.NONE;

        // Reads the current positions in a match and the starting positions outside one, matching
        // the fields SetCurrentPosition writes.
        if (ManualSingleton<MatchGlobals>.Instance != null)
        {
            myIndex = player.MatchPlayer.positionIndex;
            myPos = player.MatchPlayer.currentPosition;

            otherIndex = other.MatchPlayer.positionIndex;
            otherPos = other.MatchPlayer.currentPosition;
        }
        else
        {
            myIndex = player.UserPlayer.positionIndex;
            myPos = player.UserPlayer.startingPosition;

            otherIndex = other.UserPlayer.positionIndex;
            otherPos = other.UserPlayer.startingPosition;
        }

        // Both players' values are read before either write, so the second call still uses the
        // first player's original index and position.
        player.SetCurrentPosition(otherIndex, otherPos);
        other.SetCurrentPosition(myIndex, myPos);
    }

    public static void LogInvocationList(this Delegate Delegate)
    {
        foreach (Delegate handler in Delegate.GetInvocationList())
        {
        }
    }

    /// <summary>
    /// Shows a challenge on the screen passing over the players to who is 
    /// contextually offering the challenge depending on whether you are
    /// receiving or sending
    /// </summary>
    /// <param name="message"></param>
    public static void ShowChallenge(this HubService.MessageNotification message)
    {
        // Records the view, loads the message into the dialog, and defers Show through
        // WaitingManager.Then.
        Checkpoint.Challenges("Challenge_ChallengeViewed");
        ManualSingleton<ChallengeRequestDialog>.Instance.LoadChallenge(message);

        AutoSingleton<WaitingManager>.Instance.Then(ManualSingleton<ChallengeRequestDialog>.Instance.Show);
    }

    public static void HideChallenge(this HubService.MessageNotification message)
    {
        ManualSingleton<ChallengeRequestDialog>.Instance.Hide();
    }

    public static void JoinMatch(this HubService.MessageNotification message)
    {
        // Load the local team
        ManualSingleton<RemoteTeamLoader>.Instance.SelectTeam(Team.RequestTeamByUserID(message.toUserID));
        // Connect to the match
        AutoSingleton<MatchMaking>.Instance.ConnectTo(message.battleReference, MatchType.FriendMode);
    }

    /// <summary>
    /// Shows a friend request.
    /// </summary>
    /// <param name="message"></param>
    public static void ShowFriendRequest(this HubService.MessageNotification message, bool showChallengeMatchAfter = true)
    {
        ManualSingleton<FriendRequestDialog>.Instance.LoadFriendRequest(message, showChallengeMatchAfter);

        ManualSingleton<FriendRequestDialog>.Instance.Show();
    }

    public static string RestrictLength(this string str, int length)
    {
        // Null strings, and strings no longer than length, are returned as they are. Otherwise the
        // result is length characters plus three dots, so "abcdef" with 3 gives "abc...".
        if (str != null && length < str.Length)
        {
            return str.Substring(0, length) + "...";
        }
        return str;
    }

    public static int CountTrue(this List<bool> list)
    {
        int sum = 0;
        foreach(bool b in list)
        {
            if (b) { sum++; }
        }
        return sum;
    }

    public static float SumTotalTime(this List<CommentaryText> list)
    {
        float sum = 0f;
        foreach (CommentaryText c in list)
        {
            sum += c.displayTime;
        }
        return sum;
    }
    public static float SumPenaltyTime(this List<CommentaryText> list)
    {
        //Sums until animationTrigger is a penalty animation
        float sum = 0f;
        // Starts at index 1, so the first entry is never counted. For example, with times [2, 3,
        // 4] and a Penalty trigger on entry 2, the result is 3 + 4 = 7. If no penalty trigger is
        // found, the result is the sum of entries 1 to the end.
        for(int i=1; i<list.Count; i++)
        {
            // The display time is added before the trigger check, so the penalty entry's own time
            // is included.
            sum += list[i].displayTime;
            //Find first animation trigger that is a penalty, then stop summing
            switch(list[i].animationTrigger)
            {
                case CommentaryText.AnimationTrigger.PenaltySave:
                    return sum;
                case CommentaryText.AnimationTrigger.Penalty:
                    return sum;
                case CommentaryText.AnimationTrigger.PenaltyMiss:
                    return sum;
            }
        }
        return sum;
    }

    public static void ActivateRedirect(this NewsArticlesResponse.NewsArticle THIS)
    {
         // Sends each redirect type to its screen, and types not listed do nothing. The shop and
         // menu cases use the current scene navigation cast to LobbyNavigation.
         switch (THIS.redirection)
        {
            case NewsArticlesResponse.REDIRECTION_TYPE.EXTERNAL_BROWSER:
                Application.OpenURL(THIS.externalURL);
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.SHOP_LEGENDS:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowShop(ShopDialog.Areas.Legends);
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.SHOP_COINS:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowShop(ShopDialog.Areas.Coins);
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.SHOP_FUNDS:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowShop(ShopDialog.Areas.Cash);
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.SHOP_AVATARS:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowShop(ShopDialog.Areas.Avatars);
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.SHOP_BADGES:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowShop(ShopDialog.Areas.Badges);
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.SHOP_PRIZE_PACKS:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowShop(ShopDialog.Areas.Packs);
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.CHALLENGE_MATCH_MENU:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowChallengeMatch();
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.SQUAD_TACTICS:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowSquad();
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.RANKED_MATCH_QUEUE:
                // Only the ranked-queue redirect logs a navigation checkpoint before it acts.
                Checkpoint.Navigation("Navigation_RankedMatchEntry", "News");
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).StartRankedMatch();
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.PLAYER_SEARCH_SCREEN:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowPlayerSearchBasic();
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.MANAGER_INFO:
                ManualSingleton<SelectedUserDialog>.Instance.Show();
                break;
            case NewsArticlesResponse.REDIRECTION_TYPE.LEADERBOARDS:
                (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowLeaderboards();
                break;
        }    
    }
}
