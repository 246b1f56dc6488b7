/*
 * Shop window that shows one content area at a time and reports area switches. Show(area) hides
 * all six panels and enables the one matching area. It raises onAreaChange only when the area
 * actually changed, and then opens the dialog through the base Show.
 */
using System;
using UnityEngine;

public class ShopDialog : Dialog<ShopDialog> {
    /// <summary>
    /// The values are powers of two, but Show matches one exact value, so None or a combination of
    /// values leaves every panel hidden.
    /// </summary>
    public enum Areas
    {
        None = 0,
        Coins = 1,
        Cash = 2,
        Packs = 4,
        Legends = 8,
        Badges = 16,
        Avatars = 32
    }

    Areas curArea = Areas.None;
    public Areas CurrentArea {
        get { return curArea; }
    }

    public GameObject coins;
    public GameObject cash;
    public GameObject packs;
    public GameObject legends;
    public GameObject badges;
    public GameObject avatars;

    protected override DialogDisplayStyles DisplayStyle
    {
        get { return DialogDisplayStyles.ShowHeader; }
    }

    public Action onAreaChange;

	void HideAll () {
        coins.SetActive(false);
        cash.SetActive(false);
        packs.SetActive(false);
        legends.SetActive(false);
        badges.SetActive(false);
        avatars.SetActive(false);
	}

    public void Show(Areas area)
    {
        HideAll();
        switch (area)
        {
            case Areas.Cash:
                cash.SetActive(true);
                break;
            case Areas.Coins:
                coins.SetActive(true);
                break;
            case Areas.Packs:
                packs.SetActive(true);
                break;
            case Areas.Legends:
                legends.SetActive(true);
                break;
            case Areas.Badges:
                badges.SetActive(true);
                break;
            case Areas.Avatars:
                avatars.SetActive(true);
                break;
        }

        // curArea is set before the event is raised, so listeners such as ShopTab read the new
        // CurrentArea.
        if (curArea != area)
        {
            curArea = area;

            if (onAreaChange != null)
                onAreaChange();
        }

        Show();
    }
}
