/// <summary>
/// Sets the screen title to the beta heading, then opens a dismissable dialog with the beta text.
/// </summary>
public static class BetaDialog
{
  #region Public Methods

  public static void Show()
  {
    ScreenTitle.SetMessage(Language.Get("TITLE_BETA"), string.Empty);
    DismissableDialog.Instance.Show(Language.Get("TITLE_BETA"), Language.Get("BODY_BETA"), DialogDisplayStyles.Default);
  }

  #endregion
}
