using UnityEngine.UI;

/// <summary>
/// One section of a UIAccordion: a toggle in the accordion's group.
/// </summary>
public class UIAccordionElement : Toggle
{
}
