/*
 * A table row for one penalty-shootout slot that switches between a draggable player view and a
 * hidden placeholder showing the slot's order number. It does this by setting the alpha of two
 * canvas groups.
 */
using UnityEngine;
using Tacticsoft;

public class MatchPenaltyTakerCell : TableViewCell
{
    public CanvasGroup DraggableCanvasGroup;
    public MatchPenaltyTakerDragCell Draggable;

    public CanvasGroup Hidden;
    public UIText HiddenOrderNumberText;

    public void Set(Team team, int index)
    {
        if (Draggable != null)
        {
            Draggable.Set(team, index);
        }
        if (HiddenOrderNumberText != null)
        {
            // Slots are zero-based, so index 0 is displayed as 1.
            HiddenOrderNumberText.text = (index + 1).ToString();
        }
    }

    public void Show()
    {
        if (DraggableCanvasGroup != null)
        {
            DraggableCanvasGroup.alpha = 1;
        }
        if (Hidden != null)
        {
            Hidden.alpha = 0;
        }
    }

    public void Hide()
    {
        if (DraggableCanvasGroup != null)
        {
            DraggableCanvasGroup.alpha = 0;
        }
        if (Hidden != null)
        {
            Hidden.alpha = 1;
        }
    }

    /// <summary>
    /// Crossfades the two groups. For example, an offset of 0.25 gives the draggable view alpha
    /// 0.25 and the placeholder 0.75.
    /// </summary>
    public void SampleReveal(float offset)
    {
        DraggableCanvasGroup.alpha = offset;
        Hidden.alpha = 1 - offset;
    }
}
