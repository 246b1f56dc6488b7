/*
 * One group button in a TeamFormationCollection. Refresh sets its label, icon and selected style,
 * and marks the default group through the background colour. When the button is selected, it moves
 * a shared animated highlight onto itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using privivan.gameLobbyLib;

public class TeamFormation : EnumPrefabCollectionItem
{
    public Color[] defaultBGCol;
    public Graphic defaultBG;
    private UIAnimatedHighlight highlight;

    public UnityEngine.UI.Image flashIcon;

    public override void Refresh()
    {
        var styler = GetComponent<SelectableStyler>();

        styler.SetDisplayName(GetValueString((TeamFormationCollection.TacticsGroups)Value));
        Sprite sprite = GetValueSprite((TeamFormationCollection.TacticsGroups)Value);
        styler.SetIcon(sprite);
        if (flashIcon)
            flashIcon.sprite = sprite;

        // defaultBGCol needs two entries: index 1 is used for the collection's default group,
        // index 0 otherwise.
        var style = object.Equals(OwnerCollection.SelectedValue, Value);
        var isDefault = object.Equals(OwnerCollection.DefaultValue, Value);

        styler.Toggle(OwnerCollection.StyleProvider, style);
        if (defaultBG)
            defaultBG.color = defaultBGCol[isDefault ? 1 : 0];

        if (style)
        {
            // The highlight is looked for first among the parent's children, then among ancestors,
            // and is cached once found. Flash does nothing until then.
            if (highlight == null && transform.parent != null)
                highlight = transform.parent.gameObject.GetComponentInChildren<UIAnimatedHighlight>();

            if (highlight == null)
                highlight = GetComponentInParent<UIAnimatedHighlight>();

            if (highlight != null)
                highlight.Highlight(transform as RectTransform, defaultBG.transform as RectTransform);
        }
    }

    public void OnClick()
    {
        OwnerCollection.Select(Value);
    }

    public static string GetValueString(TeamFormationCollection.TacticsGroups type)
    {
        return Language.GetEnum(type);
    }

    public static Sprite GetValueSprite(TeamFormationCollection.TacticsGroups type)
    {
        return null;
    }

    public void Flash(float duration)
    {
        if (highlight != null)
            highlight.Flash(duration, flashIcon);
    }
}
