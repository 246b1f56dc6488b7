using System;
using UnityEngine;

/// <summary>
/// Input dialog.
/// </summary>
public class InputDialog : MessageDialog<InputDialog>
{
	/// <summary>
	/// The text Value.
	/// </summary>
	/// <value>The value.</value>
	public string Value
	{
		get { return Input.text; }
		set { Input.text = value; }
	}

	protected override DialogDisplayStyles DisplayStyle
	{
		get { return DialogDisplayStyles.ShowHeader; }
	}



	public event Action OnOKButtonClick;

	/// <summary>
	/// Raises the level was loaded event.
	/// </summary>
	/// <param name="level">Level.</param>
	private void OnLevelWasLoaded(int level)
	{
		// Hidden on scene load without going back through navigation.
		Hide(false);
	}

    public Renrivan.UITextInputField Input;

	public void OKButtonClick()
	{
		// The dialog is hidden before the handler runs, so the handler may show another dialog;
		// the handler is cleared before it runs so it fires once.
		Hide();
		var handler = OnOKButtonClick;
		OnOKButtonClick = null;
		if (handler != null)
			handler();
	}
}
