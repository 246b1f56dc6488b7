/*
 * Keeps base player records in an in-memory dictionary and as one JSON file per ID on disk, and
 * fetches any missing ones from the server. Each Request overload looks in memory first, then on
 * disk, and batches the IDs it can't find into one web request. The callback stores each record
 * and passes it to the waiting player or team. Every write or read stamps the file's last access
 * time. RefreshCache uses those times to delete the least recently used files. Once the user is
 * logged in and version info is known, CheckCache prunes the cache and, if the server's base
 * player version is newer, downloads every stored ID again.
 */
using privivan.gameLobbyLib;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class BasePlayerLoader : ManualSingleton<BasePlayerLoader>
{
    /// <summary>
    /// StorePlayer and LoadPlayer add entries here and nothing in this class removes them, so
    /// records whose files RefreshCache deletes stay in memory.
    /// </summary>
    private Dictionary<int, BasePlayer> BasePlayers = new Dictionary<int, BasePlayer>();
    public Dictionary<int, BasePlayer> BasePlayersCache
    {
        get
        {
            return BasePlayers;
        }
    }
    
    /// <summary>
    /// Thirty days, the age past which RefreshCache deletes a file, measured from its last access
    /// time.
    /// </summary>
    static readonly System.TimeSpan OneMonth = new System.TimeSpan(30, 0, 0, 0);
    private string basePlayerDirectory;
    
    private const int MinimumStoreCount = 100; // The minimum number of base players we want to cache on the device at any given time

    /// <summary>
    /// Scratch lists shared by the Request overloads and RefreshCache; each call clears them first,
    /// so a later call overwrites what an earlier one left.
    /// </summary>
    private List<int> requestList = new List<int>();
    private List<BasePlayer> foundList = new List<BasePlayer>();

    protected override void Awake()
    {
        base.Awake();
        // The trailing slash lets GetBasePlayerFilename append the ID directly, giving
        // ".../Players/42" for ID 42.
        basePlayerDirectory = Application.persistentDataPath + "/Players/";
    }

    private void Start()
    {
        // CheckCache returns early until the user is logged in and version info is available, so
        // it is tried now and again on each of these events; it unsubscribes itself once both
        // hold.
        ManualSingleton<GameGlobals>.Instance.OnLoginSuccess += CheckCache;
        ManualSingleton<VersionInfoLoader>.Instance.OnVerisonInfoUpdated += CheckCache;
        CheckCache();
    }

    /// <summary>
    /// Checks memory, then disk, and returns null if the record is in neither; LoadPlayer also puts
    /// a loaded record into BasePlayers.
    /// </summary>
    private BasePlayer GetLocallyStoredPlayer(int basePlayerID)
    {
        if (BasePlayers.ContainsKey(basePlayerID))
        {
            return BasePlayers[basePlayerID];
        }

        if (StoredPlayerExists(basePlayerID))
        {
            return LoadPlayer(basePlayerID);
        }

        return null;
    }

    /// <summary>
    /// Returns null when the record was found locally and already set on the player; otherwise
    /// returns the coroutine of the web request, and the player is set in
    /// OnBasePlayerRequestSuccessful.
    /// </summary>
    public Coroutine Request(Player player)
    {
        int basePlayerID = player.UserPlayer.basePlayerID;
        BasePlayer basePlayer = GetLocallyStoredPlayer(basePlayerID);
        if (basePlayer != null)
        {
            player.SetBasePlayer(basePlayer);
            return null;
        }

        return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetBasePlayerURL(basePlayerID), OnBasePlayerRequestSuccessful, param: player);
    }

    private void OnBasePlayerRequestSuccessful(UnityWebRequest www, object param)
    {
        // If the response does not deserialize, the method returns and the player is never given a
        // base player.
        BasePlayer basePlayer = JsonManager.Deserialize<BasePlayer>(www.downloadHandler.text);
        if (basePlayer == null)
        {
            return;
        }

        // If the file write fails, the cache is pruned down to MinimumStoreCount regardless of
        // file age; the player still receives the record.
        if (!StorePlayer(basePlayer))
        {
            RefreshCache(updateFromServer: false, ignoreTimestamps: true);
        }

        (param as Player).SetBasePlayer(basePlayer);
    }

    public Coroutine Request(Team team)
    {
        requestList.Clear();
        foundList.Clear();

        // Players whose UserPlayer is unavailable are skipped, so they are neither found nor
        // requested.
        foreach (Player player in team.Players)
        {
            if (!player.UserPlayerAvailable)
            {
                continue;
            }

            int basePlayerID = player.UserPlayer.basePlayerID;
            BasePlayer basePlayer = GetLocallyStoredPlayer(basePlayerID);
            if (basePlayer != null)
            {
                foundList.Add(basePlayer);
            }
            else
            {
                requestList.Add(basePlayerID);
            }
        }

        // Everything was found locally: a team with user players gets the whole BasePlayers
        // dictionary, and any other team gets only the records found here.
        if (requestList.Count == 0)
        {
            if (team.UserPlayersAvailable)
            {
                team.SetBasePlayers(BasePlayers);
            }
            else
            {
                team.AddBasePlayers(foundList);
            }
            return null;
        }

        // All missing IDs go out in one batch request, with the team passed through as the
        // callback's param.
        return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetBasePlayersURL(requestList), OnBasePlayersRequestSuccessful, param: team);
    }

    /// <summary>
    /// Works like Request(Team), except that the IDs come from the legends list and no availability
    /// check is made.
    /// </summary>
    public Coroutine Request(Team team, List<LegendPlayer> legends)
    {
        requestList.Clear();
        foundList.Clear();

        foreach (LegendPlayer player in legends)
        {
            int basePlayerID = player.basePlayerId;
            BasePlayer basePlayer = GetLocallyStoredPlayer(basePlayerID);
            if (basePlayer != null)
            {
                foundList.Add(basePlayer);
            }
            else
            {
                requestList.Add(basePlayerID);
            }
        }

        if (requestList.Count == 0)
        {
            if (team.UserPlayersAvailable)
            {
                team.SetBasePlayers(BasePlayers);
            }
            else
            {
                team.AddBasePlayers(foundList);
            }
            return null;
        }

        return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetBasePlayersURL(requestList), OnBasePlayersRequestSuccessful, param: team);
    }

    private void OnBasePlayersRequestSuccessful(UnityWebRequest www, object param)
    {
        bool updated = false;

        // The same callback serves both team requests and RefreshCache; RefreshCache passes no
        // param, so in that case the team step below is skipped.
        BasePlayerJSONList basePlayerList = JSONList<BasePlayer>.Deserialize<BasePlayerJSONList>(www.downloadHandler.text);

        foreach (BasePlayer basePlayer in basePlayerList.List)
        {
            // Using |= keeps updated true once any store fails, so a single prune covers the whole
            // batch.
            updated |= !StorePlayer(basePlayer);
        }

        if (updated)
        {
            RefreshCache(updateFromServer: false, ignoreTimestamps: true);
        }

        if (param != null)
        {
            Team team = param as Team;

            if (team.UserPlayersAvailable)
            {
                team.SetBasePlayers(BasePlayers);
            }
            else
            {
                team.AddBasePlayers(basePlayerList.List);
            }
        }

        // The downloaded version number is recorded once version info is known. That lets
        // CheckCache compare against it later and skip a full re-download.
        if (ManualSingleton<VersionInfoLoader>.Instance.VersionInfoAvailable)
        {
            StoreBasePlayersVersion();
        }
        else
        {
            ManualSingleton<VersionInfoLoader>.Instance.OnVerisonInfoUpdated += StoreBasePlayersVersion;
        }
    }

    private void StoreBasePlayersVersion()
    {
        // int.Parse throws if the server's basePlayersVersion is not an integer string.
        PlayerPrefs.SetInt("basePlayersVersion", int.Parse(ManualSingleton<VersionInfoLoader>.Instance.VerisonInfo.basePlayersVersion));
    }

    /// <summary>
    /// Returns true on success
    /// </summary>
    private bool StorePlayer(BasePlayer basePlayer)
    {
        // Memory is updated before the file is written, so the record stays usable for this
        // session even when the write fails.
        BasePlayers[basePlayer.playerID] = basePlayer;

        string playerString = JsonManager.Serialize(basePlayer);
        string filename = GetBasePlayerFilename(basePlayer.playerID);

        using (StreamWriter writer = new StreamWriter(filename))
        {
            try
            {
                writer.Write(playerString);
                writer.Flush();
                writer.Close();
            }
            catch
            {
                // A partial file is removed so that LoadPlayer cannot read a truncated record
                // later.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }

                return false;
            }
        }

        try
        {
            // RefreshCache sorts and ages files by last access time, so every write refreshes it;
            // if setting the time fails, that is ignored.
            File.SetLastAccessTimeUtc(filename, System.DateTime.UtcNow);
        }
        catch
        {
        }

        return true;
    }

    private bool StoredPlayerExists(long basePlayerID)
    {
        return File.Exists(GetBasePlayerFilename(basePlayerID));
    }

    /// <summary>
    /// Reads the whole file and refreshes its access time before deserializing. If the JSON does
    /// not parse, the file is deleted and null is returned, so the next request goes to the server.
    /// </summary>
    private BasePlayer LoadPlayer(long basePlayerID)
    {
        string jsonString;
        string filename = GetBasePlayerFilename(basePlayerID);
        using (StreamReader reader = new StreamReader(filename))
        {
            jsonString = reader.ReadToEnd();
            reader.Close();
        }

        try
        {
            File.SetLastAccessTimeUtc(filename, System.DateTime.UtcNow);
        }
        catch
        {
        }

        {
            BasePlayer player = JsonManager.Deserialize<BasePlayer>(jsonString);
            if (player == null)
            {
                File.Delete(filename);
                return null;
            }
            // The record is cached under its own playerID, not under the ID taken from the
            // filename.
            BasePlayers[player.playerID] = player;
            return player;
        }
    }

    /// <summary>
    /// Creates the directory on first use. The filename is the bare ID with no extension, which
    /// RefreshCache relies on when it parses names with int.TryParse.
    /// </summary>
    private string GetBasePlayerFilename(long basePlayerID)
    {
        if (!Directory.Exists(basePlayerDirectory))
        {
            Directory.CreateDirectory(basePlayerDirectory);
        }
        return basePlayerDirectory + basePlayerID;
    }

    private void CheckCache()
    {
        if (!ManualSingleton<GameGlobals>.Instance.IsLoggedIn)
        {
            return;
        }

        if (!ManualSingleton<VersionInfoLoader>.Instance.VersionInfoAvailable)
        {
            return;
        }

        ManualSingleton<GameGlobals>.Instance.OnLoginSuccess -= CheckCache;
        ManualSingleton<VersionInfoLoader>.Instance.OnVerisonInfoUpdated -= CheckCache;

        // Defaults to 0 when nothing has been recorded yet, so on a first run any positive server
        // version triggers a full download.
        int prevVersion = PlayerPrefs.GetInt("basePlayersVersion", 0);
        int newVersion = int.Parse(ManualSingleton<VersionInfoLoader>.Instance.VerisonInfo.basePlayersVersion);
        // For example, a stored 3 against a server 4 gives updateFromServer true and every stored
        // ID is requested; with equal versions the cache is only pruned.
        RefreshCache(updateFromServer: prevVersion < newVersion);
    }

    /// <summary>
    /// Prunes old stored player files and optionally requests fresh data for the stored players.
    /// </summary>
    private Coroutine RefreshCache(bool updateFromServer, bool ignoreTimestamps = false)
    {
        // If no record has been stored yet, there is nothing to prune or refresh.
        if (!Directory.Exists(basePlayerDirectory))
        {
            return null;
        }

        requestList.Clear();
        DirectoryInfo directoryInfo = new DirectoryInfo(basePlayerDirectory);
        FileInfo[] fileInfos = directoryInfo.GetFiles();
        
        // Files are sorted only when the first file reports a readable, non-zero last access time;
        // otherwise sortSuccessful stays false and no file is deleted below.
        bool sortSuccessful = fileInfos.Length > 0;
        if (sortSuccessful)
        {
            try
            {
                sortSuccessful = fileInfos[0].LastAccessTimeUtc.Ticks > 0;
            }
            catch
            {
                sortSuccessful = false;
            }

            if (sortSuccessful)
            {
                // Sorted in ascending order, so the least recently accessed files come first and
                // are deleted first.
                System.Array.Sort(fileInfos, delegate (FileInfo a, FileInfo b) { return a.LastAccessTimeUtc.CompareTo(b.LastAccessTimeUtc); });
            }
        }

        int numFilesLeft = fileInfos.Length;

        for (int i = 0; i < fileInfos.Length; i++)
        {
            int id = -1;
            // Files whose names are not integers are skipped, but they still count in
            // numFilesLeft.
            if (!int.TryParse(fileInfos[i].Name, out id))
            {
                continue;
            }

            // Deletion stops once MinimumStoreCount files remain. For example, with 130 files of
            // which the oldest 40 are over a month old, 30 are deleted and 100 remain; with
            // ignoreTimestamps the first 30 go whatever their age.
            if (sortSuccessful && numFilesLeft > MinimumStoreCount)
            {
                if (ignoreTimestamps || System.DateTime.UtcNow - fileInfos[i].LastAccessTimeUtc > OneMonth)
                {
                    fileInfos[i].Delete();
                    --numFilesLeft;
                }
            }

            // A deleted ID is still added here, so on a version update it is downloaded and
            // written again.
            if (updateFromServer)
            {
                requestList.Add(id);
            }
        }

        if (requestList.Count == 0)
        {
            return null;
        }

        // No param is passed, so the callback skips the team step; the failure callback is empty,
        // so a failed refresh is dropped.
        return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetBasePlayersURL(requestList), OnBasePlayersRequestSuccessful, failureCallback: delegate { });
    }
}
