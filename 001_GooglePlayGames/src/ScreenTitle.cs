/// <summary>
/// The title and subtitle shown at the top of the screen.
/// </summary>
public class ScreenTitle : ManualSingleton<ScreenTitle>
{
	public UIText Title;
	public UIText Subtitle;

	public static void SetMessage(string title, string subtitle)
	{
		if (!Exists)
			return;

		Instance.Title.text = title;
		Instance.Subtitle.text = subtitle;
	}
}
