using UnityEngine;

public class TipOfTheDayDisplay : MonoBehaviour {

	void OnEnable()
	{
		//type is known by gameobject
		gameObject.GetComponent<UIText>().text = TipOfTheDayService.Tip;
	}
}
