using UnityEngine;

/// <summary>
/// A stat row: a name and one value, or a value for each side.
/// </summary>
public class StatsItem : MonoBehaviour
{
	public UIText UIName;
	public UIText UIValue1;
	public UIText UIValue2;

	/// <summary>
	/// name is a language key.
	/// </summary>
	public void SetName(string name)
	{
		this.name = name;
		UIName.text = Language.Get(name);
	}

	public void SetValues(int value1, int value2)
	{
		UIValue1.text = value1.ToString();
		UIValue2.text = value2.ToString();
	}

	public void SetValues(string value)
	{
		UIValue1.text = value;
		if (UIValue2 != null)
			UIValue2.text = string.Empty;
	}
}
