using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the Player joins it, against the server stand-in hosted in this process on a
/// free loopback port whose clock follows the engine's virtual time.
/// </summary>
public static class Harness
{
	static WebApplication server;
	static readonly DateTime epoch = DateTime.UtcNow;
	/// <summary>Virtual seconds of the earlier tests and a minute between each, so the server's clock
	/// never runs back and the users of one test are gone (offline, out of the queue) in the next.</summary>
	static double earlier;
	static readonly string dataPath = EngineHost.DataPath;

	public static string Url { get; private set; }

	/// <summary>A fresh engine and device (empty PlayerPrefs), the Player's scenes, "Splash"
	/// loaded and run for a second.</summary>
	public static void Start()
	{
		Boot();
		Load();
	}

	static void Boot()
	{
		if (server == null)
		{
			GameServer.Program.Clock = () => epoch.AddSeconds(earlier + Time.time);
			server = GameServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
			server.StartAsync().Wait();
			Url = server.Urls.First();
		}
		earlier += Time.time + 60;
		EngineHost.Reset();
		// a new start of the game: the waiting dialog's override count is a static that outlives scenes
		typeof(WaitingDialog).GetField("overrided", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		// and so is the commentary's loaded flag
		typeof(MatchCommentaryStrings).GetProperty("Loaded").SetValue(null, false);
		EngineHost.DataPath = dataPath;
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(EngineHost.PersistentDataPath);
		Program.UseServer(Url);
	}

	static void Load()
	{
		GameScenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
		EngineHost.Run(1);
	}

	/// <summary>A user registered on the server with a drafted team and registration finished.</summary>
	public static privivan.gameLobbyLib.User NewUser()
	{
		var web = new System.Net.Http.HttpClient();
		Func<string, string> get = path => web.GetStringAsync(Url + "/" + path).Result;
		var user = JsonManager.Deserialize<privivan.gameLobbyLib.User>(get("public/registration/createGuestUser"));
		get("client/userTeam/teamDraft?userTeamID=" + user.activeUserTeamID + "&configFocus=Attacking&configPlayerType=Skilled&configKeyPosition=Striker&isRedraft=false");
		get("client/users/updateRegistrationProgress?userID=" + user.id + "&registrationProgress=12");
		return user;
	}

	/// <summary>Starts with a saved login of a new user, so the game's auto-login goes to the lobby.</summary>
	public static privivan.gameLobbyLib.User StartInLobby()
	{
		Boot();
		var user = NewUser();
		PlayerPrefs.SetString("EditorUsername", user.userName);
		PlayerPrefs.SetString("EditorPassword", user.password);
		Load();
		Until(() => SceneNavigation.Instance is LobbyNavigation && NavigationMenuBar.Instance.HomeButton.gameObject.activeSelf);
		EngineHost.Run(1);
		return user;
	}

	/// <summary>A typed command of the Player.</summary>
	public static void Do(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 2);
		Program.Run(w[0], w.Length > 1 ? w[1] : "");
		EngineHost.Run(0.2f);
	}

	public static void Until(Func<bool> condition, float seconds = 30)
	{
		Assert.True(EngineHost.RunUntil(condition, seconds), "timed out; screen:\n" + EngineHost.Dump());
	}

	public static string Screen { get { return EngineHost.Dump(); } }
}
