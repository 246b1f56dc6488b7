/*
 * Shows one avatar for sale and runs its gold purchase. Set stores the definition, fills the price
 * layout inherited from ShopSaleItem and draws the avatar. Buy reads that stored definition, so
 * Set must run first. Buy checks funds and opens a confirmation dialog whose answer goes to
 * OnConfirm. A confirmed answer adds a waiting state and sends the buy request, and both
 * OnBuySuccess and OnBuyFail remove that state again.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ShopAvatarItem : ShopSaleItem
{
    public Avatar Avatar;

    private AvatarDefinition Definition;

    public void Set(AvatarDefinition value)
    {
        Definition = value;
        // Only the two prices go to the inherited ShopSaleItem.Set, so the title, description and
        // sale text arrive as null and those labels are hidden.
        Set(Definition.Price, Definition.FullPrice);
        Avatar.SetBackgroundSprite();
        Avatar.SetImage(Definition.Foreground);
        Avatar.SetColors(ManualSingleton<GameGlobals>.Instance.LocalUser, Definition);
    }

    /// <summary>
    /// Called by a button
    /// </summary>
    public void Buy()
    {
        // With too little gold no dialog opens and nothing else happens here.
        if (ManualSingleton<GameGlobals>.Instance.CheckGoldFunds(Definition.Price))
        {
            ManualSingleton<QuestionDialog>.Instance.Show(
                    string.Format(
                        Language.Get("CONFIRM_BUY_AVATAR"),
                        "<sprite name=\"Coins\">" + Definition.Price),
                    Language.Get("BUTTON_CANCEL"),
                    string.Format(Language.Get("BUTTON_BUY"), "<sprite name=\"Coins\">" + Definition.Price),
                    OnConfirm, Language.Get("TITLE_CONFIRM"),
                    null, DialogDisplayStyles.ShowPrevious);
        }
    }
    void OnConfirm(int answer)
    {
        // Answer 0 comes from the first button, Cancel; any other answer counts as a confirm.
        if (answer == 0)
        {
            ManualSingleton<QuestionDialog>.Instance.Hide();
        }
        else
        {
			AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.WAITING_FOR_RESPONSE);

            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(
                ManualSingleton<GameGlobals>.Instance.GetBuyAvatarURL(Definition.Id),
                OnBuySuccess, null, OnBuyFail, true);
        }
    }
    public void OnBuySuccess(UnityWebRequest www, object param)
    {
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);

        Checkpoint.Economy("Economy_CoinsSpent", "Avatar", 0);
        // Unlock runs before the update event, so listeners such as ShopAvatarTable rebuild from
        // the new state.
        AvatarDefinitions.Unlock(Definition);
        
        if (ManualSingleton<AvatarService>.Instance.OnAvatarsUpdated != null)
            ManualSingleton<AvatarService>.Instance.OnAvatarsUpdated();

        ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUser();

        ManualSingleton<QuestionDialog>.Instance.Hide();
    }

    public void OnBuyFail(UnityWebRequest www, object param)
    {
        ManualSingleton<QuestionDialog>.Instance.Change(WebRequestHandler.GetErrorText(www), Language.Get("BUTTON_OK"), string.Empty, ManualSingleton<QuestionDialog>.Instance.Hide, Language.Get("TITLE_ERROR"));
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);
    }
}
