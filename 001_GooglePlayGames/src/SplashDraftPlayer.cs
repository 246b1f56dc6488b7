/*
 * Maps a numeric quality to a card tier: 9 and above is Platinum, 7 and above Gold, 4 and above
 * Silver, and anything lower Bronze. For example, 6.5 maps to Silver.
 */
using privivan.gameLobbyLib;
using UnityEngine;

public class SplashDraftPlayer
{
    public enum QualityDesc
    {
        Bronze,
        Silver,
        Gold,
        Platinum
    }
    public float quality;
    public DraftedBasePlayer.DraftPlayerType playerType;
    public float cardSide;
    public QualityDesc GetQualityDesc()
    {
        return GetQualityDesc(quality);
    }

    public static QualityDesc GetQualityDesc(float quality)
    {
        if (quality >= 9f)
            return QualityDesc.Platinum;
        if (quality >= 7f)
            return QualityDesc.Gold;
        if (quality >= 4f)
            return QualityDesc.Silver;
        return QualityDesc.Bronze;
    }
}
