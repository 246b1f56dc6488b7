using UnityEngine;
using UnityEngine.UI;

using privivan.MatchSupport;
using Tactics = privivan.MatchSupport.Tactics;
using Formation = privivan.MatchSupport.Tactics.Formation;
using Mentality = privivan.MatchSupport.Tactics.Mentality;
using PlayStyle = privivan.MatchSupport.Tactics.PlayStyle;
using PlayFocus = privivan.MatchSupport.Tactics.PlayFocus;
using Aggression = privivan.MatchSupport.Tactics.Aggression;
using Offside = privivan.MatchSupport.Tactics.Offside;
using CounterAttack = privivan.MatchSupport.Tactics.CounterAttack;

public class TeamTactic : EnumPrefabCollectionItem {

  public Color[]             defaultBGCol;
  public    Graphic          defaultBG;        //!< the backgound image for this tactic (solid)
  public    bool             animateHighlight;

  private UIAnimatedHighlight highlight;
  public  Image               flashIcon;

  // ----------------------------------------------------------------------------
  public override void Refresh() {
    // A SelectableStyler is required on the same object.
    SelectableStyler style = GetComponent<SelectableStyler>();
    style.SetDisplayName(GetValueString(Value));
    Sprite icon = GetValueSprite(Value);
    style.SetIcon(icon);

    // HACK because for some reason the button is flashing, not the flash set that is turned on
    flashIcon.sprite = icon;

    // Update the selected status
    bool selected = object.Equals(OwnerCollection.SelectedValue, Value);
    // The default value uses defaultBGCol[1] and all other values use [0], so defaultBGCol needs
    // two entries whenever defaultBG is set.
    bool isDefault = object.Equals(OwnerCollection.DefaultValue, Value);

    style.Toggle(OwnerCollection.StyleProvider, selected);

    // the normal background (blue) or the default background (i.e black)
    if (defaultBG)
      defaultBG.color = defaultBGCol[isDefault ? 1 : 0];



    // Move to the selected item
    if (selected) {
      // Find the animated highlight in the parent group
      if (highlight == null && transform.parent != null) {
        // The highlight is cached after the first lookup. Siblings under the parent are searched
        // first, then ancestors.
        highlight = transform.parent.gameObject.GetComponentInChildren<UIAnimatedHighlight>();
      }
      // Find the animated highlight in the parent hierarchy
      if (highlight == null) {
        highlight = GetComponentInParent<UIAnimatedHighlight>();
      }
      // Move if possible
      if (highlight != null) {
        // The highlight is positioned over this item and sized to its background, or to the item without one.
        highlight.Highlight(transform as RectTransform, (defaultBG ? defaultBG.transform : transform) as RectTransform);
      }
      // A selected item updates the impact arrows on every refresh, not only on click.
      UpdateDelta();
    }
  }

  private void UpdateDelta() {

    TeamTacticCollection collection = GetComponentInParent<TeamTacticCollection>();
    // Without a TeamTacticCollection above this item, no impact arrows are updated.
    if(collection)
      collection.OptionSelected((int)Value);
  }

  public void OnClick() {
    OwnerCollection.Select(Value);
    UpdateDelta();
  }

  // ------------------------------------------------------------------------
  public static string GetValueString(object value) {
    return Language.GetEnum(value);
  }

  // ------------------------------------------------------------------------
  public static Sprite GetValueSprite(object value) {
    
    // The path is "Tactics/" followed by the enum's icon id.
    string name = "Tactics/" + Language.GetEnumIconID(value);
    return ManualSingleton<ResourceSprites>.Instance.GetSprite(name, true);
  }

  // ------------------------------------------------------------------------
  public void Flash(float duration) {

    // Flash does nothing until the highlight has been found, which happens only on a refresh while
    // this item is selected.
    if(highlight != null)
      highlight.Flash(duration, flashIcon);
  }
}
