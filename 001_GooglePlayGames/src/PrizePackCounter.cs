/*
 * Shows the number of unopened prize packs on a badge that is hidden at zero, and refreshes it on
 * the service's update event while this object is enabled.
 */
using UnityEngine;


public class PrizePackCounter : MonoBehaviour
{
    public GameObject visibility;
    public UIText counter;

    private void OnEnable()
    {
        ManualSingleton<PrizePacksService>.Instance.OnUnopenedPrizePacksUpdated += Refresh;

        if (ManualSingleton<PrizePacksService>.Instance.UnopenedPrizePacksAvailable)
        {
            Refresh();

        }
        else
        {
            SetCount(0);
        }
    }

    private void OnDisable()
    {
        // Skips unsubscribing when the service no longer exists.
        if (ManualSingleton<PrizePacksService>.Exists)
        {
            ManualSingleton<PrizePacksService>.Instance.OnUnopenedPrizePacksUpdated -= Refresh;
        }
    }

    private void Refresh()
    {
        SetCount(ManualSingleton<PrizePacksService>.Instance.UnopenedPrizePackList.Count);
    }

    private void SetCount(int count)
    {
        visibility.SetActive(count > 0);

        // At zero the badge is hidden, so the old text is left as it was.
        if (count > 0)
        {
            counter.text = count.ToString();
        }
    }
}
