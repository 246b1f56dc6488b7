/*
 * Shows one shop badge in the local team's decal and colours and runs its gold purchase. Set must
 * come first, because Buy and the callbacks read the stored definition. Buy checks funds and asks
 * for confirmation. A confirm answer in OnConfirm adds a waiting state and sends the request, and
 * the success or failure callback removes it. On success the badge is also unlocked and
 * BadgeService's update event is raised.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ShopBadgeItem : MonoBehaviour {
    public TeamBadge TeamBadge;
    public UIText coins;

    BadgeDefinition badge;

    public void Set(BadgeDefinition value)
    {
        badge = value;
        // Only the price number goes into this label; badges use no sale layout.
        coins.text = badge.Price.ToString();
        TeamBadge.ApplyShape(badge);
        // The shape comes from the badge, but the decal and colours come from the active user
        // team, so the preview matches the player's own team.
        TeamBadge.ApplyDecal(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.badgeDecalID);
        TeamBadge.RefreshColors(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam);
    }

    /// <summary>
    /// Called by a button
    /// </summary>
    public void Buy()
    {
        if (ManualSingleton<GameGlobals>.Instance.CheckGoldFunds(badge.Price))
        {
            ManualSingleton<QuestionDialog>.Instance.Show(
                    string.Format(
                        Language.Get("CONFIRM_BUY_BADGE"),
                        "<sprite name=\"Coins\">" + badge.Price),
                    Language.Get("BUTTON_CANCEL"),
                    string.Format(Language.Get("BUTTON_BUY"), "<sprite name=\"Coins\">" + badge.Price),
                    OnConfirm, Language.Get("TITLE_CONFIRM"),
                    null, DialogDisplayStyles.ShowPrevious);
        }
    }
    void OnConfirm(int answer)
    {
        if (answer == 0)
        {
            ManualSingleton<QuestionDialog>.Instance.Hide();
        }
        else
        {
            AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.WAITING_FOR_RESPONSE);

            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(
                ManualSingleton<GameGlobals>.Instance.GetBuyBadgeURL(badge.Id), OnBuySuccess, null, OnBuyFail, true);
        }
    }
    public void OnBuySuccess(UnityWebRequest www, object param)
    {
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);

        Checkpoint.Economy("Economy_CoinsSpent", "Badge", 0);
        BadgeDefinitions.Unlock(badge);
       
        // The null check skips the call when no listener, such as an enabled ShopBadgeTable, is
        // subscribed.
        if (ManualSingleton<BadgeService>.Instance.OnBadgesUpdated != null)
            ManualSingleton<BadgeService>.Instance.OnBadgesUpdated();

        ManualSingleton<QuestionDialog>.Instance.Hide();
        ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUser();
    }

    public void OnBuyFail(UnityWebRequest www, object param)
    {
        ManualSingleton<QuestionDialog>.Instance.Change(WebRequestHandler.GetErrorText(www), Language.Get("BUTTON_OK"), string.Empty, ManualSingleton<QuestionDialog>.Instance.Hide, Language.Get("TITLE_ERROR"));
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);
    }
}
