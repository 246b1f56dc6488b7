/// <summary>
/// One row of a SettingsForm: its label and the input that edits it.
/// </summary>
public class Setting
{
	public string Label;
	public InputSetting InputSetting;
}
