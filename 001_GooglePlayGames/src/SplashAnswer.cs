/*
 * Holds inspector references to an icon object and a text label; it contains no logic.
 */
using UnityEngine;

public class SplashAnswer : MonoBehaviour {
    public GameObject icon;
    public UIText text;
}
