/*
 * Shows one attribute section of the selected player. It fills a header with the section name, the
 * floored average rating and a fill bar, then adds one pooled row per attribute index and sizes
 * the layout to fit the rows. DisplaySection sets the section and requests a rebuild. The table
 * also rebuilds whenever SelectedGlobals reports a new player selection.
 */
using UnityEngine;
using static privivan.MatchSupport.Tactics;
using UnityEngine.UI;

public class SelectedPlayerAttributesTable : PooledList<SelectedPlayerAttributesTableRow>
{
    public enum Sections
    {
        Goalkeeping = 0,
        Attacking = 1,
        Defending = 2,
        Skill = 3,
        Physical = 4,
        /// <summary>
        /// COUNT is not a section; it bounds loops over the sections.
        /// </summary>
        COUNT = 5
    }

    public Sections Section;
    public const Sections FIRST = Sections.Skill;

    public SelectedPlayerAttributesTableRow RowPrefab;
    public UIText UIName;
    public UIText UIAverageValue;
    public Image AverageValueBar;
    public LayoutElement LayoutElement;
    public float RowHeight;

    public void DisplaySection(int sectionIndex)
    {
        // The index is cast directly. Values outside 0–4, or COUNT, fall through to zero rows and
        // an average of 1.
        DisplaySection((Sections)sectionIndex);
    }

    public void DisplaySection(Sections section)
    {
        Section = section;
        RequestRebuild();
    }

    protected override SelectedPlayerAttributesTableRow GetPrefab()
    {
        return RowPrefab;
    }

    private void OnEnable()
    {
        ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += RequestRebuild;
        RequestRebuild();
    }

    private void OnDisable()
    {
        if (ManualSingleton<SelectedGlobals>.Exists)
        {
            ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected -= RequestRebuild;
        }
    }

    protected override void Rebuild()
    {
        Player player = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer;

        if (player == null)
        {
            return;
        }

        float averageValue = GetAverageValue(player);

        if (UIName != null)
        {
            UIName.text = GetName();
        }

        if (UIAverageValue != null)
        {
            // The average is floored for display, so 73.9 shows as "73".
            UIAverageValue.text = Mathf.FloorToInt(averageValue).ToString();
        }

        if (AverageValueBar != null)
        {
            // Example: an average of 73 fills the bar to 0.73.
            AverageValueBar.fillAmount = averageValue * 0.01f; // averageValue already (should be) clamped
        }

        DiscardAll();

        int numberOfRows = GetNumberOfRows();
        
        for (int skillPosition = 0; skillPosition < numberOfRows; skillPosition++)
        {
            SelectedPlayerAttributesTableRow tableViewCell = NextPooledItem();
            // Each row receives the section and its attribute index, from 0 to numberOfRows - 1.
            tableViewCell.SetData(Section, skillPosition);
        }

        // Example: Attacking has 8 rows, so with a RowHeight of 30 the preferred height becomes
        // 240.
        LayoutElement.preferredHeight = (numberOfRows) * RowHeight;
    }

    private int GetNumberOfRows()
    {
        switch (Section)
        {
            case Sections.Attacking:
                return 8;
            case Sections.Defending:
                return 5;
            case Sections.Skill:
                return 6;
            case Sections.Physical:
                return 5;
            case Sections.Goalkeeping:
                return 5;
        }

        return 0;
    }

    private string GetName()
    {
        return Language.GetEnum(Section);
    }

    private float GetAverageValue(Player player)
    {
        switch (Section)
        {
            case Sections.Attacking:
                return player.BasePlayer.calcAttackingDisplayRating(player.UserPlayer);
            case Sections.Defending:
                return player.BasePlayer.calcDefendingDisplayRating();
            case Sections.Skill:
                return player.BasePlayer.calcSkillDisplayRating(player.UserPlayer);
            case Sections.Physical:
                return player.BasePlayer.calcPhysicalDisplayRating(player.UserPlayer);
            case Sections.Goalkeeping:
                return player.BasePlayer.calcGKDisplayRating();
        }

        // An unknown section gives an average of 1.
        return 1;
    }

    /// <summary>
    /// Only the rows currently in use are restyled; discarded pooled rows keep their last style.
    /// </summary>
    public void ApplySelectedStyle(SelectableStyleProvider normalStyleProvider, SelectableStyleProvider boldStyleProvider)
    {
        foreach (SelectedPlayerAttributesTableRow tableViewCell in GetUsedObjects())
        {
            tableViewCell.ApplySelectedStyle(normalStyleProvider, boldStyleProvider);
        }
    }

    public void ApplyDeselectedStyle(SelectableStyleProvider normalStyleProvider, SelectableStyleProvider boldStyleProvider)
    {
        foreach (SelectedPlayerAttributesTableRow tableViewCell in GetUsedObjects())
        {
            tableViewCell.ApplyDeselectedStyle(normalStyleProvider, boldStyleProvider);
        }
    }
}
