/*
 * Lobby filter list built from LobbyFilter.FilterTypes with three types left out, whose selection
 * is also stored in SelectedGlobals.
 */
using System;
using System.Collections;

public class LobbyFilterCollection : EnumPrefabCollection<LobbyFilter>
{
    protected override Type GetEnumType()
    {
        return typeof(LobbyFilter.FilterTypes);
    }

    protected override IEnumerable GetValues()
    {
        // Status, SuitabilityForPosition and PenaltyTaking are hidden; None and every other value
        // are listed in the order the base yields them.
        foreach (LobbyFilter.FilterTypes item in base.GetValues())
        {
            if (item == LobbyFilter.FilterTypes.Status)
            {
                continue;
            }
            if (item == LobbyFilter.FilterTypes.SuitabilityForPosition)
            {
                continue;
            }
            if (item == LobbyFilter.FilterTypes.PenaltyTaking)
            {
                continue;
            }
            yield return item;
        }
    }

    public override void Select(object value)
    {
        // The cast requires value to be a FilterTypes.
        base.Select(value);
        ManualSingleton<SelectedGlobals>.Instance.SelectFilter((LobbyFilter.FilterTypes)value);
    }
}
