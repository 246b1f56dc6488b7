/*
 * Displays one prize pack in a normal or sale layout and starts its purchase after confirmation.
 * Set picks the layout from the pack's prices and its image from its quality. Buy checks gold and
 * opens a confirm dialog, and a confirm answer hands the pack to PrizePacksService.BuyPrizePack.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;

public class ShopPackItem : MonoBehaviour {
    public UIText title;
    public UIText cost;
    public UIText cost2;
    public UIText description;
    public UIText saleCost;
    public UIText saleDescription;
    public GameObject[] images;

    public int saleWidth;
    public int notSaleWidth;

    public GameObject[] saleVisible;
    public GameObject[] notSaleVisible;

    PrizePack set;
	LayoutElement le;
    
	void Awake () {
		// Set uses this LayoutElement, so it must run after Awake.
		le = GetComponent<LayoutElement> ();
	}
    public void Set (PrizePack pack) {
        set = pack;

		bool sale = set.fullPrice > set.price;

		le.minWidth = sale ? saleWidth : notSaleWidth;
		for (int i = 0; i < saleVisible.Length; i++) {
			saleVisible [i].SetActive (sale);
		}

		for (int i = 0; i < notSaleVisible.Length; i++) {
			notSaleVisible [i].SetActive (!sale);
		}

        title.text = set.title;
        description.text = set.description;
        // A sale means fullPrice is above price. During a sale both cost labels show the full
        // price and saleCost shows the lower one: price 80 with fullPrice 100 gives cost "100" and
        // saleCost "80". Without a sale, both labels show price.
        cost.text = cost2.text = "" + (sale ? set.fullPrice : set.price);
        if (sale)
        {
            saleDescription.text = set.saleDescription;
            saleCost.text = "" + set.price;           
        }
        for (int i = 0; i < images.Length; ++i) {
            // At most one image stays active: the one whose index equals the quality cast to int.
            images [i].SetActive ((int)set.quality == i);
        }
    }

    /// <summary>
    /// Called by a button
    /// </summary>
    public void Buy()
    {
        int cost = set.price;
        string costString = cost.ToString();

        if (ManualSingleton<GameGlobals>.Instance.CheckGoldFunds(cost))
        {
            costString += " <sprite name=\"Coins\">";
            ManualSingleton<QuestionDialog>.Instance.Show(
                string.Format(Language.Get("CONFIRM_BUY_PACK"), set.title, costString),
                Language.Get("BUTTON_CANCEL"), string.Format(Language.Get("BUTTON_BUY"), costString),
                OnBuyAnswer, Language.Get("TITLE_CONFIRM"), null, DialogDisplayStyles.ShowPrevious);
        }
    }

    void OnBuyAnswer(int answer)
    {
        // Zero, the Cancel button, or any lower value hides the dialog; this method does not hide
        // it on confirm.
        if (answer < 1)
        {
            ManualSingleton<QuestionDialog>.Instance.Hide();
            return;
        }

        ManualSingleton<PrizePacksService>.Instance.BuyPrizePack(set);
    }
}
