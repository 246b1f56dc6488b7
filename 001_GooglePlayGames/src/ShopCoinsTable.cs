/*
 * On each enable, rebuilds a pooled list with one ShopCoinsItem for every offer in
 * IAPCore.CoinsShop, in enumeration order.
 */
using UnityEngine;
using privivan.gameLobbyLib;

public class ShopCoinsTable : PooledList<ShopCoinsItem> {
    public ShopCoinsItem ItemPrefab;
    
    public void OnEnable()
    {
        RequestRebuild();
    }

    protected override ShopCoinsItem GetPrefab()
    {
        return ItemPrefab;
    }

    protected override void Rebuild()
    {
        DiscardAll();

        var coinsShop = IAPCore.CoinsShop;
        foreach (IAPCore.Coins c in coinsShop)
        {
            NextPooledItem().Set(c);
        }
    }
}
