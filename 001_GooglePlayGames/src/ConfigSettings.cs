/*
 * Loads ConfigSettings.json from the app's streaming assets when the object starts, and stores it
 * as Data, falling back to default FileContents if the load fails. Both outcomes raise
 * OnDataAvailable, so code that subscribes before the request finishes is notified once either
 * way, and later readers can test DataAvailable. InternalSettings is a separate asset loaded
 * lazily from Resources. GetVersion combines it with server version info into a display string.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public class ConfigSettings : ManualSingleton<ConfigSettings>
{
    public class FileContents
    {
        public bool NeverDisconnect = false;
        public string ServerURL = "https://production.sportsserver.example";
		public string ReleaseType = "PRODUCTION";
        public string ServerVersion = string.Empty;
        public float CommentaryTimeScale = 1.0f;
		public string VersionCheckURL = "http://releasemanager.sportsserver.example";
    }

    public static int ServerCompatibleVersion = 4;
    public static string MatchCommentaryVersion = "33";

    const string Filename = "ConfigSettings.json";

    private InternalSettings internalSettings;
    public ConfigSettings.FileContents Data { get; private set; }
    public InternalSettings InternalSettings 
    { 
        get
        {
            // The loaded asset is cached after the first non-null load; a null result is retried
            // on the next access.
            if(internalSettings == null)
            {
                internalSettings = Resources.Load<InternalSettings>("InternalSettings");
            }
            return internalSettings;
        }
    }   

    public bool DataAvailable { get { return Data != null; } }

    public event System.Action OnDataAvailable;

    public string GetVersion()
    {
        // Stays "x" until version info is available; with ClientVersion "1.2" and serverVersion 7
        // the result is the localized VERSION text followed by "1.2.7".
        string version = "x";

        if (ManualSingleton<VersionInfoLoader>.Instance.VersionInfoAvailable)
        {
            version = ManualSingleton<VersionInfoLoader>.Instance.VerisonInfo.serverVersion.ToString();
        }

        return Language.Get("VERSION") + ManualSingleton<ConfigSettings>.Instance.InternalSettings.ClientVersion + "." + version;
    }

    private IEnumerator Start()
    {
        yield return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(GetLocalURL(Filename), OnFileRequestSuccessful, null, OnFileRequestFailure, true, true);
    }

    private void OnFileRequestSuccessful(UnityWebRequest www, object param)
    {
        Data = JsonManager.Deserialize<ConfigSettings.FileContents>(www.downloadHandler.text, false);

        if(OnDataAvailable != null)
        {
            OnDataAvailable();
        }
    }

    private void OnFileRequestFailure(UnityWebRequest www, object param)
    {
        // Falling back to defaults keeps Data non-null once the request has finished and still
        // releases anyone waiting on OnDataAvailable.
        Data = new ConfigSettings.FileContents();

        if(OnDataAvailable != null)
        {
            OnDataAvailable();
        }
    }

    public static string GetLocalURL(params string[] filename)
    {
        // Parts are joined with no separator, so ("sub/", "a.json") gives "sub/a.json" but ("sub",
        // "a.json") gives "suba.json".
        return GetStreamingAssetsPath(string.Concat(filename));
    }

    private static string GetStreamingAssetsPath(string subPath)
    {
        // Builds a jar URL to a file inside the package's assets folder under the app data path.
        string uri = "jar:file://" + Application.dataPath + "!/assets/" + subPath;
        return uri;
    }
}
