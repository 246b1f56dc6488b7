using UnityEngine;

/// <summary>
/// A form of labelled inputs, created from prefabs by input type under this transform.
/// </summary>
public abstract class SettingsForm : MonoBehaviour
{
	public enum SettingTypes
	{
		Enum,
		Boolean
	}

	public EnumInputSetting EnumInputPrefab;
	public BooleanInputSetting BooleanInputPrefab;

	public Setting[] Settings = new Setting[0];

	/// <summary>
	/// Label and value names are language keys.
	/// </summary>
	protected Setting CreateNewSetting(string label, SettingTypes type, params string[] values)
	{
		InputSetting prefab = type == SettingTypes.Enum ? (InputSetting)EnumInputPrefab : BooleanInputPrefab;
		InputSetting input = Instantiate(prefab, transform, false);
		input.name = label;
		input.SetLabel(Language.Get(label));
		string[] names = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
			names[i] = Language.Get(values[i]);
		input.SetValueNames(names);
		return new Setting { Label = label, InputSetting = input };
	}
}
