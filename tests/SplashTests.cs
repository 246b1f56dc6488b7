/*
 * Drives the client's splash and registration flow by sending "click", "type" and "call" commands
 * through Harness, then checks both the screen text and the server's records. The helpers build on
 * each other. Guest starts the client and registers a guest past the welcome dialog. ToDraft
 * carries that guest through name, strips, manager and three answers. Next clicks a path and then
 * calls Settled, which waits for the stage change to finish. Server reads the server record for
 * the local user's id, so it is only usable once a login or registration has set LocalUser.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-8: start-up, registration, login, sign-in, the registration stages, the draft,
/// settings and sign-out, and the dialogs, waits and web errors they go through.</summary>
public class SplashTests
{
	/// <summary>
	/// Counter shared by every test in the class and only ever incremented by Unique, so each call
	/// in a process gets a new number.
	/// </summary>
	static int names;

	/// <summary>
	/// Builds the prefix, a space, the process id modulo 1000, "x" and the pre-incremented counter.
	/// For example, the third call with "Sam" in process 41234 gives "Sam 234x3", so a fresh name
	/// is unlikely to equal one already saved on the server.
	/// </summary>
	static string Unique(string prefix)
	{
		return prefix + " " + (Environment.ProcessId % 1000) + "x" + ++names;
	}

	/// <summary>
	/// Looked up again on every read, so it always shows the server's current record; reading .id
	/// throws while LocalUser is still null.
	/// </summary>
	static privivan.gameLobbyLib.User Server { get { return Users.All[GameGlobals.Instance.LocalUser.id]; } }

	static bool Showing(string path)
	{
		// GameObject.Find returns only active objects, so a hidden dialog or panel counts as not
		// showing.
		return GameObject.Find(path) != null;
	}

	/// <summary>A guest registered through the splash, past the welcome dialog, at the badge stage.</summary>
	static void Guest()
	{
		Harness.Start();
		Harness.Do("click /Splash/Guest");
		// Registration answers asynchronously, so the welcome dialog is awaited before its first
		// button dismisses it and leaves the badge stage open.
		Harness.Until(() => Showing("/UI/SplashStageInfoDialog"));
		Harness.Do("click /UI/SplashStageInfoDialog/Button1");
	}

	/// <summary>
	/// The default path is the badge stage's Next button; dialog buttons and summary tiles are
	/// passed in to reuse the same wait.
	/// </summary>
	static void Next(string path = "/NewTeamBadge/Next")
	{
		Harness.Do("click " + path);
		Settled();
	}

	/// <summary>Until the stage change has ended, or stopped at a dialog.</summary>
	static void Settled()
	{
		// Settled only when nothing is waiting and either a stage-info dialog has appeared or
		// /NewTeamBadge/catchInput is gone; the dialog case lets a stage that ends in a dialog
		// count as settled even while catchInput is still active.
		Harness.Until(() => !AutoSingleton<WaitingManager>.Instance.IsWaiting && (Showing("/UI/SplashStageInfoDialog") || !Showing("/NewTeamBadge/catchInput")));
	}

	/// <summary>A guest taken through name, strips, manager and the three questions to the draft.</summary>
	static void ToDraft()
	{
		Guest();
		Harness.Do("type /NewTeamBadge/NamePanel/UITeamNameText " + Unique("Harbour"));
		// The first Next saves the name and colour, and the second passes the strips unchanged.
		Next();
		Next();
		Harness.Do("type /NewTeamBadge/ManagerPanel/UIManagerNameText " + Unique("Sam"));
		Next();
		// Saving the manager ends in a stage-info dialog that must be dismissed before the
		// questions show.
		Harness.Do("click /UI/SplashStageInfoDialog/Button1");
		Settled();
		// Each of the three questions is answered with Answer0, settling after every answer.
		foreach (int answer in new[] { 0, 0, 0 })
		{
			Harness.Do("click /NewTeamBadge/question/Answers/Answer" + answer);
			Settled();
		}
		Harness.Do("click /UI/SplashStageInfoDialog/Button1");
		Harness.Until(() => Showing("/NewTeamBadge/draft"));
	}

	[Fact]
	public void StartUpShowsTheVersion()
	{
		Harness.Start();
		// The screen is read only after version info has loaded, so the version text is already in
		// place.
		Harness.Until(() => VersionInfoLoader.Instance != null && VersionInfoLoader.Instance.VersionInfoAvailable);
		Assert.Contains(ConfigSettings.Instance.GetVersion(), Harness.Screen);
		Assert.True(Showing("/Splash/Guest"));
	}

	[Fact]
	public void GuestRegistrationSavesTheLoginAndStartsTheStages()
	{
		Guest();
		// The team-name field is prefilled with the DefaultTeamName preference.
		Assert.Contains("UITeamNameText \"" + PlayerPrefs.GetString("DefaultTeamName"), Harness.Screen);
		Assert.Equal((int)RegistrationStages.UserCreated, Server.registrationProgress);
		// The login saved in PlayerPrefs must equal the server's generated user name and password.
		Assert.Equal(Server.userName, PlayerPrefs.GetString("EditorUsername"));
		Assert.Equal(Server.password, PlayerPrefs.GetString("EditorPassword"));
	}

	[Fact]
	public void ManualLoginGoesToTheLobbyAndAWrongPasswordIsRefused()
	{
		var user = Harness.NewUser();
		Harness.Start();
		PlayerPrefs.SetString("EditorUsername", user.userName);
		PlayerPrefs.SetString("EditorPassword", "wrong");
		Harness.Do("click /Splash/Login");
		Harness.Until(() => Showing("/UI/DismissableDialog"));
		Assert.Contains(Language.Get("LOGIN_FAILED"), Harness.Screen);
		// A refused login leaves no local user.
		Assert.Null(GameGlobals.Instance.LocalUser);

		// The failure dialog is dismissed before the real password is saved and the retry begins.
		Harness.Do("click /UI/DismissableDialog/OK");
		PlayerPrefs.SetString("EditorPassword", user.password);
		Harness.Do("click /Splash/Login");
		// Success is judged by the scene navigation switching to the lobby type.
		Harness.Until(() => SceneNavigation.Instance is LobbyNavigation);
		Assert.Equal(user.id, GameGlobals.Instance.LocalUser.id);
	}

	[Fact]
	public void SocialSignInFallsBackWhenTheProviderRefuses()
	{
		Harness.Start();
		Harness.Do("click /Splash/Google");
		Harness.Do("click /Splash/Facebook");
		// These are checked straight after the two clicks with no Until, so the refusals must
		// leave no wait and no registration running.
		Assert.False(AutoSingleton<WaitingManager>.Instance.IsWaiting);
		Assert.False(SplashRegister.RegisteringUser());
		Assert.True(Showing("/Splash/Guest"));
		Assert.Null(GameGlobals.Instance.LocalUser);
	}

	/// <summary>A colour the picker offers at its stage: it skips the other colour of the pair.</summary>
	static int Colour()
	{
		// The picker's ignore field holds the colour it won't offer, and the other of 5 and 6 is
		// returned: ignore 5 gives 6, anything else gives 5.
		return UnityEngine.Object.FindObjectOfType<PagesTeamColor>().ignore == 5 ? 6 : 5;
	}

	[Fact]
	public void RegistrationStagesSaveNameStripsManagerAndAvatar()
	{
		Guest();
		string team = Unique("Harbour"), manager = Unique("Sam");
		Harness.Do("type /NewTeamBadge/NamePanel/UITeamNameText " + team);
		// The first colour picker is opened before Colour() reads its ignore field.
		Harness.Do("click /NewTeamBadge/NamePanel/StageColor1");
		int colour = Colour();
		Harness.Do("call PagesTeamColor.SetColor " + colour);
		Next();
		Assert.Equal(team, Teams.UserTeams[Server.activeUserTeamID].teamName);
		// The server stores the colour as the number's string.
		Assert.Equal(colour.ToString(), Teams.UserTeams[Server.activeUserTeamID].mainColour);
		Assert.True(Showing("/NewTeamBadge/StripPanel"));
		Harness.Do("click /NewTeamBadge/StripPanel/StageAway");
		// The call sets the Strip property directly after the away stage has been chosen.
		Harness.Do("call PagesTeamStrip.set_Strip 3");
		Next();
		Assert.Equal(3, Teams.UserTeams[Server.activeUserTeamID].stripAwayID);
		Harness.Do("type /NewTeamBadge/ManagerPanel/UIManagerNameText " + manager);
		Harness.Do("click /NewTeamBadge/ManagerPanel/StageBadgeCol1");
		colour = Colour();
		Harness.Do("call PagesTeamColor.SetColor " + colour);
		Next();
		// The manager name becomes the account's user name, and the saved login name follows it.
		Assert.Equal(manager, Server.userName);
		Assert.Equal(colour.ToString(), Server.avatarColor);
		Assert.Equal((int)RegistrationStages.AvatarSet, Server.registrationProgress);
		Assert.Equal(GameGlobals.Instance.LocalUser.avatar_id, Server.avatar_id);
		Assert.Equal(manager, PlayerPrefs.GetString("EditorUsername"));
		// a tap on a summary goes back to the stage last visited in it
		Next("/UI/SplashStageInfoDialog/Button1");
		// Away is expected because StageAway was the last strip stage clicked.
		Next("/NewTeamBadge/SumStrips");
		Assert.Equal(TeamDetailsEditor.Stages.Away, TeamDetailsEditor.Instance.CurrentStage);
	}

	[Theory]
	[InlineData("abc", "DETAILS_TOO_SHORT")]
	[InlineData("a name far too long for it", "DETAILS_TOO_LONG")]
	[InlineData("a b c d", "DETAILS_TOO_MANY_SPACES")]
	public void ANameOutsideTheRulesIsRefusedBeforeTheServer(string name, string key)
	{
		Guest();
		string before = Teams.UserTeams[Server.activeUserTeamID].teamName;
		Harness.Do("type /NewTeamBadge/NamePanel/UITeamNameText " + name);
		Next();
		// Only the text before the message's first "{" placeholder is compared, because the shown
		// message has its placeholders filled in.
		Assert.Contains(Language.Get(key).Split('{')[0], Harness.Screen);
		// An unchanged name and stage prove the refusal happened on the client, before anything
		// was sent to the server.
		Assert.Equal(before, Teams.UserTeams[Server.activeUserTeamID].teamName);
		Assert.Equal((int)RegistrationStages.UserCreated, Server.registrationProgress);
		// Going back from the refusal must raise no further dialog and must leave the name panel
		// open.
		Harness.Do("click /UI/NavigationMenuBar/BackButton");
		Assert.False(Showing("/UI/DismissableDialog"));
		Assert.True(Showing("/NewTeamBadge/NamePanel"));
	}

	[Fact]
	public void ATakenNameShowsTheServersErrorAndOkGoesBackToTheStage()
	{
		Guest();
		// Takes the name of any team other than the user's own; First throws if the server holds
		// no other team.
		string taken = Teams.UserTeams.Values.First(t => t.id != Server.activeUserTeamID).teamName;
		Harness.Do("type /NewTeamBadge/NamePanel/UITeamNameText " + taken);
		Next();
		// The screen must show the server's own error text.
		Assert.Contains("is taken", Harness.Screen);
		Assert.False(AutoSingleton<WaitingManager>.Instance.IsWaiting);
		Harness.Do("click /UI/DismissableDialog/OK");
		Assert.True(Showing("/NewTeamBadge/NamePanel"));
		// After OK the editor stays on the badge stage, so the name can be typed again.
		Assert.Equal(TeamDetailsEditor.Stages.Badge, TeamDetailsEditor.Instance.CurrentStage);
	}

	/// <summary>The players' names on the draft's cards.</summary>
	static int OnCards()
	{
		// Counts each `UIPlayerNameText "` in the screen text, one per name field shown on a card.
		return System.Text.RegularExpressions.Regex.Matches(Harness.Screen, "UIPlayerNameText \"").Count;
	}

	[Fact]
	public void DraftRedraftKeyPlayerAndFinishIntoTheLobby()
	{
		ToDraft();
		Next();
		int team = Server.activeUserTeamID;
		Assert.Equal(Teams.SquadSize, Teams.Players.Values.Count(p => p.teamID == team));
		Harness.Until(() => OnCards() == Teams.SquadSize, 20);
		// Snapshot of the drafted base-player ids, so the redraft can be shown to change them.
		int[] first = Teams.Players.Values.Where(p => p.teamID == team).Select(p => p.basePlayerID).ToArray();

		Harness.Do("click /NewTeamBadge/Redraft/Redraft");
		Harness.Do("click /UI/QuestionDialog/Button1");
		// The redraft is done once the stage reaches Complete and no wait is running.
		Harness.Until(() => TeamDetailsEditor.Instance.CurrentStage == TeamDetailsEditor.Stages.Complete && !AutoSingleton<WaitingManager>.Instance.IsWaiting);
		Assert.Equal(30, Server.userCoins);
		// The arrays are compared element by element, so any change in value or order counts as a
		// new draft.
		Assert.NotEqual(first, Teams.Players.Values.Where(p => p.teamID == team).Select(p => p.basePlayerID).ToArray());

		Harness.Until(() => Showing("/NewTeamBadge/draft/DEF/cards0/cardFront"), 5);
		Harness.Do("click /NewTeamBadge/KeyPlayer/AddKeyPlayer");
		// The key player is the front of the first defender card, confirmed through the question
		// dialog.
		Harness.Do("click /NewTeamBadge/draft/DEF/cards0/cardFront");
		Harness.Do("click /UI/QuestionDialog/Button1");
		Harness.Until(() => !AutoSingleton<WaitingManager>.Instance.IsWaiting);
		Assert.Equal(10, Server.userCoins);
		Assert.Equal(Teams.SquadSize, Teams.Players.Values.Count(p => p.teamID == team));
		Harness.Until(() => OnCards() == Teams.SquadSize, 10);
		// The draft must not have opened the debug console.
		Assert.False(Opencoding.Console.DebugConsole.IsVisible);

		Next();
		Assert.Contains(Language.Get("SPLASHSTAGEINFO_COMPLETE"), Harness.Screen);
		Harness.Do("click /UI/SplashStageInfoDialog/Button1");
		Harness.Until(() => SceneNavigation.Instance is LobbyNavigation);
		Assert.Equal((int)RegistrationStages.FullyRegistered, Server.registrationProgress);
	}

	[Fact]
	public void ARedraftWithoutCoinsIsRefused()
	{
		ToDraft();
		Next();
		// Both the server record and the local copy are set to 5, so client and server agree the
		// redraft can't be paid for.
		Server.userCoins = GameGlobals.Instance.LocalUser.userCoins = 5;
		Harness.Do("click /NewTeamBadge/Redraft/Redraft");
		Harness.Do("click /UI/QuestionDialog/Button1");
		Assert.Contains(Language.Get("BODY_NOT_ENOUGH_COINS"), Harness.Screen);
		// The refusal keeps the ReDraft stage and takes no coins.
		Assert.Equal(TeamDetailsEditor.Stages.ReDraft, TeamDetailsEditor.Instance.CurrentStage);
		Assert.Equal(5, Server.userCoins);
	}

	[Fact]
	public void SettingsToggleAudioAndUnitsAndSignOutReturnsToTheSplash()
	{
		Harness.StartInLobby();
		Harness.Do("click /UI/NavigationMenuBar/SettingsButton");
		Harness.Do("click /Canvas/Settings(Clone)/MusicToggle");
		Assert.False(AutoSingleton<AudioManager>.Instance.IsMusicEnabled());
		// The music label must switch to the localised "off" text.
		Assert.Contains("UIMusicText \"" + Language.Get("BUTTON_OFF") + "\"", Harness.Screen);
		var units = UnitsManager.Instance.GetSelectedUnits();
		Harness.Do("click /Canvas/Settings(Clone)/MeasurementsToggle");
		// Only a change of the selected units is checked, not which units are chosen.
		Assert.NotEqual(units, UnitsManager.Instance.GetSelectedUnits());
		// the sign-in stand-ins refuse the links, and each refusal falls back to the linked profile's avatar; the terms and privacy pages open in the browser
		foreach (string provider in new[] { "Facebook", "Google" })
		{
			// The provider is stored lower-cased on the linked record.
			var linked = new privivan.gameLobbyLib.UserSocial { provider = provider.ToLower() };
			GameGlobals.Instance.LocalUser.userSocial = new System.Collections.Generic.List<privivan.gameLobbyLib.UserSocial> { linked };
			Harness.Do("click /Canvas/Settings(Clone)/Link" + provider);
			// Same checks that the very instance placed in userSocial is what
			// GameGlobals.UserSocial returns.
			Assert.Same(linked, GameGlobals.Instance.UserSocial);
		}
		// No link reaches the server record.
		Assert.Empty(Server.userSocial);
		Harness.Do("click /Canvas/Settings(Clone)/ShowTermsAndConditions");
		Harness.Do("click /Canvas/Settings(Clone)/ShowPrivacyPolicy");
		// OpenedUrls is compared in click order, terms first.
		Assert.Equal(new[] { "http://www.sportsapp.example/termsofservice", "http://www.sportsapp.example/privacypolicy" }, EngineHost.OpenedUrls);

		Harness.Do("click /Canvas/Settings(Clone)/SignOut");
		Harness.Until(() => SceneNavigation.Instance is SplashNavigation && Showing("/Splash/Guest"));
		// Signing out clears the saved user name and the local user.
		Assert.Equal("", PlayerPrefs.GetString("EditorUsername"));
		Assert.Null(GameGlobals.Instance.LocalUser);
	}
}
