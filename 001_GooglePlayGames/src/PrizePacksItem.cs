/*
 * Displays one prize pack entry: its title with the held count, its four vector art pieces, and
 * either a buy button, an open button or a countdown timer. Set chooses the state from the count
 * the service reports. For the daily pack with none held, Set starts a once-per-second countdown
 * coroutine and subscribes to the service's update event, whose handler calls Set again with the
 * stored quality. Open hides every button, shows the spinner and asks the service to open the
 * stored pack.
 */
using UnityEngine;
using System.Collections;
using privivan.gameLobbyLib;
using UnityEngine.UI;

public class PrizePacksItem : MonoBehaviour
{
    public UIText title;

    // Vector pack art.
    public SVGImporter.SVGImage ballTop;
    public SVGImporter.SVGImage ballBot;
    public SVGImporter.SVGImage cardTop;
    public SVGImporter.SVGImage cardBot;

    // States.
    public GameObject buyButton;
    public GameObject openButton;
    public GameObject spinner;
    public GameObject timerButton;

    // Timer digits.
    public Image[] timerDigits;

    PrizePackQuality set;

    Coroutine timerCR;

    /// <summary>
    /// The daily pack is represented by the quality value -1.
    /// </summary>
    const PrizePackQuality daily = (PrizePackQuality)(-1);

    public void Set(PrizePackQuality quality)
    {
        this.set = quality;
        var count = PrizePacksService.Instance.GetPrizePackCount(quality);
        var definition = PackBackDefinitions.GetPack(quality);

        // Setup UI.
        title.text = string.Format(Language.Get("PACK"+quality.ToString()), count);
      
        // The timer appears only for the daily pack when none are held; other packs with none held
        // show the buy button instead.
        bool showTimer = count <= 0 && quality == daily;
        
        buyButton.SetActive(count <= 0 && quality != daily);
        openButton.SetActive(count > 0);
        timerButton.SetActive(showTimer);
        spinner.SetActive(false);

        ballTop.vectorGraphics = definition.ballTop;
        ballBot.vectorGraphics = definition.ballBot;
        cardTop.vectorGraphics = definition.cardTop;
        cardBot.vectorGraphics = definition.cardBot;

        if (timerCR != null)
        {
            StopCoroutine(timerCR);
            timerCR = null;
        }

        // Removing the handler first keeps at most one subscription, however many times Set runs.
        PrizePacksService.Instance.OnUnopenedPrizePacksUpdated -= OnUnopenedPrizePacksUpdated;
        if (showTimer)
        {
            timerCR = StartCoroutine(UpdateTimer());
            PrizePacksService.Instance.OnUnopenedPrizePacksUpdated += OnUnopenedPrizePacksUpdated;
        }
    }

    void OnUnopenedPrizePacksUpdated()
    {
        // The handler unsubscribes itself, and Set subscribes again only if the timer is still
        // needed.
        PrizePacksService.Instance.OnUnopenedPrizePacksUpdated -= OnUnopenedPrizePacksUpdated;
        Set(set);
    }

    IEnumerator UpdateTimer()
    {
        // Starting at 1 makes the loop run at least once.
        int totalSeconds = 1;
        while (totalSeconds > 0)
        {
            totalSeconds = PrizePacksService.Instance.SecondsToReward();

            // Example: 3725 seconds gives 1 hour, leaving 125 seconds, which gives 2 minutes and 5
            // seconds.
            int seconds = totalSeconds;
            int hours = seconds/3600;

            seconds -= hours*60*60;

            int minutes = seconds/60;
            seconds -= minutes*60;

            // The digit images come in pairs: hours use 0 and 1, minutes use 2 and 3, and seconds
            // use 4 and 5.
            Digits.SetTwoDigitNumber(timerDigits[1], timerDigits[0], hours);
            Digits.SetTwoDigitNumber(timerDigits[3], timerDigits[2], minutes);
            Digits.SetTwoDigitNumber(timerDigits[5], timerDigits[4], seconds);

            yield return new WaitForSeconds(1f);
        }

        // Once the countdown reaches zero, the service is refreshed.
        PrizePacksService.Instance.Refresh();
    }

    public void Buy()
    {
        ShopDialog.Instance.Show(ShopDialog.Areas.Packs);
    }

    public void Open()
    {
        buyButton.SetActive(false);
        openButton.SetActive(false);
        timerButton.SetActive(false);
        spinner.SetActive(false);
        spinner.SetActive(true);

        PrizePacksService.Instance.OpenPrizePack(set); 
    }

    public void OnApplicationPause(bool paused)
    {
        // On resume the service is refreshed, because time passed while the app was paused.
        if (!paused)
        {
            PrizePacksService.Instance.Refresh();
        }
    }

}
