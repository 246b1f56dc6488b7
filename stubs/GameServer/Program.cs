// Stand-in for the game's server: answers the URLs of the client's ServerInfo from state kept in
// memory, bound to 127.0.0.1 on the port given by --urls. JSON goes through the JsonFx stand-in
// with the shared types of privivan.gameLobbyLib and privivan.MatchSupport.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Pathfinding.Serialization.JsonFx;

namespace GameServer
{
	/// <summary>An error answer: its status, and its message as the body, the text that the client shows.</summary>
	public class Fail : Exception
	{
		public int Status;
		public string Error;

		public Fail(int status, string error, string message) : base(message)
		{
			Status = status;
			Error = error;
		}
	}

	public static class Program
	{
		/// <summary>One lock over all state: every request runs alone.</summary>
		public static readonly object Gate = new object();
		public static readonly Random Rng = new Random(20240601);
		/// <summary>The clock of every timed rule; tests hosting the server set it to the engine's virtual time.</summary>
		public static Func<DateTime> Clock = () => DateTime.UtcNow;
		public static DateTime Now { get { return Clock(); } }

		public static void Main(string[] args)
		{
			Build(args).Run();
		}

		public static WebApplication Build(string[] args)
		{
			var builder = WebApplication.CreateBuilder(args);
			builder.Logging.ClearProviders();
			if (builder.Configuration["urls"] == null)
				builder.WebHost.UseUrls("http://127.0.0.1:5080");
			var app = builder.Build();
			lock (Gate)
			{
				if (Teams.Catalogue.Count == 0)
					Teams.Generate();
			}
			Get(app, "versionCheck", c => Json(new Dictionary<string, string>
			{
				{ "releaseStatus", c.S("clientLibName1") == "gamelobbylib" && c.S("clientLibName2") == "matchsupport" ? "COMPATIBLE" : "LIBRARY_COMPATIBILITY_ERROR" },
				{ "gameURL", c.Request.Scheme + "://" + c.Request.Host },
			}));
			Get(app, "game/version", c => Json(new privivan.gameLobbyLib.VerisonInfo
			{
				dataBaseSchema = "1", basePlayersVersion = Teams.CatalogueVersion.ToString(), gameEngine = "1", matchEngine = "1",
				MatchSupportLibJar = "1", MatchCommLibJar = "1", GameLobbyCommLibJar = "1",
				clientCompatibleVersion = 4, serverVersion = 1,
				preMatchTimerStart = Battles.PreMatchSeconds, postMatchTimerStart = 30, penaltyShootoutLineUpTimerStart = 20,
			}));
			Users.Map(app);
			Teams.Map(app);
			Social.Map(app);
			Shop.Map(app);
			Battles.Map(app);
			app.MapFallback((HttpContext c) => Answer(c, x => throw new Fail(404, "NOT_FOUND", "No such URL: " + x.Request.Path)));
			return app;
		}

		public static void Get(WebApplication app, string path, Func<HttpContext, IResult> handler)
		{
			app.MapGet("/" + path, (HttpContext c) => Answer(c, handler));
		}

		public static void Post(WebApplication app, string path, Func<HttpContext, string, IResult> handler)
		{
			app.MapPost("/" + path, async (HttpContext c) =>
			{
				string body = await new System.IO.StreamReader(c.Request.Body, Encoding.UTF8).ReadToEndAsync();
				return Answer(c, x => handler(x, body));
			});
		}

		static IResult Answer(HttpContext c, Func<HttpContext, IResult> handler)
		{
			try
			{
				lock (Gate)
				{
					return handler(c);
				}
			}
			catch (Fail f)
			{
				return Error(f.Status, f.Message);
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
			{
				return Error(400, e.Message);
			}
		}

		public static IResult Json(object value)
		{
			return Results.Text(JsonWriter.Serialize(value), "application/json", Encoding.UTF8);
		}

		public static IResult Text(string value)
		{
			return Results.Text(value, "text/plain", Encoding.UTF8);
		}

		public static IResult Error(int status, string message)
		{
			return Results.Text(message, "text/plain", Encoding.UTF8, status);
		}

		public static string S(this HttpContext c, string key)
		{
			return c.Request.Query[key].FirstOrDefault();
		}

		public static int I(this HttpContext c, string key)
		{
			string v = c.S(key);
			if (v == null)
				throw new Fail(400, "MISSING_PARAMETER", "Missing parameter " + key);
			return int.Parse(v);
		}

		public static int I(this HttpContext c, string key, int fallback)
		{
			return c.S(key) == null ? fallback : c.I(key);
		}

		/// <summary>Splits a form body that the client does not escape: on its known keys only.</summary>
		public static Dictionary<string, string> Form(string body, params string[] keys)
		{
			var starts = new List<(int at, string key)>();
			foreach (string k in keys)
			{
				int i = body.StartsWith(k + "=") ? 0 : body.IndexOf("&" + k + "=", StringComparison.Ordinal);
				if (i >= 0)
					starts.Add((i, k));
			}
			starts.Sort();
			var form = new Dictionary<string, string>();
			for (int n = 0; n < starts.Count; n++)
			{
				int from = starts[n].at + (starts[n].at == 0 ? 0 : 1) + starts[n].key.Length + 1;
				int to = n + 1 < starts.Count ? starts[n + 1].at : body.Length;
				form[starts[n].key] = body.Substring(from, to - from);
			}
			return form;
		}

		/// <summary>Deep copy through JSON.</summary>
		public static T Copy<T>(T value)
		{
			return JsonReader.Deserialize<T>(JsonWriter.Serialize(value));
		}

		/// <summary>The first of the names that the enum declares (URL values, names not declared everywhere yet).</summary>
		public static T E<T>(params string[] names) where T : struct, Enum
		{
			foreach (string n in names)
				if (Enum.TryParse(n, out T v) && Enum.IsDefined(typeof(T), v))
					return v;
			throw new Fail(400, "BAD_VALUE", typeof(T).Name + " has no member " + string.Join(" or ", names));
		}
	}
}
