/*
 * Button targets that each call ShopDialog.Show with one area. That call hides the other panels
 * first, so the same methods open the shop and switch between its areas.
 */
using UnityEngine;

public class ShopNavigation : MonoBehaviour
{
    public void OpenCoins()
    {
        ManualSingleton<ShopDialog>.Instance.Show(ShopDialog.Areas.Coins);
    }

    public void OpenCash()
    {
        ManualSingleton<ShopDialog>.Instance.Show(ShopDialog.Areas.Cash);
    }

    public void OpenPacks()
    {
        ManualSingleton<ShopDialog>.Instance.Show(ShopDialog.Areas.Packs);
    }

    public void OpenLegends()
    {
        ManualSingleton<ShopDialog>.Instance.Show(ShopDialog.Areas.Legends);
    }

    public void OpenBadges()
    {
        ManualSingleton<ShopDialog>.Instance.Show(ShopDialog.Areas.Badges);
    }

    public void OpenAvatars()
    {
        ManualSingleton<ShopDialog>.Instance.Show(ShopDialog.Areas.Avatars);
    }
}
