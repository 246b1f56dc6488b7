using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An accordion: its UIAccordionElement sections share this ToggleGroup, so one is open at a time.
/// </summary>
[RequireComponent(typeof(ToggleGroup))]
public class UIAccordion : MonoBehaviour
{
}
