/*
 * Fills a pooled list with one ShopCashItem per coinsForCash offer set in the inspector, in array
 * order, each time the component is enabled.
 */
using UnityEngine;

public class ShopCashTable : PooledList<ShopCashItem>
{
    public ShopCashItem ItemPrefab;

    public ShopCashItem.CoinsForCash[] coinsForCash; 

    public void OnEnable()
    {
        RequestRebuild();
    }

    protected override ShopCashItem GetPrefab()
    {
        return ItemPrefab;
    }

    protected override void Rebuild()
    {
        DiscardAll();

        for (int i = 0; i < coinsForCash.Length; i++)
        {
            NextPooledItem().SetCoinsForCash(coinsForCash[i]);
        }
    }
}
