/*
 * Shows sprites from Sponsors/Backgrounds/ using two stacked images. A new sprite goes into the
 * hidden image, the two cross-fade over one second, and the references swap so ImageA names the
 * image fading in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SponsorBackground : SponsorImage<SponsorBackground>
{
    protected override string Directory { get { return "Sponsors/Backgrounds/"; } }

    public Image ImageA;

    public Image ImageB;

    protected override void SetImage(Sprite sprite)
    {
        // Skips the fade when the sprite is already showing.
        if (ImageA.sprite == sprite)
        {
            return;
        }

        ImageB.sprite = sprite;

        ImageA.CrossFadeAlpha(0f, 1f, false);

        ImageB.CrossFadeAlpha(1f, 1f, false);

        var temp = ImageA;
        ImageA = ImageB;
        ImageB = temp;
    }
}
