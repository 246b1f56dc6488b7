/*
 * Lets an inspector edit or an animation set this object's sibling index, which decides its draw
 * order among UI siblings.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TeamTacticTabRenderOrder : MonoBehaviour
{
    public float siblingOrder = 0;

    void Awake()
    {
        siblingOrder = transform.GetSiblingIndex();
    }

    void OnValidate()
    {
        // Rounding lets an animated value such as 2.6 pick index 3. The field is then reset to the
        // index actually applied.
        siblingOrder = Mathf.Round(siblingOrder);
        if (siblingOrder != transform.GetSiblingIndex())
        {
            transform.SetSiblingIndex((int)(siblingOrder));
            siblingOrder = transform.GetSiblingIndex();
        }
    }

    void OnDidApplyAnimationProperties()
    {
        OnValidate();
    }
}
