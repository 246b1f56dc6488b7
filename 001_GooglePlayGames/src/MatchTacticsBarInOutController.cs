/*
 * Keeps the tactics bar hidden during penalties: a show request then hides it, otherwise it shows
 * normally.
 */
using UnityEngine;

public class MatchTacticsBarInOutController : BasicInOutAnimationController
{
    #region implemented abstract members of BasicInOutAnimationController

    protected override void OnShow()
    {
        if (MatchEvents.Instance.State == global::MatchEvents.States.Penalities)
        {
            Hide();
        }
        else
        {
            base.OnShow();
        }
    }

    #endregion
}
