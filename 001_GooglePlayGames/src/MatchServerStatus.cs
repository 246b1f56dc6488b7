/*
 * Passes the current battle status name to SetText every frame.
 */
using UnityEngine;

public class MatchServerStatus : MonoBehaviour
{
    void Update()
    {
        this.SetText(MatchServerConnection.Instance.BattleStatus.ToString());
    }
}
