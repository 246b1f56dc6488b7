/*
 * Abstract base for setting widgets: subclasses define the value names, and the base sets the
 * label text.
 */
using UnityEngine;

public abstract class InputSetting : MonoBehaviour {
  [SerializeField] public UIText UILabelText;
  [SerializeField] private UnityEngine.UI.Text LabelText;
  public abstract void SetValueNames( params string[] values );
  public void SetLabel(string label) {
    // Without a UIText assigned, the label stays unchanged.
    if(UILabelText != null) {
      UILabelText.text = label;
    };
  }
}
