using System;
using System.Linq;
using static privivan.MatchSupport.Tactics;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// What the game's scenes hold: per scene its roots and their components (references are filled
/// by SceneKit), and the animation events that the match's clips send.
/// </summary>
public static partial class GameScenes
{
	public static void Register()
	{
		Fields();
		ClipEvents();
		EngineHost.RegisterScene("Splash", Splash);
		EngineHost.RegisterScene("Lobby", Lobby);
		EngineHost.RegisterScene("PreMatch", PreMatch);
		EngineHost.RegisterScene("Match", Match);
		EngineHost.RegisterScene("PostMatch", PostMatch);
		EngineHost.RegisterScene(Scenes.Waiting, () => { });
	}

	/// <summary>The services and the dialogs every scene shares (their OnLevelWasLoaded handlers
	/// expect to outlive scene loads); made once, by the first scene.</summary>
	static void Shared()
	{
		if (ConfigSettings.Exists)
			return;
		GameObject globals = Root("Globals", typeof(ConfigSettings), typeof(VersionInfoLoader), typeof(GameGlobals), typeof(LocalTeamLoader),
			typeof(RemoteTeamLoader), typeof(SelectedGlobals), typeof(BasePlayerLoader), typeof(SponsorManager), typeof(UnitsManager), typeof(ResourceSprites),
			typeof(UIAudioClips), typeof(HUDService), typeof(NewsService), typeof(TipOfTheDayService), typeof(AvatarService), typeof(BadgeService),
			typeof(ChallengeService), typeof(DailyChallengeService), typeof(PrizePacksService), typeof(UserProgressService), typeof(LegendPlayersService),
			typeof(LeagueManager), typeof(TapJoyHandler), typeof(PRIVIVANAppsFlyer));
		GameObject ui = Root("UI", typeof(Canvas));
		Child(ui, "SponsorBackground", typeof(SponsorBackground));
		Child(ui, "NavigationMenuBar", typeof(NavigationMenuBar));
		foreach (Type dialog in new[] { typeof(WaitingDialog), typeof(DismissableDialog), typeof(BlockingMessageDialog), typeof(QuestionDialog),
			typeof(InputDialog), typeof(WebRequestErrorDialog), typeof(SplashStageInfoDialog), typeof(PreMatchWagerRequestDialog), typeof(PreMatchWagerResponseDialog) })
			Child(ui, dialog.Name, dialog);
		Finish();
		UnityEngine.Object.DontDestroyOnLoad(globals);
		UnityEngine.Object.DontDestroyOnLoad(ui);
	}

	static void Splash()
	{
		Shared();
		Root("Navigation", typeof(SplashNavigation), typeof(SplashLogin), typeof(SplashRegister), typeof(SplashRegisterFunctions), typeof(SplashFunctions),
			typeof(AccountManager), typeof(SplashAudioClips));
		Root("Header");
		Root("Footer");
		GameObject splash = Root("Splash");
		Child(splash, "Version", typeof(SplashVersionNumber), typeof(UIText));
		TeamDetails(Root("NewTeamBadge", typeof(SplashTeamDetails)));
		Root("NewTeamShirt");
		Root("NewTeamManager");
		Root("NewTeamDraft");
		Root("PleaseWait", typeof(PleaseWait));
		Finish();
	}

	/// <summary>The registration stages: the questions with their answers (as the server's draft
	/// takes them), the answer buttons, and the draft's rows of cards.</summary>
	static void TeamDetails(GameObject details)
	{
		GameObject question = Child(details, "question", typeof(SplashQuestion));
		GameObject group = Child(question, "Answers", typeof(ToggleGroup));
		var buttons = new SplashQuestionButton[4];
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject b = Child(group, "Answer" + i, typeof(Toggle), typeof(SplashQuestionButton));
			b.GetComponent<Toggle>().group = group.GetComponent<ToggleGroup>();
			int answer = i;
			b.GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) question.GetComponent<SplashQuestion>().SelectAnswer(answer); });
			buttons[i] = b.GetComponent<SplashQuestionButton>();
		}
		Values["question.ansCollections"] = new[] { new SplashQuestion.AnswerCollection { visibility = new[] { group }, answers = buttons } };
		Question(details, "QnFocus", TeamDetailsEditor.Stages.Focus, RegistrationStages.Focus, RegistrationStages.AvatarSet, "Attacking", "Defensive");
		Question(details, "QnPlayersType", TeamDetailsEditor.Stages.PlayersType, RegistrationStages.PlayersType, RegistrationStages.Focus, "Skill", "Physical");
		Question(details, "QnKeyPlayer", TeamDetailsEditor.Stages.KeyPosition, RegistrationStages.KeyPosition, RegistrationStages.PlayersType, "Attack", "Midfield", "Defence", "Goalkeeper");
		GameObject draft = Child(details, "draft", typeof(SplashDraft));
		Child(draft, "Row", typeof(SplashDraftRow));
		Values["draft.rowDefs"] = new[] { PlayerDepth.F, PlayerDepth.MID, PlayerDepth.DEF, PlayerDepth.GK }.Select(d => new SplashDraft.RowDef
		{
			containsDepths = d == PlayerDepth.MID ? new[] { d, PlayerDepth.AM, PlayerDepth.DM } : new[] { d }
		}).ToArray();
	}

	static void Question(GameObject details, string name, TeamDetailsEditor.Stages stage, RegistrationStages filled, RegistrationStages after, params string[] answers)
	{
		GameObject q = Child(details, name, typeof(SplashSummaryQuestion));
		Values[name + ".question"] = "QUESTION_" + stage.ToString().ToUpper();
		Values[name + ".whenSelected"] = new[] { stage };
		Values[name + ".filledStage"] = filled;
		Values[name + ".canEnterAfterStage"] = after;
		GameObject list = Child(q, "list");
		foreach (string a in answers)
			Child(list, a, typeof(SplashAnswer), typeof(UIText)).GetComponent<UIText>().text = a;
	}

	static void Lobby()
	{
		Shared();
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
		Type[] styler = { typeof(SelectableStyler) }, toggle = { typeof(Toggle) }, text = { typeof(UIText) }, image = { typeof(Image) },
			animator = { typeof(Animator) }, pages = { typeof(Renrivan.UIPages) };
		foreach (Type t in new[] { typeof(LeaderboardChoice), typeof(LobbyFilter), typeof(LobbyFilterTab), typeof(MatchEmoji), typeof(MatchFilter),
			typeof(MatchFilterTab), typeof(PSBTab), typeof(ShopTab), typeof(TeamFormation), typeof(TeamFormationSub), typeof(TeamTactic), typeof(TeamTacticChange) })
			With[t] = styler;
		foreach (Type t in new[] { typeof(Tab), typeof(TeamDetailsEditorStageToggle), typeof(SelectedPlayerAttributesTableRowStyler), typeof(TogglableBehaviour<>) })
			With[t] = toggle;
		With[typeof(TeamFormationTab)] = With[typeof(TeamTacticTab)] = With[typeof(PopupViewToggle)] = new[] { typeof(SelectableStyler), typeof(Toggle) };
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
		Paths["QuestionDialog.button0Text"] = "Button0/Text";
		Paths["QuestionDialog.button1Text"] = "Button1/Text";
		Elements["SplashDraftRow.cards"] = 5;
		Elements["PagesTeamBadge.greyColors"] = Elements["PagesAvatar.greyColors"] = Elements["PagesTeamStrip.greyColors"] = 4;
	}

	/// <summary>Animation events of the match's clips: state or clip name, time, receiver.</summary>
	static void ClipEvents()
	{
		MatchClipEvents();
	}
}
