using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Renrivan
{
	/// <summary>
	/// Text entry over the InputField on the same GameObject (added when missing). Writing text
	/// raises onValueChange as typing does.
	/// </summary>
	public class UITextInputField : MonoBehaviour
	{
		InputField inputField;

		InputField Field
		{
			get
			{
				if (inputField == null)
					inputField = GetComponent<InputField>() ?? gameObject.AddComponent<InputField>();
				return inputField;
			}
		}

		public string text
		{
			get { return Field.text; }
			set { Field.text = value; }
		}

		public Graphic placeholder
		{
			get { return Field.placeholder; }
		}

		public UnityEvent<string> onValueChange
		{
			get { return Field.onValueChanged; }
		}
	}
}
