/*
 * Shows one offer to convert coins to cash and performs the conversion on the server.
 * SetCoinsForCash stores the offer and fills the labels and icon. Buy checks that the player has
 * the coins and asks for confirmation, and OnConvert then sends a request built from the local
 * user's id and the coin amount. The waiting state added before the request is removed in both
 * callbacks, and on success the local team's user is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;

public class ShopCashItem : MonoBehaviour
{
    /// <summary>
    /// This class is serializable so that ShopCashTable can hold its offers as an array edited in
    /// the Unity inspector.
    /// </summary>
    [Serializable]
    public class CoinsForCash
    {
        public int coins;
        public int cash;
        public string title;
        public int iconID;
        public string name;
    }

    public UIText coins;
    public UIText cash;
    public UIText title;
    public UIText name;
    public UnityEngine.UI.Image image;
    public GameObject titleBarVisibility;
    public Sprite[] sprites;

    /// <summary>
    /// Holds the offer last passed to SetCoinsForCash; Buy and OnConvert read it, so
    /// SetCoinsForCash must run first.
    /// </summary>
    CoinsForCash set;

    public void SetCoinsForCash(CoinsForCash cfc)
    {
        set = cfc;
        coins.text = set.coins.ToString();
        cash.text = set.cash.GetThousandsString();

        // A non-empty title shows the title bar and hides the plain name label; with no title, the
        // name shows instead.
        bool isTitle = !string.IsNullOrEmpty(set.title);
        if (titleBarVisibility)
        {
            titleBarVisibility.SetActive(isTitle);
            title.text = set.title;
        }

        if (name)
        {
            name.gameObject.SetActive(!isTitle);
            name.text = set.name;
        }

        // iconID counts from 1 and the array from 0, and values past the end fall back to the last
        // sprite. With 4 sprites, iconID 2 gives index 1 and iconID 9 gives index 3.
        int spriteIndex = cfc.iconID - 1;
        if (spriteIndex > sprites.Length - 1)
            spriteIndex = sprites.Length - 1;

        image.sprite = sprites[spriteIndex];
    }

    /// <summary>
    /// Called by a button
    /// </summary>
    public void Buy()
    {
        if (ManualSingleton<GameGlobals>.Instance.CheckGoldFunds(set.coins))
        {
            ManualSingleton<QuestionDialog>.Instance.Show(
                    string.Format(Language.Get("CONFIRM_CONVERT_FUNDS"), "<sprite name=\"Coins\">" + set.coins, "<sprite name=\"Cash\">" + set.cash.GetThousandsString()),
                    Language.Get("BUTTON_CANCEL"),
                    string.Format(Language.Get("BUTTON_CONVERT"), "<sprite name=\"Coins\">" + set.coins),
                    OnConvert, Language.Get("TITLE_CONFIRM"),
                    null, DialogDisplayStyles.ShowPrevious);
        }
    }
    void OnConvert(int answer)
    {
        if (answer == 0)
        {
            ManualSingleton<QuestionDialog>.Instance.Hide();
        }
        else
        {
            AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.WAITING_FOR_RESPONSE);

            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(
                ServerInfo.GetBuyCashURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, set.coins),
                OnBuySuccess, null, OnBuyFail, true);
        }
    }
    public void OnBuySuccess(UnityWebRequest www, object param)
    {
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);
        Checkpoint.Economy("Economy_CoinsSpent", "BuyCash", 0);
        ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUser();
        ManualSingleton<QuestionDialog>.Instance.Hide();
    }

    public void OnBuyFail(UnityWebRequest www, object param)
    {
        ManualSingleton<QuestionDialog>.Instance.Change(WebRequestHandler.GetErrorText(www), Language.Get("BUTTON_OK"), string.Empty, ManualSingleton<QuestionDialog>.Instance.Hide, Language.Get("TITLE_ERROR"));
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);
    }
}
