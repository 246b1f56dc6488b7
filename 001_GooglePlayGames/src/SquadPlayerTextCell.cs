/// <summary>
/// Base for cells that show the player as text; Refresh writes GetText to UIText when assigned.
/// </summary>
public abstract class SquadPlayerTextCell : SquadPlayerStatCell
{
    public UIText UIText;


    protected SquadPlayerTextCell()
    {
        // Do nothing
    }

    public override void Refresh()
    {
        if (UIText != null)
        {
            UIText.text = GetText();
        }
    }

    public abstract string GetText();
}
