/*
 * Builds one MatchFilter per entry of showFilters and keeps the selection in step with
 * MatchGlobals. Start restores the stored filter and refreshes whenever stats change. It also
 * refreshes once teams are available, either right away or when setup arrives.
 */
using System;
using System.Collections;

public class MatchFilterCollection : EnumPrefabCollection<MatchFilter>
{
    /// <summary>
    /// GetValues returns this array, so only these eleven types are shown, in this order.
    /// </summary>
    MatchFilter.FilterTypes[] showFilters =new[]{
    MatchFilter.FilterTypes.Rating,
        MatchFilter.FilterTypes.Possession,
        MatchFilter.FilterTypes.TeamQuality,
        MatchFilter.FilterTypes.TeamPositioning,
        MatchFilter.FilterTypes.Goals,
        MatchFilter.FilterTypes.Shots,
        MatchFilter.FilterTypes.Assists,
        MatchFilter.FilterTypes.Fouls,
        MatchFilter.FilterTypes.Offside, 
    MatchFilter.FilterTypes.PassComplete,
    MatchFilter.FilterTypes.TackleComplete,
};
    protected override Type GetEnumType()
    {
        return typeof(MatchFilter.FilterTypes);
    }

    protected override IEnumerable GetValues()
    {
        return showFilters;
    }

    protected override void Start()
    {
        // Runs before the MatchGlobals check, so items are drawn even when MatchGlobals is absent,
        // in which case base.Start and the subscriptions are skipped.
        Refresh();
        if (!ManualSingleton<MatchGlobals>.Exists)
        {
            return;
        }
        // Start restores the previously chosen filter before the base setup.
        Select(ManualSingleton<MatchGlobals>.Instance.SelectedFilter);
        base.Start();
        ManualSingleton<MatchGlobals>.Instance.OnStatsChanged += Refresh;
        if (ManualSingleton<MatchGlobals>.Instance.TeamsAvailable)
        {
            Refresh();
        }
        else
        {
            // Teams are not ready yet, so refresh when setup arrives.
            ManualSingleton<MatchGlobals>.Instance.OnSetupReceived += Refresh;
        }
    }

    public override void Select(object value)
    {
        base.Select(value);
        // Passes the new selection to MatchGlobals.SelectFilter, and Start reads
        // MatchGlobals.SelectedFilter for the initial choice.
        ManualSingleton<MatchGlobals>.Instance.SelectFilter((MatchFilter.FilterTypes)SelectedValue);
    }
}
