/*
 * Lists every entry of BadgeDefinitions.ShopBadges as a pooled ShopBadgeItem. It rebuilds on
 * enable and on each BadgeService update event raised while it is enabled.
 */
using UnityEngine;

public class ShopBadgeTable : PooledList<ShopBadgeItem>
{
    public GameObject visibleIfNoItems;
    public ShopBadgeItem ItemPrefab;

    public void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps one handler per enabled period, so
        // repeated enable cycles don't stack rebuilds.
        ManualSingleton<BadgeService>.Instance.OnBadgesUpdated += RequestRebuild;
        RequestRebuild();
    }

    void OnDisable()
    {
        ManualSingleton<BadgeService>.Instance.OnBadgesUpdated -= RequestRebuild;
    }

    protected override ShopBadgeItem GetPrefab()
    {
        return ItemPrefab;
    }

    protected override void Rebuild()
    {
        DiscardAll();

        foreach (var value in BadgeDefinitions.ShopBadges)
        {
            NextPooledItem().Set(value);
        }

        if (visibleIfNoItems != null)
            visibleIfNoItems.SetActive(BadgeDefinitions.ShopBadges.Count == 0);
    }
}
