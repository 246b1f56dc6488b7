/*
 * Builds a two-key gradient on the UIGradientPro component from the selected team's primary
 * colour. It rebuilds on enable and at Start, and, when refresh is set, on team updates from
 * SelectedGlobals or LocalTeamLoader.
 */
using UnityEngine;

public class SelectedTeamVerticalPanelGradient : MonoBehaviour
{
    public Color opaqueColor;

    private UIGradientPro gradient;

    public float ratio = 0.46f;

    public bool refresh = true;

    public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];
    public GradientColorKey[] colorKeys = new GradientColorKey[2];

	private void Awake()
	{
        gradient = GetComponent<UIGradientPro>();
	}

	private void Start()
	{
		if (refresh)
		{
			((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).OnUserTeamsUpdated += new System.Action(Refresh);
			((LocalTeamLoader)ManualSingleton<LocalTeamLoader>.Instance).OnUserTeamsUpdated += new System.Action(Refresh);
		}

        // Key times are fixed here to the two ends, 0 and 1; Refresh changes only the colours and
        // alphas.
        colorKeys[0].time = 0;
        alphaKeys[0].time = 0;

        colorKeys[1].time = 1;
		alphaKeys[1].time = 1;
		
		Refresh();
	}

	private void OnEnable()
	{
		Refresh();
	}

	private void Refresh()
	{
		if (!ManualSingleton<LocalTeamLoader>.Exists)
		{
			return;
		}

		if (!ManualSingleton<SelectedGlobals>.Exists)
		{
			return;
		}

		if (!((LocalTeamLoader)ManualSingleton<LocalTeamLoader>.Instance).ActiveUserTeamAvailable)
		{
			return;
		}

		if (!((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).ActiveUserTeamAvailable)
		{
			return;
		}

        Color primary = ManualSingleton<SelectedGlobals>.Instance.Team.GetPrimaryColor();

        // The first key blends opaqueColor toward the team colour by ratio, so the default 0.46
        // lands 46% of the way to primary. The second key is plain opaqueColor. Both alphas take
        // opaqueColor's alpha, so the team colour's own alpha has no effect.
        colorKeys[0].color = Color.Lerp(opaqueColor, primary, ratio);
        colorKeys[1].color = opaqueColor;

        alphaKeys[0].alpha = opaqueColor.a;
		alphaKeys[1].alpha = opaqueColor.a;

        gradient.grad.SetKeys(colorKeys, alphaKeys);
		gradient.SetDirty();
	}
}
