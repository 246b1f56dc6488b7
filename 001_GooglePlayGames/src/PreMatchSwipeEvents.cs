/*
 * Turns Draggable.DisableAll on while the swipe controller targets page index 2 and off for every
 * other page.
 */
using UnityEngine;

public class PreMatchSwipeEvents : MonoBehaviour
{
    private void Start()
    {
        GetComponent<SwipeController>().OnPageTargeted += OnPageTargeted;
    }

    private void OnPageTargeted(int index)
    {
        if (index == 2)
        {
            Draggable.DisableAll = true;
        }
        else
        {
            Draggable.DisableAll = false;
        }
    }
}
