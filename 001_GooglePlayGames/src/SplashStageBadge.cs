/*
 * Holds background and foreground references for a stage badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashStageBadge : MonoBehaviour {

	public Graphic background;
	public Graphic foregroundUnfilled;
	public GameObject foregroundFilled;

	void Start()
	{
	}
}
