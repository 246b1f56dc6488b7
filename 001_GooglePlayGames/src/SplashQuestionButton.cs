/*
 * Holds the scene references SplashQuestion fills in for one answer button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashQuestionButton : MonoBehaviour {

	public GameObject ImageParent;
	public UIText Text;
	public Toggle Toggle;

}
