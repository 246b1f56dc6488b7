/*
 * Holds an index into its value names and shows the matching name. Next and Previous step the
 * index around the list, wrapping at either end, and raise OnUserChangedValue; SetValue does not
 * raise it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks one of its value names with previous and next buttons; the index is the value.
/// </summary>
public class EnumInputSetting : InputSetting
{
	public UIText UIValueText;
	public Button PreviousButton;
	public Button NextButton;

	public event Action OnUserChangedValue;

	string[] names = new string[0];
	int value;

	void Awake()
	{
		if (PreviousButton != null)
			PreviousButton.onClick.AddListener(Previous);
		if (NextButton != null)
			NextButton.onClick.AddListener(Next);
	}

	public override void SetValueNames(params string[] values)
	{
		names = values;
		SetValue(value);
	}

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int value)
	{
		this.value = value;
		if (UIValueText != null && value >= 0 && value < names.Length)
			UIValueText.text = names[value];
	}

	public void Next()
	{
		Change(1);
	}

	public void Previous()
	{
		Change(-1);
	}

	void Change(int step)
	{
		if (names.Length == 0)
			return;
		// Adding names.Length keeps the sum non-negative before the modulo. With 3 names, Previous
		// from 0 gives (0 - 1 + 3) % 3 = 2.
		SetValue((value + step + names.Length) % names.Length);
		if (OnUserChangedValue != null)
			OnUserChangedValue();
	}
}
