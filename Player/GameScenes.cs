/*
 * Sets up the game at startup and builds every scene. Register fills SceneKit's component and
 * array-size tables through Fields, adds the match clip events, sets BackOnEscape's execution
 * order and registers a builder for each scene name. Every builder apart from Waiting first calls
 * Shared, which builds the Globals and UI roots only once (it skips when ConfigSettings.Exists)
 * and keeps both across scene loads. Each builder then makes its own roots and ends with Finish.
 * Splash builds login and the team registration flow through TeamDetails, Panel, Summary, Question
 * and Cards. Lobby adds the HUD once and the settings prefab, then hands over to LobbyScreens and
 * SquadScreens.
 */
using System;
using System.Linq;
using static privivan.MatchSupport.Tactics;
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;
using static SceneKit;
using Stages = TeamDetailsEditor.Stages;

/// <summary>
/// What the game's scenes hold: per scene its roots and their components (references are filled
/// by SceneKit), and the animation events that the match's clips send.
/// </summary>
public static partial class GameScenes
{
	/// <summary>Cards in a draft row: the most players of one row that the server's draft gives.</summary>
	const int RowCards = 8;

	public static void Register()
	{
		// Fields and ClipEvents run once here, before any scene builder is registered.
		Fields();
		ClipEvents();
		// the back key goes back one step before an open dialog hides on it (and would step back again)
		EngineHost.ExecutionOrder[typeof(BackOnEscape)] = -1;
		EngineHost.RegisterScene("Splash", Splash);
		EngineHost.RegisterScene("Lobby", Lobby);
		EngineHost.RegisterScene("PreMatch", PreMatch);
		EngineHost.RegisterScene("Match", Match);
		EngineHost.RegisterScene("PostMatch", PostMatch);
		// The Waiting scene's builder is empty, so it does not even call Shared.
		EngineHost.RegisterScene(Scenes.Waiting, () => { });
		EngineHost.RegisterScene("Development", Development);
	}

	/// <summary>The services and the dialogs every scene shares (their OnLevelWasLoaded handlers
	/// expect to outlive scene loads); made once, by the first scene.</summary>
	static void Shared()
	{
		// Globals carries ConfigSettings, so after the first scene has built Globals and kept it
		// with DontDestroyOnLoad, later scenes return here without building anything.
		if (ConfigSettings.Exists)
			return;
		GameObject globals = Root("Globals", typeof(ConfigSettings), typeof(VersionInfoLoader), typeof(GameGlobals), typeof(LocalTeamLoader),
			typeof(RemoteTeamLoader), typeof(SelectedGlobals), typeof(BasePlayerLoader), typeof(SponsorManager), typeof(UnitsManager), typeof(ResourceSprites),
			typeof(UIAudioClips), typeof(NewsService), typeof(TipOfTheDayService), typeof(AvatarService), typeof(BadgeService),
			typeof(ChallengeService), typeof(DailyChallengeService), typeof(PrizePacksService), typeof(UserProgressService), typeof(LegendPlayersService),
			typeof(TapJoyHandler), typeof(PRIVIVANAppsFlyer));
		GameObject ui = Root("UI", typeof(Canvas));
		Child(ui, "SponsorBackground", typeof(SponsorBackground));
		Child(ui, "NavigationMenuBar", typeof(NavigationMenuBar));
		// Each dialog is a child of UI named after its type's Name, which is how Under finds it
		// below.
		foreach (Type dialog in new[] { typeof(WaitingDialog), typeof(DismissableDialog), typeof(BlockingMessageDialog), typeof(QuestionDialog),
			typeof(InputDialog), typeof(WebRequestErrorDialog), typeof(SplashStageInfoDialog), typeof(PreMatchWagerRequestDialog), typeof(PreMatchWagerResponseDialog) })
			Child(ui, dialog.Name, dialog);
		// the HUD polls in every scene once it has started, so the challenge dialog it shows is everywhere too
		Dialog(ui, typeof(ChallengeRequestDialog), "Accept", "Decline");
		// These lambdas look up each dialog's Instance when the button is clicked, not while the
		// scene is being built.
		Press(Under(ui, "DismissableDialog"), "OK", () => DismissableDialog.Instance.OKButtonClick());
		Press(Under(ui, "WebRequestErrorDialog"), "OK", () => WebRequestErrorDialog.Instance.Hide());
		Press(Under(ui, "InputDialog"), "OK", () => InputDialog.Instance.OKButtonClick());
		Press(Under(ui, "PreMatchWagerResponseDialog"), "Accept", () => PreMatchWagerResponseDialog.Instance.Accept());
		Press(Under(ui, "PreMatchWagerResponseDialog"), "Reject", () => PreMatchWagerResponseDialog.Instance.Reject());
		Press(Under(ui, "PreMatchWagerRequestDialog"), "Send", () => PreMatchWagerController.Instance.SendWagerRequest());
		// Press returns the button's GameObject, so the label text of each QuestionDialog button
		// can be taken from its children and stored.
		Values["QuestionDialog.button0Text"] = Press(Under(ui, "QuestionDialog"), "Button0", () => QuestionDialog.Instance.OnButton(0)).GetComponentInChildren<UIText>();
		Values["QuestionDialog.button1Text"] = Press(Under(ui, "QuestionDialog"), "Button1", () => QuestionDialog.Instance.OnButton(1)).GetComponentInChildren<UIText>();
		// Unlike Button2, the splash info dialog's Button1 also gets an Image child.
		Child(Press(Under(ui, "SplashStageInfoDialog"), "Button1", () => SplashStageInfoDialog.Instance.OKButtonClick()), "Image");
		Press(Under(ui, "SplashStageInfoDialog"), "Button2", () => SplashStageInfoDialog.Instance.MatchButtonClick());
		Finish();
		UnityEngine.Object.DontDestroyOnLoad(globals);
		UnityEngine.Object.DontDestroyOnLoad(ui);
	}

