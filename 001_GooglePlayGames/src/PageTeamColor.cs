/*
 * Fills one colour swatch page: the page's colour from PagesTeamColor is drawn on the sprite of
 * the layer being edited. When that layer has no sprite, a fallback sprite is drawn at
 * noBadgeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageTeamColor : Renrivan.UIPage
{
	public Image graphic;
	public Sprite noBadgeLayer;
	public Vector3 noBadgeScale = new Vector3(0.75f, 0.75f, 0.75f);

    public override void SetupPage(Renrivan.UIPages.SetupPage setup)
    {
        base.SetupPage(setup);

        PagesTeamColor pagesTeamColor = setup.pages.userData as PagesTeamColor;

        graphic.color = pagesTeamColor.GetColor(setup.page);
		graphic.sprite = pagesTeamColor.showColor.sprite;
		if (graphic.sprite == null)
		{
			graphic.sprite = noBadgeLayer;
		}
		graphic.transform.localScale = pagesTeamColor.showColor.sprite != null ?  Vector3.one : noBadgeScale;
	}
}
