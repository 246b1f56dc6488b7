/*
 * Lists every avatar in AvatarDefinitions.Locked as a pooled ShopAvatarItem. It rebuilds on enable
 * and on each AvatarService update raised while it is enabled.
 */
using UnityEngine;

public class ShopAvatarTable : PooledList<ShopAvatarItem>
{
    public GameObject visibleIfNoItems;
    public ShopAvatarItem ItemPrefab;

    public void OnEnable()
    {
        ManualSingleton<AvatarService>.Instance.OnAvatarsUpdated += RequestRebuild;
        RequestRebuild();
    }

    void OnDisable()
    {
        ManualSingleton<AvatarService>.Instance.OnAvatarsUpdated -= RequestRebuild;
    }

    protected override ShopAvatarItem GetPrefab()
    {
        return ItemPrefab;
    }

    protected override void Rebuild()
    {
        DiscardAll();

        foreach (var value in AvatarDefinitions.Locked)
        {
            NextPooledItem().Set(value);
        }

        // The optional empty-state object shows only when no locked avatars remain.
        if (visibleIfNoItems != null)
            visibleIfNoItems.SetActive(AvatarDefinitions.Locked.Count == 0);
    }
}