	static void Splash()
	{
		Shared();
		// the HUD starts with the lobby (see Lobby); one left running by a sign-out goes with that session
		ManualSingleton<HUDService>.Destroy();
		// One Navigation root holds the splash flow's navigation, login, registration, account and
		// audio components, and the buttons below are wired to these components.
		GameObject nav = Root("Navigation", typeof(SplashNavigation), typeof(SplashLogin), typeof(SplashRegister), typeof(SplashRegisterFunctions), typeof(SplashFunctions),
			typeof(AccountManager), typeof(SplashAudioClips));
		Child(nav, "loadingMessage", typeof(UIText), typeof(CanvasGroup));
		Root("Header");
		Root("Footer");
		GameObject splash = Root("Splash");
		Child(splash, "Version", typeof(SplashVersionNumber), typeof(UIText));
		SplashRegisterFunctions register = nav.GetComponent<SplashRegisterFunctions>();
		// These are method groups, so each delegate is bound to this scene's component instance at
		// build time, unlike the Instance lookups in Shared.
		Press(splash, "Guest", register.TryRegisterGuest);
		Press(splash, "Facebook", register.TryRegisterFacebook);
		Press(splash, "Google", register.TryRegisterGoogle);
		Press(splash, "Login", nav.GetComponent<SplashLogin>().TryLogin);
		GameObject details = Root("NewTeamBadge", typeof(SplashTeamDetails));
		TeamDetails(details);
		// catchInput is made under the registration root and then switched off.
		Child(details, "catchInput").SetActive(false);
		Root("NewTeamShirt");
		Root("NewTeamManager");
		Root("NewTeamDraft");
		Root("PleaseWait", typeof(PleaseWait));
		Finish();
		SplashTeamDetails editor = details.GetComponent<SplashTeamDetails>();
		// These lines come after Finish and read the editor's fields. By the path "Next/Text" set
		// in TeamDetails, nextButtonText's parent is the Next object, which gets a Button here
		// that calls SelectNext.
		Wire(editor.nextButtonText.transform.parent.gameObject.AddComponent<Button>(), editor.SelectNext);
		Wire(editor.backButton.GetComponent<Button>(), editor.SelectBack);
		// FindObjectOfType finds the menu bar built in the shared UI root, so its back button is
		// rewired to SplashNavigation.Back in this scene.
		Wire(UnityEngine.Object.FindObjectOfType<NavigationMenuBar>().BackButton, nav.GetComponent<SplashNavigation>().Back);
		// the screens SplashNavigation shows start hidden, as the scene keeps them
		details.SetActive(false);
	}

