/*
 * Header that appears while a player is dragged. Awake replaces the assigned TeamTacticDelta with
 * a clone parented to the header, then hides the header. Show toggles the header and calls
 * BeginDrag on both auto-scroll areas with the callback.
 */
using UnityEngine;

public class SubstitutesDeltaHeader : MonoBehaviour
{
    public TeamTacticDelta Delta;
    public Renrivan.UIAutoScroll up;
    public Renrivan.UIAutoScroll down;

    public void Awake()
    {
        Delta = GameObject.Instantiate(Delta);
        Delta.transform.SetParent(transform, false);
        gameObject.SetActive(false);
    }

    public void Show(bool show, System.Action OnAutoScrolled = null)
    {
        gameObject.SetActive(show);
        if (show)
        {
            up.BeginDrag(OnAutoScrolled);
            down.BeginDrag(OnAutoScrolled);
        }
    }
}
