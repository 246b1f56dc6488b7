/*
 * Base for squad cells bound to a player; subclasses draw in Refresh.
 */
using UnityEngine;

public abstract class SquadPlayerStatCell : MonoBehaviour
{
    public Player Player { get; private set; }


    protected SquadPlayerStatCell()
    {
        // Do nothing
    }

    public virtual void SetPlayer(Player player)
    {
        Player = player;

        // A null player is stored but not drawn.
        if (player != null)
        {
            Refresh();
        }
    }

    public abstract void Refresh();
}
