using static privivan.MatchSupport.Tactics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button in the formation picker, standing for a single Formation value.
/// </summary>
public class TeamFormationSub : EnumPrefabCollectionItem {

  public Color[] defaultBGCol;
  public Graphic defaultBG;
  public Image flashIcon;

  private UIAnimatedHighlight highlight;

  public override void Refresh() {
    // Update the icon, text and styling for this
    SelectableStyler selectable = GetComponent<SelectableStyler>();
    selectable.SetDisplayName(GetValueString((Formation)Value));
    Sprite iconSprite = GetValueSprite((Formation)Value);
    selectable.SetIcon(iconSprite);
    if (flashIcon) {
      flashIcon.sprite = iconSprite;
    }

    // Determine highlight state and default/original Formation
    bool _selected = Equals(OwnerCollection.SelectedValue, Value);
    // _selected marks the player's pick and _default marks the formation in force. Both can be
    // true at once.
    bool _default = Equals(OwnerCollection.DefaultValue, Value);
    selectable.Toggle(OwnerCollection.StyleProvider, _selected);
    if (defaultBG) {
      // defaultBGCol needs at least two entries: index 1 for the default formation, index 0 for
      // the rest.
      defaultBG.color = defaultBGCol[_default ? 1 : 0];
    }

    // If selected, send our BG and the type info to the animated highlight
    if (_selected) {
      
      // If we haven't found a highlight yet, look from our parent down to our children for it
      if (highlight == null && transform.parent != null) {
        // The result is cached in highlight, so the search runs only until it finds one. Siblings'
        // subtrees are searched first, then ancestors.
        highlight = transform.parent.gameObject.GetComponentInChildren<UIAnimatedHighlight>();
      }

      // If we're still missing a highlight, continue searching from ourselves up through our parents for it
      if (highlight == null) {
        highlight = GetComponentInParent<UIAnimatedHighlight>();
      }

      // Update the highlight with our backdrop
      if (highlight != null) {
        highlight.Highlight(transform as RectTransform, defaultBG.transform as RectTransform);
      }

      // Reports the selected value to the parent collection on every refresh while this item is
      // selected.
      UpdateDelta();
    }
  }

  private void UpdateDelta() {
    ((TeamFormationSubCollection)OwnerCollection).parentColection.OptionSelected((int)Value);
  }

  public void OnClick() {
    OwnerCollection.Select(Value);
    UpdateDelta();
  }

  public static string GetValueString(Formation type) {
    return Language.GetEnum(type);
  }

  public static Sprite GetValueSprite(Formation type) {
    // The sprite path is "Formations/" followed by the formation's icon id from Language.
    string spriteID = "Formations/" + Language.GetEnumIconID(type);
    return ManualSingleton<ResourceSprites>.Instance.GetSprite(spriteID, true);
  }

  /// <summary>
  /// Does nothing until a Refresh with this item selected has found a highlight.
  /// </summary>
  public void Flash(float duration) {
    if (highlight != null) {
      highlight.Flash(duration, flashIcon);
    }
  }

}
