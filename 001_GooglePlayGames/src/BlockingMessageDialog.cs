using UnityEngine.UI;
using System;

/// <summary>
/// Dialog for a message that must be responded to before it will be dismissed.
/// Unlike the MessageDialog base, this dialog hides any windows
/// behind it.
/// </summary>
public class BlockingMessageDialog : MessageDialog<BlockingMessageDialog>
{
  #region Public Fields

  public Button Button;
  public UIText UIButtonText;

  #endregion

  #region Private Fields

  private Action ButtonClickAction;

  #endregion

  #region MessageDialog Methods

  protected override DialogDisplayStyles DisplayStyle { get { return DialogDisplayStyles.DialogOnly; } }

  protected override void Awake()
  {
    // The listener reads ButtonClickAction at click time, so SetButton can change the action later
    // without adding another listener.
    Button.onClick.AddListener(
      delegate{
        if(ButtonClickAction != null)
          ButtonClickAction();
      }
    );

    base.Awake();
  }

  protected override bool BeforeShow()
  {
    // The button is hidden on every show; SetButton must be called after Show to make it visible
    // for that message.
    Button.gameObject.SetActive(false);

    return base.BeforeShow();
  }

  protected override void OnBackButtonPressed()
  {
    //  Prevent back button presses from closing the BlockingMessageDialog; the only way the dialog
    //  should be shown is if the popup needs to be responded to before it will be dismissed
  }

  #endregion

  #region Instance Functions

  public void SetButton(string message, Action onClick)
  {    
    // The previous action is replaced, not added to, so only the most recent onClick runs.
    Button.gameObject.SetActive(true);

    UIButtonText.text = message;

    ButtonClickAction = onClick;
  }

  #endregion
}
