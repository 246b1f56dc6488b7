/// <summary>
/// Dismissable dialog.
/// </summary>
public class DismissableDialog : MessageDialog<DismissableDialog>
{
	protected override DialogDisplayStyles DisplayStyle
	{
		get { return DialogDisplayStyles.ShowHeader; }
	}
	/// <summary>
	/// A scene load hides the dialog without Back, since the navigation stack belongs to the old
	/// scene.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		Hide(false);
	}

	public void OKButtonClick()
	{
		Hide();
	}
}
