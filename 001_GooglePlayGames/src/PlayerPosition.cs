/*
 * A squad stat cell that records a tactical position and its index through SetPosition; its
 * Refresh override does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Tacticsoft;
using static privivan.MatchSupport.Tactics;

public class PlayerPosition : SquadPlayerStatCell {
    protected bool IsPositionDataValid;

    public privivan.MatchSupport.Tactics.PlayerPosition Position {
        get;
        private set;
    }

    public int PositionIndex {
        get;
        private set;
    }

    public void SetPosition(privivan.MatchSupport.Tactics.PlayerPosition position, int positionIndex) {
        Position = position;
        PositionIndex = positionIndex;
        // Marks that Position and PositionIndex now hold data set through SetPosition.
        IsPositionDataValid = true;
    }

    public override void Refresh() {
    }
}
