/*
 * Colours SplashSummary uses for selected and unselected backgrounds and foregrounds.
 */
using UnityEngine;

public class SplashSummaryCols : MonoBehaviour {
	public Color selectedBGCol;
	public Color unselectedBGCol;

	public Color selectedFGCol;
	public Color unselectedFGCol;
}
