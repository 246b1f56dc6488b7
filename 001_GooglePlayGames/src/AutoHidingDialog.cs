using System.Collections;
using UnityEngine;

/// <summary>
/// Dialog that auto hides without any user input after a configurable amount of time.
/// </summary>
/// <typeparam name="T">The type of the subclass.</typeparam>
public class AutoHidingDialog<T> : MessageDialog<T>
  where T : AutoHidingDialog<T>
{
  protected override DialogDisplayStyles DisplayStyle {
    get {
      // Shows whatever was previously displayed behind this dialog instead of hiding it.
      return DialogDisplayStyles.ShowPrevious;
    }
  }

  protected virtual float AutoHideTime {
    get {
      return 5f;
    }
  }

  protected override void AfterShow()
  {
    StartCoroutine(AutoHide());
  }

  private IEnumerator AutoHide()
  {
    yield return new WaitForSeconds(AutoHideTime);
    // The timer is not cancelled if the dialog is closed earlier, so Hide still runs once the
    // delay ends.
    Hide(false);
  }
}
