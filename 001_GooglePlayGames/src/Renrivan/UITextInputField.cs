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
		InputField field;

		InputField Field
		{
			get
			{
				if (field == null)
					field = GetComponent<InputField>() ?? gameObject.AddComponent<InputField>();
				return field;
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
