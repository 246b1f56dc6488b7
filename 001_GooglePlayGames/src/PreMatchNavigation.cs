using static privivan.MatchSupport.MatchRules;
using Opencoding.CommandHandlerSystem;
using UnityEngine;

public class PreMatchNavigation : SceneNavigation
{
	public RectTransform Header;
	public RectTransform Footer;
	public RectTransform PreMatch;

	public PreMatchInOutAnimationController preMatchInOut;

	public GameObject[] enableForPreMatch;

	bool prematchHasStarted = false;

	bool waiting = true;

	public override System.Collections.Generic.IEnumerable<Component> GetItems()
	{
		yield return Header;
		yield return Footer;
		yield return PreMatch;
	}

	void OnEnable()
	{
		CommandHandlers.RegisterCommandHandlers(this);
	}

	void OnDisable()
	{
		CommandHandlers.UnregisterCommandHandlers(this);
	}

	void Start()
	{
		HideAll();
		RefreshTitle();

		if (ShouldShowMatchMaking())
		{
			StartMatchMaking();
		}
		else
		{
			waiting = false;
			if (ManualSingleton<MatchGlobals>.Instance == null)
			{
				ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated += FindMatch;
				if (ManualSingleton<LocalTeamLoader>.Instance.BasePlayersAvailable)
				{
					FindMatch();
				}
			}
		}
	}

	void FindMatch()
	{
		ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated -= FindMatch;
		AutoSingleton<MatchMaking>.Instance.TryEnterQueue(MatchType.BattleMode);
	}

	void OnMatchesAvailable()
	{
		switch (ManualSingleton<MatchEvents>.Instance.State)
		{
			case MatchEvents.States.PreMatch:
				break;
			case MatchEvents.States.PostMatch:
				break;
		}
	}

	public bool IsPrematchHasStarted()
	{
		return this.prematchHasStarted;
	}

#if !UNITY_FLASH
    [CommandHandler]
#endif
	public void ShowPreMatch()
	{
		PushCurrentView(ShowPreMatch);
		HideAll();
		ShowHeader();

		prematchHasStarted = true;
		ManualSingleton<SelectedGlobals>.Instance.SelectTeam(ManualSingleton<LocalTeamLoader>.Instance.Team);
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		EnablePreMatch();
		preMatchInOut.SetMatchmaking(false);

		Show(PreMatch);


		AutoSingleton<MatchMaking>.Instance.FinishMatchMaking();
		Checkpoint.Screen("Match - Pre Match");
	}

	public void TransitionToPreMatch()
	{
		ManualSingleton<MatchServerConnection>.Instance.BeginSyncRequest();

		ShowHeader();

		prematchHasStarted = true;
		ManualSingleton<SelectedGlobals>.Instance.SelectTeam(ManualSingleton<LocalTeamLoader>.Instance.Team);
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		EnablePreMatch();
		preMatchInOut.SetMatchmaking(false);
		preMatchInOut.Show();

		AutoSingleton<MatchMaking>.Instance.FinishMatchMaking();
		Checkpoint.Screen("Match - Pre Match");
	}

	public void EnablePreMatch()
	{
		foreach (GameObject obj in enableForPreMatch)
			obj.SetActive(true);
	}

#if !UNITY_FLASH
    [CommandHandler]
#endif
	protected override void ShowHeader()
	{
		if (!ShouldShowMatchMaking())
		{
			Show(Header);
		}
		Show(Footer);
	}

	void StartMatchMaking()
	{
		ManualSingleton<LocalTeamLoader>.Instance.OnUserPlayersUpdated += TryShowFirstScreen;
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += TryShowFirstScreen;
		ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated += TryShowFirstScreen;
		ManualSingleton<LocalTeamLoader>.Instance.OnUserUpdated += TryShowFirstScreen;
		TryShowFirstScreen();
	}

	void TryShowFirstScreen()
	{
		if (ManualSingleton<LocalTeamLoader>.Instance.UserPlayersAvailable &&
			ManualSingleton<LocalTeamLoader>.Instance.UserTeamsAvailable &&
			ManualSingleton<LocalTeamLoader>.Instance.BasePlayersAvailable &&
			ManualSingleton<LocalTeamLoader>.Instance.UserAvailable)
		{
			ManualSingleton<LocalTeamLoader>.Instance.OnUserPlayersUpdated -= TryShowFirstScreen;
			ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated -= TryShowFirstScreen;
			ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated -= TryShowFirstScreen;
			ManualSingleton<LocalTeamLoader>.Instance.OnUserUpdated -= TryShowFirstScreen;

			if (!AutoSingleton<MatchMaking>.Instance.IsMatching)
			{
				AutoSingleton<MatchMaking>.Instance.TryEnterQueue(MatchType.BattleMode);
			}
			else
			{
				ShowMatchmaking();
			}
		}
	}

	bool ShouldShowMatchMaking()
	{
		return AutoSingleton<MatchMaking>.Exists &&
			(AutoSingleton<MatchMaking>.Instance.SelectedMatchType == MatchType.BattleMode ||
			AutoSingleton<MatchMaking>.Instance.SelectedMatchType == MatchType.UnrankedMode);
	}

	void RefreshTitle()
	{
		string title = Language.Get("TITLE_PREMATCH");
		string subtitle = Language.Get("TITLE_MATCHMAKING");
		if (waiting && ShouldShowMatchMaking())
		{
			switch (AutoSingleton<MatchMaking>.Instance.SelectedMatchType)
			{
				case MatchType.BattleMode:
					title = Language.Get("TITLE_BATTLE_MODE");
					break;
				case MatchType.UnrankedMode:
					title = Language.Get("TITLE_UNRANKED_MODE");
					break;
			}
		}
		ScreenTitle.SetMessage(title, subtitle);
	}

	public void ShowMatchmaking()
	{
		HideAll();
		ShowHeader();
		TrySelectLocalTeam();

		preMatchInOut.SetMatchmaking(true);

		Show(PreMatch);
		RefreshTitle();
		ManualSingleton<NavigationMenuBar>.Instance.ShowHome();
		Checkpoint.Screen("Matchmaking - " + AutoSingleton<MatchMaking>.Instance.SelectedMatchType.ToString());
	}

	void TrySelectLocalTeam()
	{
		if (ManualSingleton<LocalTeamLoader>.Instance.Team != null)
		{
			SelectLocalTeam();
		}
		else
		{
			ManualSingleton<LocalTeamLoader>.Instance.OnTeamSelected += SelectLocalTeam;
		}
	}

	void SelectLocalTeam()
	{
		ManualSingleton<LocalTeamLoader>.Instance.OnTeamSelected -= SelectLocalTeam;
		ManualSingleton<SelectedGlobals>.Instance.SelectTeam(ManualSingleton<LocalTeamLoader>.Instance.Team);
	}
}
