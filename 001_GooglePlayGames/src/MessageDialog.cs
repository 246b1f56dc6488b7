/// <summary>
/// Message dialog.
/// </summary>
public abstract class MessageDialog<T> : Dialog<T> where T : MessageDialog<T>
{
	/// <summary>
	/// The UI title text.
	/// </summary>
    public UIText UITitleText;
    /// <summary>
    /// The UI message text.
    /// </summary>
    public UIText UIMessageText;

    /// <summary>
    /// Sets the message.
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    public void SetMessage(string title, string message)
    {
        if (UITitleText != null)
            UITitleText.text = title;

        if (UIMessageText != null)
            UIMessageText.text = message;
    }

	public virtual void Show(string title, string message, DialogDisplayStyles displayStyle = DialogDisplayStyles.Default)
	{
		// The text is set after Show so that BeforeShow or the animation cannot overwrite it; if
		// already visible only the text changes.
		Show(displayStyle, null, true);
		SetMessage(title, message);
	}
}
