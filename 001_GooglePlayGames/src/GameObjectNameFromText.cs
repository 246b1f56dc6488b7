/*
 * Every frame, even in the editor, renames the object to its UIText text, otherwise its Text text.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GameObjectNameFromText : MonoBehaviour
{
	private void Update()
	{
		UIText uiText = GetComponent<UIText>();
		if (uiText != null)
		{
			this.gameObject.name = uiText.text;
		}
		else
		{
			this.gameObject.name = GetComponent<Text>().text;
		}
	}
}
