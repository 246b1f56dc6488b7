/*
 * Fills an accordion with one element per attribute section for the selected player and rebuilds
 * whenever the selection changes. A player whose position list contains GK gets the Goalkeeping
 * section, while others get Attacking and Defending. Every player then gets the sections from
 * Skill up to COUNT. Each element joins the shared toggle group, receives both style providers,
 * and has its inner table told which section to show.
 */
using UnityEngine;
using static privivan.MatchSupport.Tactics;
using UnityEngine.UI;

[RequireComponent(typeof(UIAccordion))]
public class SelectedPlayerAttributesAccordion : PooledList<UIAccordionElement>
{
    public ToggleGroup ToggleGroup;
    public SelectableStyleProvider NormalStyleProvider;
    public SelectableStyleProvider BoldStyleProvider;
    public UIAccordionElement RowPrefab;

    protected override UIAccordionElement GetPrefab()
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
        // Unsubscribing is skipped when no SelectedGlobals instance exists.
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
            // With no selected player the existing elements are left as they are.
            return;
        }

        DiscardAll();
        
        if (player.BasePlayer.position.Contains(privivan.MatchSupport.Tactics.PlayerPosition.GK))
        {
            AddSection(SelectedPlayerAttributesTable.Sections.Goalkeeping);
        }
        else
        {
            AddSection(SelectedPlayerAttributesTable.Sections.Attacking);
            AddSection(SelectedPlayerAttributesTable.Sections.Defending);
        }

        // Sections from Skill up to, but not including, COUNT are added: Skill and Physical.
        for (SelectedPlayerAttributesTable.Sections section = SelectedPlayerAttributesTable.Sections.Skill; section < SelectedPlayerAttributesTable.Sections.COUNT; section++)
        {
            AddSection(section);
        }
    }
    
    private void AddSection(SelectedPlayerAttributesTable.Sections section)
    {
        UIAccordionElement accordionElement = NextPooledItem();
        accordionElement.group = ToggleGroup;

        SelectedPlayerAttributesTableRowStyler styler = accordionElement.GetComponentInChildren<SelectedPlayerAttributesTableRowStyler>();
        styler.NormalStyleProvider = NormalStyleProvider;
        styler.BoldStyleProvider = BoldStyleProvider;

        SelectedPlayerAttributesTable table = accordionElement.GetComponentInChildren<SelectedPlayerAttributesTable>();
        table.DisplaySection(section);
    }
}
