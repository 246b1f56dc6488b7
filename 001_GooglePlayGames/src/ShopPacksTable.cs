/*
 * Holds a plain pack description class and a table that lists IAPCore's prize packs as pooled
 * ShopPackItems on each enable.
 */
using UnityEngine;
using privivan.gameLobbyLib;

public class ShopPack
{
    public string title;
    public int image;
    public string description;
    public int cost;
    public string saleDescription;
    public int saleCost;

    /// <summary>
    /// When the sale arguments are not given, they default to null and -1.
    /// </summary>
    public ShopPack(
        string title, int image, string desc, int cost,
        string saleDesc = null, int saleCost = -1)
    {
        this.title = title;
        this.image = image;
        this.description = desc;
        this.cost = cost;
        this.saleDescription = saleDesc;
        this.saleCost = saleCost;
    }
}

public class ShopPacksTable : PooledList<ShopPackItem> {
    public ShopPackItem ItemPrefab;
    
    public void OnEnable()
    {
        RequestRebuild();
    }

    protected override ShopPackItem GetPrefab()
    {
        return ItemPrefab;
    }

    protected override void Rebuild()
    {
        DiscardAll();

        // With no packs loaded the list stays empty, because DiscardAll has already run, and an
        // error is logged.
        if (IAPCore.PrizePacks == null)
        {
            Debug.LogError("Not Prize Packs Loaded!");
            return;
        }

        foreach (PrizePack pp in IAPCore.PrizePacks)
        {
            NextPooledItem().Set(pp);
        }
    }
}
