/*
 * Controls the shared menu bar as a singleton of seven buttons. Every preset except ShowLobby
 * first hides all buttons and then shows its own subset; ShowLobby shows all of them and then
 * hides Back. The bar is hidden on Start and again after each scene load, so nothing shows until a
 * scene's navigation picks a preset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;

public class NavigationMenuBar : ManualSingleton<NavigationMenuBar> 
{
    public Button BackButton;
    public Button PrizesButton;
    public Button HomeButton;
    public Button ShopButton;
    public Button TransferButton;
    public Button SettingsButton;
    public Button DailyChallengesButton;

    public IEnumerable<Component> GetItems()
    {
        yield return this.BackButton;
        yield return this.PrizesButton;
        yield return this.HomeButton;
        yield return this.ShopButton;
        yield return this.TransferButton;
        yield return this.SettingsButton;
        yield return this.DailyChallengesButton;
    }

    /// <summary>
    /// Unity calls this after a new scene loads, which clears whatever the previous scene left
    /// visible.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        HideAll();
    }

    void Start()
    {
        HideAll();
    }

    public void ShowAll()
    {
        foreach (var item in GetItems())
        {
            Show(item);
        }
    }

    public void HideAll()
    {
        foreach (var item in GetItems())
        {
            Hide(item);
        }
    }

    /// <summary>
    /// The null checks let every preset skip buttons that were never assigned.
    /// </summary>
    public void Hide(Component item)
    {
        if (item == null) return;
        item.gameObject.SetActive(false);
    }

    public void Show(Component item)
    {
        if (item == null) return;
        item.gameObject.SetActive(true);
    }

    public void ShowBack()
    {
        HideAll();
        Show(this.BackButton);
    }

    public void ShowBackAndHome()
    {
        HideAll();
        Show(this.BackButton);
        Show(this.PrizesButton);
        Show(this.HomeButton);
    }

    public void ShowHome()
    {
        HideAll();
        Show(this.HomeButton);
    }

    public void ShowLobby()
    {
        ShowAll();
        Hide(this.BackButton);
    }
}
