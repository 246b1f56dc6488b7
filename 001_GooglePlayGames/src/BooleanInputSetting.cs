using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A setting on a Toggle; its value names are the off and on labels.
/// </summary>
public class BooleanInputSetting : InputSetting
{
	public Toggle Toggle;
	public UIText UIValueText;

	string[] names = new string[0];

	public override void SetValueNames(params string[] values)
	{
		names = values;
		SetValue(Toggle != null && Toggle.isOn);
	}

	public void SetValue(bool value)
	{
		if (Toggle != null)
			Toggle.isOn = value;
		int i = value ? 1 : 0;
		if (UIValueText != null && i < names.Length)
			UIValueText.text = names[i];
	}
}
