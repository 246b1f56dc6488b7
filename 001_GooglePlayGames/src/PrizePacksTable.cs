/*
 * Builds the list of prize pack items each time it is enabled, with one pooled item for each
 * quality from the daily pack up to Max.
 */
using UnityEngine;
using privivan.gameLobbyLib;

public class PrizePacksTable : PooledList<PrizePacksItem>
{
    public PrizePacksItem ItemPrefab;

    public void OnEnable()
    {
        RequestRebuild();
    }

    protected override PrizePacksItem GetPrefab()
    {
        return ItemPrefab;
    }

    protected override void Rebuild()
    {
        DiscardAll();

        const PrizePackQuality daily = (PrizePackQuality)(-1);

        // The loop starts at -1, so the daily pack comes first.
        for (var packQuality = daily; packQuality < PrizePackQuality.Max; ++packQuality)
        {
            var item = NextPooledItem();
            item.Set(packQuality);
        }
    }
}
