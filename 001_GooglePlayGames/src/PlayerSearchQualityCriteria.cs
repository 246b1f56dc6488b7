/*
 * Lets the user cycle through five quality levels with Next and Previous. It searches for an exact
 * match on the chosen level's localized name, and an optional single image shows the matching star
 * sprite.
 */
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSearchQualityCriteria : PlayerSearchCriteria
{
    public UIText UIValueNameText;
    public Image[] QualityImages;
    public Image singleImage;

    const int Quality_COUNT = 5;

    int selectedIndex = 0;
    string[] qualities = new string[Quality_COUNT] {
        "QUALITY_0",
        "QUALITY_1",
        "QUALITY_2",
        "QUALITY_3",
        "QUALITY_4",
    };

    public override privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA Criteria0
    {
        get
        {
            return PlayerSearch.SEARCH_CRITERIA.EQUAL;
        }
        set
        {
        }
    }

    public override privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA Criteria1
    {
        get
        {
            return PlayerSearch.SEARCH_CRITERIA.EQUAL;
        }
        set
        {
        }
    }

    public override string Value0
    {
        get
        {
            return Language.Get(qualities[selectedIndex]);
        }
        // The setter is ignored, so Clear leaves the chosen quality in place.
        set
        {
        }
    }

    public override string Value1
    {
        get
        {
            return string.Empty;
        }
        set
        {
        }
    }
    
    public override void ShowAs(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        UIValueNameText.text = Language.GetEnum(field);
    }
    public void Next()
    {
        selectedIndex++;
        if (selectedIndex >= Quality_COUNT)
        {
            selectedIndex = 0;
        }
        RefreshSelectedQuality();
    }

    public void Previous()
    {
        selectedIndex--;
        if (selectedIndex < 0)
        {
            selectedIndex = Quality_COUNT - 1;
        }
        RefreshSelectedQuality();
    }

    /// <summary>
    /// Index 0 gives 0, and index k above 0 gives 2k + 0.999; for example, index 2 gives 4.999.
    /// </summary>
    private float GetLowerQualityPerentage()
    {
        if( selectedIndex == 0 )
        {
            return 0;
        }
        return 0.999f + (selectedIndex * 2);
    }

    /// <summary>
    /// Index k gives 2k + 3; for example, index 2 gives 7.
    /// </summary>
    private float GetUpperQualityPerentage()
    {
        return ((selectedIndex * 2) + 3);
    }

    private void RefreshSelectedQuality()
    {
        var q1 = GetLowerQualityPerentage();
        if (singleImage)
        {
            // Halving and rounding the lower value recovers the index: 4.999 × 0.5 = 2.4995, which
            // rounds to 2. So level k shows star level k.
            singleImage.sprite = ManualSingleton<SelectedGlobals>.Instance.GetQualitySprite((MatchPlayer.PlayerStarLevel)Mathf.RoundToInt(q1 * 0.5f));
        }
    }
}
