using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DevelopmentNavigation : SceneNavigation
{
	public RectTransform Header;
	public RectTransform Footer;
	public RectTransform LobbyTeamDetailsEditor;

	public override IEnumerable<Component> GetItems()
	{
		yield return Header;
		yield return Footer;		
		yield return LobbyTeamDetailsEditor;
	}

	void Start()
	{
		// Unsubscribes in ShowFirst, so the editor opens only on the first team update, or at once
		// when the teams were loaded before this scene.
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += ShowFirst;
		if (ManualSingleton<LocalTeamLoader>.Instance.UserTeamsAvailable)
			ShowFirst();
	}

	void ShowFirst()
	{
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated -= ShowFirst;
		ShowLobbyTeamDetailsEditor();
	}

	protected override void ShowHeader()
	{
		Show(Header);
		Show(Footer);
	}

	void ShowLobbyTeamDetailsEditor()
	{
		// Pushed first so Back can rebuild this view.
		PushCurrentView(ShowLobbyTeamDetailsEditor);
		HideAll();
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		ManualSingleton<SelectedGlobals>.Instance.SelectTeam(ManualSingleton<LocalTeamLoader>.Instance.Team);
		ShowHeader();

		Show(LobbyTeamDetailsEditor);
	}
}
