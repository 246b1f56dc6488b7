/*
 * Refresh writes the player's value for the globally selected match filter into the cell's UIText.
 */
using privivan.MatchSupport;
using UnityEngine.UI;

public class MatchPlayerSelectedFilterCell : SquadPlayerStatCell
{
    public UIText UIText;
    [UnityEngine.SerializeField] private Text Text;

    public override void Refresh()
    {
        UIText.text = MatchFilter.GetValueString(ManualSingleton<MatchGlobals>.Instance.SelectedFilter, Player);
    }
}
