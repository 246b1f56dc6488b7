/*
 * Lists version information as rows made from RowPrefab, one row per component. If
 * VersionInfoLoader already has data when Start runs, the rows are filled at once. Start also
 * subscribes Refresh to the loader's update event, so later updates rewrite the same rows. Refresh
 * makes sure the rows exist, then writes the client version from the debug console settings and
 * the other seven values from the loaded version info.
 */
using Opencoding.Console;
using UnityEngine;

public class VersionInfoList : MonoBehaviour
{
	public StatsItem RowPrefab;

	private StatsItem clientVersion;
	private StatsItem basePlayersVersion;
	private StatsItem dataBaseSchema;
	private StatsItem gameEngine;
	private StatsItem gameLobbyCommLibJar;
	private StatsItem matchCommLibJar;
	private StatsItem matchEngine;
	private StatsItem matchSupportLibJar;

	private const string ClientVersionName = "VERSIONINFO_CLIENT_VERSION";
	private const string BasePlayersVersionName = "VERSIONINFO_BASE_PLAYERS_VERSION";
	private const string DataBaseSchemaName = "VERSIONINFO_DATABASE_SCHEMA";
	private const string GameEngineName = "VERSIONINFO_GAME_ENGINE";
	private const string GameLobbyCommLibJarName = "VERSIONINFO_LOBBY_COMM";
	private const string MatchCommLibJarName = "VERSIONINFO_MATCH_COMM";
	private const string MatchEngineName = "VERSIONINFO_MATCH_ENGINE_NAME";
	private const string MatchSupportLibJarName = "VERSIONINFO_MATCH_SUPPORT";

	private void Start()
	{
		if (ManualSingleton<VersionInfoLoader>.Instance.VersionInfoAvailable)
		{
			Refresh();
		}

		ManualSingleton<VersionInfoLoader>.Instance.OnVerisonInfoUpdated += Refresh;
	}

	private bool InitStatUIs()
	{
		// A non-null clientVersion means all eight rows already exist, so they are created only
		// once however often Refresh runs. The rows appear as children in this order.
		if (clientVersion == null)
		{
			clientVersion = CreateStat(ClientVersionName);
			basePlayersVersion = CreateStat(BasePlayersVersionName);
			dataBaseSchema = CreateStat(DataBaseSchemaName);
			gameEngine = CreateStat(GameEngineName);
			gameLobbyCommLibJar = CreateStat(GameLobbyCommLibJarName);
			matchCommLibJar = CreateStat(MatchCommLibJarName);
			matchEngine = CreateStat(MatchEngineName);
			matchSupportLibJar = CreateStat(MatchSupportLibJarName);
		}

		return true;
	}

	private StatsItem CreateStat(string name)
	{
		StatsItem result = Instantiate<StatsItem>(RowPrefab);
		// SetParent keeps the world transform by default, so the scale is reset to one afterwards.
		result.transform.SetParent(transform);
		// HACK so things scale OK on ResolutionManager
		result.transform.localScale = Vector3.one;
		result.SetName(name);
		return result;
	}

	private void Refresh()
	{
		if (!InitStatUIs())
		{
			return;
		}

		clientVersion.SetValues(DebugConsole.Instance.Settings.GameVersion);

		// Every row except the client version reads from this single object.
		privivan.gameLobbyLib.VerisonInfo verisonInfo = ManualSingleton<VersionInfoLoader>.Instance.VerisonInfo;
		basePlayersVersion.SetValues(verisonInfo.basePlayersVersion);
		dataBaseSchema.SetValues(verisonInfo.dataBaseSchema);
		gameEngine.SetValues(verisonInfo.gameEngine);
		gameLobbyCommLibJar.SetValues(verisonInfo.GameLobbyCommLibJar);
		matchCommLibJar.SetValues(verisonInfo.MatchCommLibJar);
		matchEngine.SetValues(verisonInfo.matchEngine);
		matchSupportLibJar.SetValues(verisonInfo.MatchSupportLibJar);
	}
}
