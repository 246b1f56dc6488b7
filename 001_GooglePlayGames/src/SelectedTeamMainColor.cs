/*
 * Tints the Graphic on the same object with the selected team's primary colour. It refreshes on
 * enable and at Start, and, when refresh is set, whenever SelectedGlobals or LocalTeamLoader
 * reports updated user teams.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedTeamMainColor : MonoBehaviour
{
    private Graphic graphic;

    public bool refresh = true;

	private void Awake()
	{
        // Cached in Awake because OnEnable runs before Start and already calls Refresh, which uses
        // graphic.
        graphic = GetComponent<Graphic>();
	}

	private void Start()
	{
        if(refresh)
        {
            ((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).OnUserTeamsUpdated += new System.Action(Refresh);
            ((LocalTeamLoader)ManualSingleton<LocalTeamLoader>.Instance).OnUserTeamsUpdated += new System.Action(Refresh);
        }
        
        Refresh();
	}

	private void OnEnable()
	{
		Refresh();
    }


    private void Refresh()
    {
        // Refresh returns without change unless both singletons exist and both report an active
        // user team, so the colour is written only once loading has produced one.
        if(!ManualSingleton<LocalTeamLoader>.Exists)
        {
            return;
        }

        if(!ManualSingleton<SelectedGlobals>.Exists)
        {
            return;
        }

        if(!((LocalTeamLoader)ManualSingleton<LocalTeamLoader>.Instance).ActiveUserTeamAvailable)
        {
            return;
        }
        
        if(!((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).ActiveUserTeamAvailable)
        {
            return;
        }

        graphic.color = ((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).Team.GetPrimaryColor();
    }
    
}