	/// <summary>A button under parent that calls action.</summary>
	static GameObject Press(GameObject parent, string name, Action action)
	{
		GameObject go = Child(parent, name, typeof(Button));
		// The listener wraps action in a lambda, so any void method group or lambda can be passed
		// in.
		go.GetComponent<Button>().onClick.AddListener(() => action());
		return go;
	}

	static GameObject Under(GameObject parent, string name)
	{
		// Transform.Find returns null for a missing child, so reading gameObject then throws; the
		// name must match a child made earlier.
		return parent.transform.Find(name).gameObject;
	}

	/// <summary>The registration stages: a panel per stage group shown by TeamDetailsEditorStageVisibility,
	/// the summaries that register each stage, the questions with their answers (as the server's
	/// draft takes them) and answer buttons, and the draft's rows of cards.</summary>
	static void TeamDetails(GameObject details)
	{
		// Panel maps each field to a path inside its panel, so "TeamDetailsEditor.pagesBadge"
		// resolves to "NamePanel/pagesBadge".
		GameObject panel = Panel(details, "NamePanel", "TeamDetailsEditor.pagesBadge", "SplashTeamDetails.UITeamNameText", "SplashTeamDetails.UITeamNameTextNonEdit", "SplashTeamDetails.TeamNamePlaceholder",
			"TeamDetailsEditor.pagesDecal");
		panel.GetComponent<TeamDetailsEditorStageVisibility>().VisibleFor = new[] { Stages.Badge, Stages.Color1, Stages.Color2, Stages.Decal };
		StageToggles(panel, Stages.Badge, Stages.Color1, Stages.Color2, Stages.Decal);
		panel = Panel(details, "ColourPanel", "TeamDetailsEditor.pagesColor");
		// The badge-colour stages share this colour panel with Color1 and Color2, and they also
		// appear on the manager panel below.
		panel.GetComponent<TeamDetailsEditorStageVisibility>().VisibleFor = new[] { Stages.Color1, Stages.Color2, Stages.BadgeCol1, Stages.BadgeCol2 };
		// the one colour picker, which SplashRegister.teamColorSelector also names
		Child(panel, "pagesColor", typeof(PagesTeamColor));
		panel = Panel(details, "StripPanel", "TeamDetailsEditor.pagesStrip");
		panel.GetComponent<TeamDetailsEditorStageVisibility>().VisibleFor = new[] { Stages.Home, Stages.Away };
		StageToggles(panel, Stages.Home, Stages.Away);
		panel = Panel(details, "ManagerPanel", "SplashTeamDetails.UIManagerNameText", "TeamDetailsEditor.pagesAvatar");
		panel.GetComponent<TeamDetailsEditorStageVisibility>().VisibleFor = new[] { Stages.Manager, Stages.BadgeCol1, Stages.BadgeCol2 };
		StageToggles(panel, Stages.Manager, Stages.BadgeCol1, Stages.BadgeCol2);
		Paths["TeamDetailsEditor.nextButtonText"] = "Next/Text";
		// Each summary gives the registration stage it fills and the stage it may follow, which
		// chains the flow: NoUser to BadgeSet to StripsSet to AvatarSet, then to the three
		// question stages.
		Summary(details, "SumBadge", typeof(SplashSummaryBadge), RegistrationStages.BadgeSet, RegistrationStages.NoUser, Stages.Badge, Stages.Color1, Stages.Color2, Stages.Decal);
		Summary(details, "SumStrips", typeof(SplashSummaryStrip), RegistrationStages.StripsSet, RegistrationStages.BadgeSet, Stages.Home, Stages.Away);
		Summary(details, "SumManager", typeof(SplashSummaryAvatar), RegistrationStages.AvatarSet, RegistrationStages.StripsSet,
			Stages.Manager, Stages.BadgeCol1, Stages.BadgeCol2);

		GameObject question = Child(details, "question", typeof(SplashQuestion), typeof(TeamDetailsEditorStageVisibility));
		Values["question.VisibleFor"] = new[] { Stages.Focus, Stages.PlayersType, Stages.KeyPosition };
		GameObject group = Child(question, "Answers", typeof(ToggleGroup));
		// Four answer toggles share one ToggleGroup. The loop copies i into answer so that each
		// closure keeps its own index; capturing i itself would give every listener the final
		// value, 4.
		var buttons = new SplashQuestionButton[4];
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject b = Child(group, "Answer" + i, typeof(Toggle), typeof(SplashQuestionButton));
			b.GetComponent<Toggle>().group = group.GetComponent<ToggleGroup>();
			int answer = i;
			// Only the toggle being switched on reports its index; the one the group switches off
			// calls nothing.
			b.GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) question.GetComponent<SplashQuestion>().SelectAnswer(answer); });
			buttons[i] = b.GetComponent<SplashQuestionButton>();
		}
		Values["question.ansCollections"] = new[] { new SplashQuestion.AnswerCollection { visibility = new[] { group }, answers = buttons } };
		Question(details, "QnFocus", Stages.Focus, RegistrationStages.Focus, RegistrationStages.AvatarSet, typeof(SplashAnswer), "Attacking", "Defensive");
		Question(details, "QnPlayersType", Stages.PlayersType, RegistrationStages.PlayersType, RegistrationStages.Focus, typeof(SplashDraftAnswer), "Skill", "Physical");
		Question(details, "QnKeyPlayer", Stages.KeyPosition, RegistrationStages.KeyPosition, RegistrationStages.PlayersType, typeof(SplashAnswer), "Attack", "Midfield", "Defence", "Goalkeeper");
		// the draft's card slots: the goalkeepers, and per outfield row as many as the squad may hold of the type asked for
		PlayerDepth[] outfield = { PlayerDepth.F, PlayerDepth.MID, PlayerDepth.DEF };
		// Skill and Physical each get one card per outfield row (F, MID, DEF), each card with a
		// number of RowCards (8). The draft itself gets a single GK card with type None and a
		// number of 2.
		Values["Skill.rewardsCards"] = Cards(DraftedBasePlayer.DraftPlayerType.Skilled, RowCards, outfield);
		Values["Physical.rewardsCards"] = Cards(DraftedBasePlayer.DraftPlayerType.Physical, RowCards, outfield);
		Values["draft.rewardsCards"] = Cards(DraftedBasePlayer.DraftPlayerType.None, 2, PlayerDepth.GK);
		GameObject draft = Child(details, "draft", typeof(SplashDraft), typeof(TeamDetailsEditorStageVisibility));
		Values["draft.VisibleFor"] = new[] { Stages.Draft, Stages.ReDraft, Stages.Complete };
		foreach (PlayerDepth d in new[] { PlayerDepth.F, PlayerDepth.MID, PlayerDepth.DEF, PlayerDepth.GK })
			Child(draft, d.ToString(), typeof(SplashDraftRow));
		Values["PositionsTable.ItemPrefab"] = Prefab("PositionRow", typeof(PlayerPositionsTableRow)).GetComponent<PlayerPositionsTableRow>();
		// Four row definitions are made, one per depth; only the MID row also takes AM and DM
		// players, and every other row holds just its own depth.
		Values["draft.rowDefs"] = new[] { PlayerDepth.F, PlayerDepth.MID, PlayerDepth.DEF, PlayerDepth.GK }.Select(d => new SplashDraft.RowDef
		{
			containsDepths = d == PlayerDepth.MID ? new[] { d, PlayerDepth.AM, PlayerDepth.DM } : new[] { d }
		}).ToArray();
		GameObject redraft = Child(details, "Redraft", typeof(TeamDetailsEditorStageVisibility));
		Values["Redraft.VisibleFor"] = new[] { Stages.ReDraft };
		Press(redraft, "Redraft", () => details.GetComponent<SplashTeamDetails>().OnReDraft());
		GameObject key = Child(details, "KeyPlayer", typeof(TeamDetailsEditorStageVisibility));
		Values["KeyPlayer.VisibleFor"] = new[] { Stages.ReDraft, Stages.Complete };
		Press(key, "AddKeyPlayer", draft.GetComponent<SplashDraft>().OnAdditionalKeyPlayer);
		// The cancel button and the select-player message are built switched off.
		Press(draft, "cancelButton", draft.GetComponent<SplashDraft>().UnhighlightCards).SetActive(false);
		Child(draft, "selectPlayerMessage", typeof(UIText)).SetActive(false);
	}

	/// <summary>A panel shown for some stages, holding the children made for these fields.</summary>
	static GameObject Panel(GameObject details, string name, params string[] fields)
	{
		foreach (string f in fields)
			Paths[f] = name + "/" + f.Substring(f.IndexOf('.') + 1);
		return Child(details, name, typeof(TeamDetailsEditorStageVisibility));
	}

	/// <summary>The summary entry that registers a group of stages (SplashSummary.Get, SelectRegistrationStage),
	/// a button calling its OnClicked.</summary>
	static GameObject Summary(GameObject details, string name, Type type, RegistrationStages filled, RegistrationStages after, params Stages[] stages)
	{
		Values[name + ".whenSelected"] = stages;
		Values[name + ".filledStage"] = filled;
		Values[name + ".canEnterAfterStage"] = after;
		// Question summaries carry only their own type, while the others get SplashSummary plus
		// their type. The result of Call is returned as the summary's GameObject.
		GameObject go = Child(details, name, type == typeof(SplashSummaryQuestion) ? new[] { type } : new[] { typeof(SplashSummary), type });
		return Call(go, null, go.GetComponent<SplashSummary>(), "OnClicked");
	}

	/// <summary>
	/// Cards makes one card for each given depth, all with the same player type and number.
	/// </summary>
	static System.Collections.Generic.List<SplashDraftAnswer.Card> Cards(DraftedBasePlayer.DraftPlayerType type, int number, params PlayerDepth[] rows)
	{
		return rows.Select(d =>
		{
			// Unity makes serialized objects without a constructor
			var card = (SplashDraftAnswer.Card)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(SplashDraftAnswer.Card));
			card.pos = d;
			card.playerType = type;
			card.number = number;
			return card;
		}).ToList();
	}

	static void Question(GameObject details, string name, Stages stage, RegistrationStages filled, RegistrationStages after, Type answer, params string[] answers)
	{
		GameObject q = Summary(details, name, typeof(SplashSummaryQuestion), filled, after, stage);
		// The question key is the stage name in capitals, so Stages.Focus gives "QUESTION_FOCUS"
		// and Stages.PlayersType gives "QUESTION_PLAYERSTYPE".
		Values[name + ".question"] = "QUESTION_" + stage.ToString().ToUpper();
		GameObject list = Child(q, "list");
		foreach (string a in answers)
			Child(list, a, answer, typeof(UIText)).GetComponent<UIText>().text = a;
	}

	static void Lobby()
	{
		Shared();
		// the HUD starts with the lobby, logged in (HUDService.Start), and then stays
		if (!HUDService.Exists)
			UnityEngine.Object.DontDestroyOnLoad(Root("HUD", typeof(HUDService)));
		// the account screen that LobbyNavigation.ShowAccount makes from its prefab; its
		// toggles are wired by SettingsManager, which its terms and privacy buttons call; its link and
		// sign-out buttons call AccountManager
		GameObject settings = Prefab("Settings", typeof(RectTransform), typeof(SettingsManager), typeof(AccountManager));
		foreach (string account in new[] { "LinkFacebook", "LinkGoogle", "SignOut" })
			Call(settings, account, settings.GetComponent<AccountManager>(), account);
		foreach (string page in new[] { "ShowTermsAndConditions", "ShowPrivacyPolicy" })
			Call(settings, page, settings.GetComponent<SettingsManager>(), page);
		foreach (string toggle in new[] { "MusicToggle", "SoundEffectsToggle", "MeasurementsToggle" })
			Child(settings, toggle, typeof(Toggle));
		// Settings is a prefab rather than a live object, and navigation gets it through
		// "Navigation.SettingsPrefab".
		Values["Navigation.SettingsPrefab"] = settings.GetComponent<RectTransform>();
		LobbyScreens();
		SquadScreens();
		Finish();
	}

	static void PreMatch()
	{
		Shared();
		PreMatchScreens();
		Finish();
	}

	static void Match()
	{
		Shared();
		MatchScreens();
		MatchDebugButtons();
		Finish();
	}

	static void PostMatch()
	{
		Shared();
		PostMatchScreens();
		Finish();
	}

	/// <summary>Where the code needs a reference in a certain place or shape.</summary>
	static void Fields()
	{
		// These type arrays are shared by every entry they are assigned to, so the types in each
		// loop point at the same array instance.
		Type[] styler = { typeof(SelectableStyler) }, toggle = { typeof(Toggle) }, text = { typeof(UIText) }, image = { typeof(Image) },
			animator = { typeof(Animator) }, pages = { typeof(Renrivan.UIPages) };
		foreach (Type t in new[] { typeof(LeaderboardChoice), typeof(LobbyFilter), typeof(LobbyFilterTab), typeof(MatchEmoji), typeof(MatchFilter),
			typeof(MatchFilterTab), typeof(PSBTab), typeof(ShopTab), typeof(TeamFormation), typeof(TeamFormationSub), typeof(TeamTactic), typeof(TeamTacticChange) })
			With[t] = styler;
		// The open generic types TogglableBehaviour<> and SelectableBehaviour<> are used as keys,
		// so each entry covers its whole generic family.
		foreach (Type t in new[] { typeof(Tab), typeof(TeamDetailsEditorStageToggle), typeof(SelectedPlayerAttributesTableRowStyler), typeof(TogglableBehaviour<>) })
			With[t] = toggle;
		With[typeof(PopupViewToggle)] = new[] { typeof(SelectableStyler), typeof(Toggle) };
		// The chained assignment gives both tab types one shared array holding styler, toggle and
		// popup-toggle.
		With[typeof(TeamFormationTab)] = With[typeof(TeamTacticTab)] = new[] { typeof(SelectableStyler), typeof(Toggle), typeof(PopupViewToggle) };
		foreach (Type t in new[] { typeof(GameObjectNameFromText), typeof(GyroscopeMonitor), typeof(PostMatchExitButton), typeof(TeamName), typeof(TeamUsername),
			typeof(TipOfTheDayDisplay), typeof(TeamMainColor), typeof(LocalizedText) })
			With[t] = text;
		foreach (Type t in new[] { typeof(BoxShine), typeof(MatchPointOfInterest), typeof(MatchPointOfInterestOwner), typeof(MatchTeamInPossessionColor),
			typeof(SelectedTeamMainColor), typeof(SelectedTeamSecondaryColor), typeof(SplashDisableNextWhenVisible), typeof(UIGradientPro) })
			With[t] = image;
		foreach (Type t in new[] { typeof(MatchHeaderAnimationHandler), typeof(MatchHeaderChildAnimationHandler), typeof(PreMatchInOutAnimationController), typeof(UIAnimateWhenEnabled) })
			With[t] = animator;
		foreach (Type t in new[] { typeof(PagesAvatar), typeof(PagesTeamBadge), typeof(PagesTeamColor), typeof(PagesTeamDecal), typeof(PagesTeamStrip), typeof(PlayerSearchPages), typeof(PagesNewsArticle) })
			With[t] = pages;
		With[typeof(MatchPenaltyTakerDragCell)] = With[typeof(PlayerCard)] = new[] { typeof(Draggable) };
		With[typeof(MatchDebug)] = With[typeof(SelectableBehaviour<>)] = With[typeof(SelectedFormationDropdown)] = new[] { typeof(Button) };
		With[typeof(MatchTimeline)] = new[] { typeof(VerticalLayoutGroup) };
		With[typeof(PitchLayoutController<>)] = With[typeof(TeamPlayArea)] = new[] { typeof(Canvas) };
		With[typeof(PlayerSearchFieldsTable)] = With[typeof(SelectedFormationsTable)] = new[] { typeof(ToggleGroup) };
		With[typeof(PostMatchRewardPlayersTable)] = new[] { typeof(CanvasGroup) };
		With[typeof(PreMatchSwipeEvents)] = With[typeof(SplashSummaryQuestion)] = new[] { typeof(SwipeController) };
		With[typeof(SelectedTeamVerticalPanelGradient)] = With[typeof(TeamMainColorGradient)] = new[] { typeof(UIGradientPro) };
		With[typeof(SplashDraft)] = new[] { typeof(SplashDraftAnswer) };
		With[typeof(TableViewDataSource<>)] = new[] { typeof(Tacticsoft.TableView) };
		With[typeof(UIAnimatedHighlight)] = new[] { typeof(UtilsVelocityEase) };
		With[typeof(ShopSaleItem)] = new[] { typeof(LayoutElement) };
		// The Elements values give array sizes. A draft row holds RowCards slots, the same count
		// used for the Skill and Physical cards.
		Elements["SplashDraftRow.cards"] = RowCards;
		Elements["SplashDraft.cardBacks"] = Enum.GetValues(typeof(SplashDraftPlayer.QualityDesc)).Length;
		// playerTypes is sized one fewer than the number of DraftPlayerType values.
		Elements["SplashDraft.playerTypes"] = Enum.GetValues(typeof(DraftedBasePlayer.DraftPlayerType)).Length - 1;
		Elements["SelectedGlobals.qualityIcons"] = Elements["SelectedGlobals.qualityCenter"] = Elements["SelectedGlobals.QualityFull"] = Elements["SelectedGlobals.QualityHalf"] = 5;
		// a colour per position (GK to FR, the penalty taker, none) by group: keeper, defence, midfield, attack
		Color keeper = new Color(1f, 0.8f, 0f), defence = new Color(0.3f, 0.6f, 1f), midfield = new Color(0.3f, 0.8f, 0.3f), attack = new Color(1f, 0.35f, 0.35f);
		// The array holds 18 colours in position order: index 0 keeper, 1–3 defence, 4–12
		// midfield, 13–15 attack, 16 the penalty taker and 17 none, both grey.
		Values["Globals.PositionColors"] = new[] { keeper, defence, defence, defence, midfield, midfield, midfield, midfield, midfield, midfield, midfield, midfield, midfield,
			attack, attack, attack, Color.grey, Color.grey };
		Elements["TeamFormation.defaultBGCol"] = Elements["TeamFormationSub.defaultBGCol"] = Elements["TeamTactic.defaultBGCol"] = 2;
		Elements["TeamTacticDelta.Arrows"] = Elements["TeamTacticDelta.Glows"] = 5;
		// The badge, avatar and strip pages each get four grey colours.
		Elements["PagesTeamBadge.greyColors"] = Elements["PagesAvatar.greyColors"] = Elements["PagesTeamStrip.greyColors"] = 4;
	}

	/// <summary>Animation events of the match's clips: state or clip name, time, receiver.</summary>
	static void ClipEvents()
	{
		// All clip events come from the match, so this method only forwards to MatchClipEvents.
		MatchClipEvents();
	}
}
