/*
 * Shows one in-app coin purchase from IAPCore and passes the button press to that offer's own Buy,
 * with no confirmation dialog here.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;

public class ShopCoinsItem : MonoBehaviour {
    public UIText coins;
    public UIText cost;
    public UIText title;
    public UnityEngine.UI.Image image;
	public UIText name;
    public GameObject titleBarVisibility;
    public Sprite[] sprites;


    IAPCore.Coins set;
    
    public void Set (IAPCore.Coins coins) {
        set = coins;
		this.coins.text = set.iapItem.buysNumberOfGoldCoins.ToString ();
		cost.text = set.Cost;
		bool hasTitle = !string.IsNullOrEmpty( set.iapItem.titleTag );
        if (titleBarVisibility)
        {
            titleBarVisibility.SetActive(hasTitle);
            title.text = set.iapItem.titleTag;
        }

        if (name)
        {
			name.gameObject.SetActive(!hasTitle);
            name.text = set.iapItem.name;
        }

		// Here coins is the method parameter, not the label field, which is reached as this.coins.
		// The 1-based IconID is clamped to the last sprite, as in ShopCashItem.
		int si = coins.IconID - 1;
		if (si > sprites.Length - 1)
			si = sprites.Length - 1;

		image.sprite = sprites [si];
    }

    /// <summary>
    /// Called by a button
    /// </summary>
    public void Buy()
    {
        set.Buy();
    }
}
