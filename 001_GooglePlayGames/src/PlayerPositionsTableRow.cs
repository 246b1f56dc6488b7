using UnityEngine;
using UnityEngine.EventSystems;
using Tacticsoft;
using static privivan.MatchSupport.Tactics;

public class PlayerPositionsTableRow : MonoBehaviour {
    public UIText UIName;

    [SerializeField]
    private UnityEngine.UI.Text Name;

    /// <summary>
    /// Uses the same text as the squad position cell, so both read alike.
    /// </summary>
    public void SetPosition(privivan.MatchSupport.Tactics.PlayerPosition position) {
        UIName.text = SquadPlayerPositionCell.GetText(position);
    }
}
