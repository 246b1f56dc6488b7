using System;
using privivan.gameLobbyLib;
using UnityEngine;

/// <summary>
/// All state is static, so only one purchase flow exists at a time. Calling Show again before it
/// finishes replaces the player and the callback.
/// </summary>
public class BuyPlayer
{
    private static Player player;
    private static LegendPlayer legendPlayer;
    private static Action<bool> onFinish;
    private static bool bought;

    public static void Show(Player p, Action<bool> finish = null)
    {
        bought = false;
        onFinish = finish;
        player = p;
        // A player found in the legend list is priced in gold at legendPlayer.price. Any other
        // player is priced in club funds at GetValue().
        legendPlayer = ManualSingleton<LegendPlayersService>.Instance.Find(player);

        string currency = string.Empty;
        if (legendPlayer == null)
        {
            // When funds are short, the callback gets false at once and no dialog is shown.
            if (!ManualSingleton<GameGlobals>.Instance.CheckClubFunds(p.GetValue()))
            {
                if (finish != null)
                    finish(false);
                return;
            }

            currency = UnitsManager.GetFundsCurrency(p.GetValue());
        }
        else
        {
            if (!ManualSingleton<GameGlobals>.Instance.CheckGoldFunds(legendPlayer.price))
            {
                if (finish != null)
                    finish(false);
                return;
            }

            currency = UnitsManager.GetGoldCurrency(legendPlayer.price);
        }

        ManualSingleton<QuestionDialog>.Instance.Show(string.Format(Language.Get("CONFIRM_BUY_PLAYER"), NetworkedTypeExtensions.GetLongName(player.BasePlayer), currency), // Message Text
                     Language.Get("BUTTON_CANCEL"), // Text for the button to the left
                     string.Format(Language.Get("BUTTON_BUY_PLAYER"), currency), // Text for the button to the right
                     OnBuyAnswer, // Ask the code that called it to have a look at the answer
                     Language.Get("TITLE_BUY_PLAYER"), // Title at the top of the dialog
                     null,
                     DialogDisplayStyles.ShowPrevious);
    }
    
    private static void OnFinishBuy(string err)
    {
        if (err == null)
        {
            // Set before waiting, so Finished reports true once WaitingManager lets it run.
            bought = true;
            AutoSingleton<WaitingManager>.Instance.Then(()=>{
                Finished();
            });
        }
        else
        {
            // The open dialog is reused to show the error. Its OK button ends the flow with bought
            // still false.
            ManualSingleton<QuestionDialog>.Instance.Change(err, // Message Text
                     Language.Get("BUTTON_OK"), // Text for the button to the left
                     null, // Text for the button to the right
                     Finished, // Ask the code that called it to have a look at the answer
                     Language.Get("TITLE_ERROR"),
                     null);
        }
    }

    static void Finished(int answer)
    {
       Finished();
    }

    static void Finished()
    {
       ManualSingleton<QuestionDialog>.Instance.Hide();
       if (onFinish != null)
       {
           // Cleared before invoking, so the callback runs at most once even if Finished is
           // reached again.
           var callback = onFinish;
           onFinish = null;
           callback(bought);
        }
    }
    

    static void OnBuyAnswer(int answer)
    {
        // Only answer 1 goes on to the purchase. Any other value ends the flow with bought false.
        if (answer != 1)
        {
            Finished();
            return;
        }

        if (legendPlayer == null)
            ManualSingleton<LocalTeamLoader>.Instance.Team.BuyPlayer(player, OnFinishBuy);
        else
            ManualSingleton<LegendPlayersService>.Instance.BuyLegendPlayer(legendPlayer, OnFinishBuy);
    }
}
