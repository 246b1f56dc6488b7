/*
 * Shows sprites from Sponsors/Logos/ by assigning them straight to one Image, with no fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class SponsorLogo : SponsorImage<SponsorLogo>
{
    protected override string Directory { get { return "Sponsors/Logos/"; } }

    public Image Image;

    protected override void SetImage(Sprite sprite)
    {
        Image.sprite = sprite;
    }
}
