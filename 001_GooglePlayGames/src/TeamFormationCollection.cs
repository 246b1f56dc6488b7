/*
 * Picker for the formation group (attacking, balanced or defensive), paired with a sub-collection
 * of the formations in that group. Selecting a formation reports it to TacticDelta, selects its
 * group, then selects the formation itself. Default follows the same group-then-formation order.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using static privivan.MatchSupport.Tactics;
using System.Collections;

public class TeamFormationCollection : EnumPrefabCollection<TeamFormation>
{
    public enum TacticsGroups
    {
        Attacking,
        Balanced,
        Defensive,
    }

    public TeamFormationSubCollection subCollection;
    public Team.Types TeamType;
    public Toggle PopupViewToggle;

    public TeamTacticDelta TacticDelta;

    public void OptionSelected(int selection)
    {
        if (TacticDelta)
        {
            TacticDelta.Set(TeamTacticQueue.Types.Formation, selection);
        }
    }

    public override void Select(object value)
    {
        // ResetHighlight is told whether the new group is the one that holds the currently
        // selected formation.
        if (subCollection.SelectedValue != null && value != null)
        {
            var groupFrom = subCollection.GetGroup((Tactics.Formation)subCollection.SelectedValue);
            subCollection.ResetHighlight((TacticsGroups)value == groupFrom);
        }

        var showChange = !object.Equals(value, SelectedValue);
        base.Select(value);

        // Only a real change refreshes the sub-collection and replays its enable animations.
        // initialDelay is set to zero for the replay and then restored.
        if (showChange)
        {
            subCollection.Refresh();

            var anims = subCollection.GetComponentsInChildren<UIAnimateWhenEnabled>();
            for (int i = 0; i < anims.Length; i++)
            {
                var initial = anims[i].initialDelay;
                anims[i].initialDelay = 0;
                anims[i].OnEnable();
                anims[i].initialDelay = initial;
            }
        }
    }

    public void Select(Tactics.Formation value)
    {
        OptionSelected((int)value);
        Select(subCollection.GetGroup(value));
        subCollection.Select(value);
    }

    public void Default(Tactics.Formation value)
    {
        Default(subCollection.GetGroup(value));
        subCollection.Default(value);
    }

    protected override System.Type GetEnumType()
    {
        return typeof(TacticsGroups);
    }

    protected override void OnItemCreated(TeamFormation item)
    {
        item.OwnerCollection = this;
    }

    protected override IEnumerable GetValues()
    {
        return System.Enum.GetValues(GetEnumType());
    }
}
