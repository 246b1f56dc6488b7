/*
 * Keeps a match filter tab's label and icon in step with the globally selected filter. Start
 * preselects that filter in FilterCollection and draws the tab. ApplyChanges writes the
 * collection's chosen value back as the new global filter.
 */
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Toggle), typeof(SelectableStyler))]
public class MatchFilterTab : Tab {

  public MatchFilterCollection FilterCollection;


  protected override void Start() {
    base.Start();

    FilterCollection.Select(MatchGlobals.Instance.SelectedFilter);

    Refresh();
  }


  public override void Refresh() {
    SelectableStyler styler = GetComponent<SelectableStyler>();

    MatchFilter.FilterTypes selected = MatchGlobals.Instance.SelectedFilter;

    styler.SetDisplayName(MatchFilter.GetValueString(selected));
    MatchFilter.LoadValueSprite(selected, styler.Icon);
  }


  protected override void ApplyChanges() {
    MatchGlobals.Instance.SelectFilter((MatchFilter.FilterTypes)FilterCollection.SelectedValue);
  }
}
