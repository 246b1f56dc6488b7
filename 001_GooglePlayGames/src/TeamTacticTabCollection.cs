/*
 * Builds one TeamTacticTab per tactic category, taking the values from the fixed tabs array. Each
 * new tab joins the shared toggle group, receives the style provider and is assigned this
 * collection's team.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TeamTacticTabCollection : EnumPrefabCollection<TeamTacticTab>
{
    public ToggleGroup ToggleGroup;
    public Team.Types TeamType;

    private readonly static TeamTacticQueue.Types[] tabs = new TeamTacticQueue.Types[]
    {
        TeamTacticQueue.Types.Mentality,
        TeamTacticQueue.Types.PlayStyle,
        TeamTacticQueue.Types.PlayFocus,
        TeamTacticQueue.Types.Aggression,
        TeamTacticQueue.Types.Offside,
        TeamTacticQueue.Types.CounterAttack,
    };

    protected override System.Type GetEnumType()
    {
        return typeof(TeamTacticQueue.Types);
    }

    protected override IEnumerable GetValues()
    {
        return tabs;
    }

    protected override void OnItemCreated(TeamTacticTab item)
    {
        item.GetComponent<Toggle>().group = ToggleGroup;
        item.GetComponent<PopupViewToggle>().StyleProvider = StyleProvider;
        item.TeamType = TeamType;
    }
}
