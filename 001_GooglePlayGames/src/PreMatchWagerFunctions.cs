/*
 * Gives UI components instance methods for the wager dialog and amount actions, each forwarding to
 * PreMatchWagerController.Instance, which must exist when any of them is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreMatchWagerFunctions : MonoBehaviour 
{
    public void ShowWagerRequestDialog()
    {
        PreMatchWagerController.Instance.ShowWagerRequestDialog();
    }

    public void HideWagerRequestDialog()
    {
        PreMatchWagerController.Instance.HideWagerRequestDialog();
    }

    public void IncreaseWager()
    {
        PreMatchWagerController.Instance.IncreaseWager();
    }

    public void DecreaseWager()
    {
        PreMatchWagerController.Instance.DecreaseWager();
    }

    public void SendWagerRequest()
    {
        PreMatchWagerController.Instance.SendWagerRequest();
    }
}
