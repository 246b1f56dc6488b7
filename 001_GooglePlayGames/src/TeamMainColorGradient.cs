/*
 * Recolors one key of a UIGradientPro gradient with the primary color of the team chosen by
 * TeamType, optionally blended toward another color. Start subscribes Refresh to the team loader's
 * update event and runs it at once if user teams are already available. SetLerp stores the blend
 * color and ratio, then re-runs Refresh under the same availability check.
 */
using UnityEngine;

// Gradient key of this object will be updated with the relevant team's main color on startup,
// making the team selection icon dynamic.
public class TeamMainColorGradient : MonoBehaviour
{
    public Team.Types TeamType = Team.Types.Selected;

    private Color lerpCol;
    private float lerpRatio;

    private UIGradientPro gradient;

    public int keyIndex = 0;
    public bool setAlpha = true;
    
    void Start ()
    {
        gradient = (UIGradientPro)GetComponent<UIGradientPro>();

        ITeamLoader teamLoader = Team.GetLoader(TeamType);
        teamLoader.OnUserTeamsUpdated += Refresh;
        if (teamLoader.UserTeamsAvailable)
        {
            Refresh();
        }
    }

    

    private void Refresh ()
	{
        Color myCol = Team.Get(TeamType).GetPrimaryColor();
        // A ratio of 0 skips blending, so the primary color is used unchanged; a ratio of 0.5
        // gives the midpoint between the two colors.
        if(lerpRatio != 0)
        {
            myCol = Color.Lerp(myCol, lerpCol, lerpRatio);
        }
        
        if (gradient != null)
        {
            Gradient temp = gradient.grad;
            GradientColorKey[] colorKeys = temp.colorKeys;
            // keyIndex must be a valid index into both the color and alpha key arrays.
            colorKeys[keyIndex].color = myCol;
            GradientAlphaKey[] alphaKeys = temp.alphaKeys;
            if(setAlpha)
            {
                // GradientAlphaKey is a struct, so the copy is edited and then written back into
                // the array.
                GradientAlphaKey alphaKey = alphaKeys[keyIndex];
                alphaKey.alpha = myCol.a;
                alphaKeys[keyIndex] = alphaKey;
            }
            temp.SetKeys(colorKeys, alphaKeys );
            gradient.grad = temp;
            gradient.SetDirty();
        }
    }

    public void SetLerp(Color c, float ratio)
    {
        lerpCol = c;
        lerpRatio = ratio;

        if(Team.GetLoader(TeamType).UserTeamsAvailable)
        {
            Refresh(); 
        }
    }
}
