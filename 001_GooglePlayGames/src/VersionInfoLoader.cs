/*
 * Fetches a version check and then version info from the server. It blocks the game with a dialog
 * when the build is incompatible, the server is in maintenance, an upgrade is needed, or the
 * server cannot be reached. Refresh runs on Start if config data is already there, and again on
 * every application resume and config-data event. When a version-check URL exists it first yields
 * a status, and COMPATIBLE (or no URL at all) leads to GetVInfo. GetVInfo's result fills
 * VerisonInfo, raises OnVerisonInfoUpdated and runs CompatibilityCheck, while Update watches the
 * shared fetching handle to show an unreachable dialog after ten seconds.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;
using privivan.gameLobbyLib;

[AddComponentMenu("Miscellaneous/VersionInfoLoader")]
public class VersionInfoLoader : ManualSingleton<VersionInfoLoader>
{
	public VerisonInfo VerisonInfo { get; private set; }

	/// <summary>
	/// Real-time start of the pending fetch. Zero means no start has been recorded yet, and
	/// OnApplicationPause sets it back to zero.
	/// </summary>
	private float timeOut;
	/// <summary>
	/// Set once the unreachable dialog is shown, so Update shows it only once. Cleared when any
	/// dialog registered through AddBlockingMessageEvents hides.
	/// </summary>
	private bool versionTimingOut;
	/// <summary>
	/// Non-null while a version request is in flight. Each request callback sets it back to null,
	/// which stops Update's timeout check.
	/// </summary>
	private Coroutine fetching;
	private bool versionInfoAvailable;
	
	public event Action OnVerisonInfoUpdated;
	
	public bool VersionInfoAvailable
	{
		get
		{
			return versionInfoAvailable;
		}
	}

	void Start ()
	{
		RegisterEvents();

		// if we already have config data available, we can load our version info
		if(ManualSingleton<ConfigSettings>.Instance.DataAvailable)
			Refresh();
	}

	/// <summary>
	/// Entering the waiting scene drops every OnVerisonInfoUpdated subscriber; other scenes
	/// re-register Refresh, which keeps a single Refresh subscription.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if(Scenes.IsWaiting(level))
		{
			OnVerisonInfoUpdated = null;
		}
		else
		{
			RegisterEvents();
		}
	}

	void RegisterEvents ()
	{
		// Removing before adding means repeated calls from Start and each scene load leave one
		// Refresh handler per event, not one extra per call.
		AutoSingleton<ApplicationEvents>.Instance.ApplicationResume -= Refresh;
		AutoSingleton<ApplicationEvents>.Instance.ApplicationResume += Refresh;
		ManualSingleton<ConfigSettings>.Instance.OnDataAvailable -= Refresh;
		ManualSingleton<ConfigSettings>.Instance.OnDataAvailable += Refresh;
	}

	public void Refresh ()
	{
		string versionUrl = ServerInfo.GetVersionCheck();
		if(string.IsNullOrEmpty(versionUrl))
		{
			GetVInfo();
			return;
		}
		fetching = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(versionUrl, OnVersionCheckRequestSuccessful, null, OnVersionCheckRequestFailure, false, false);
	}

	private void OnVersionCheckRequestFailure(UnityWebRequest www, object param)
	{
		// Requests here are started with authorize and autoRetry off, so this handler does the
		// retrying itself. It restarts the whole check at once, with no delay.
		fetching = null;
		Refresh();
	}

	private void OnVersionCheckRequestSuccessful(UnityWebRequest www, object param)
	{
		fetching = null;
		if(versionTimingOut)
		{
			ManualSingleton<BlockingMessageDialog>.Instance.Hide();
		}
		
		var versionCheck = JsonManager.Deserialize<VersionCheck>(www.downloadHandler.text, false);
		// A non-empty gameURL is applied before the status switch, so it is already set when the
		// COMPATIBLE branch calls GetVInfo.
		if(!string.IsNullOrEmpty(versionCheck.gameURL))
		{
			ServerInfo.SetServer(versionCheck.gameURL);
		}
		// A status not listed here, including null, matches no case, so no version info is
		// requested and no dialog appears.
		switch(versionCheck.releaseStatus)
		{
			case "COMPATIBLE":
				GetVInfo();
			break;
			case "INCOMPATIBLE":
			{
				AddBlockingMessageEvents();
				ManualSingleton<BlockingMessageDialog>.Instance.Show(Language.Get("TITLE_VC_INCOMPATIBLE"), Language.Get("BODY_VC_INCOMPATIBLE"), DialogDisplayStyles.Default);
			}
			break;
			case "LIBRARY_COMPATIBILITY_ERROR":
			{
				AddBlockingMessageEvents();
				ManualSingleton<BlockingMessageDialog>.Instance.Show(Language.Get("TITLE_VC_INCOMPATIBLE"), Language.Get("BODY_VC_INCOMPATIBLE"), DialogDisplayStyles.Default);
			}
			break;
			case "SERVER_MAINTENANCE_MODE":
			{
				AddBlockingMessageEvents();
				ManualSingleton<BlockingMessageDialog>.Instance.Show(Language.Get("TITLE_VC_MAINTENANCE"), Language.Get("BODY_VC_MAINTENANCE"), DialogDisplayStyles.Default);
			}
			break;
			case "CLIENT_UPGRADE_REQUIRED":
			{
				AddBlockingMessageEvents();
				ManualSingleton<BlockingMessageDialog>.Instance.Show(Language.Get("TITLE_VC_UPGRADE"), Language.Get("BODY_VC_UPGRADE"), DialogDisplayStyles.Default);
				// Only the upgrade case adds a button; it opens the store page through
				// OpenAppStore.
				ManualSingleton<BlockingMessageDialog>.Instance.SetButton(Language.Get("BUTTON_UPDATE_NOW"), OpenAppStore);
			}
			break;
		}
	}

	private void AddBlockingMessageEvents()
	{
		// While a blocking dialog is up, pausing the app hides it. Hiding then unsubscribes both
		// handlers through RemoveBlockingMessageEvents and clears versionTimingOut.
		AutoSingleton<ApplicationEvents>.Instance.ApplicationPaused += ManualSingleton<BlockingMessageDialog>.Instance.Hide;
		ManualSingleton<BlockingMessageDialog>.Instance.OnHide += RemoveBlockingMessageEvents;
	}

	private void RemoveBlockingMessageEvents()
	{
		AutoSingleton<ApplicationEvents>.Instance.ApplicationPaused -= ManualSingleton<BlockingMessageDialog>.Instance.Hide;
		ManualSingleton<BlockingMessageDialog>.Instance.OnHide -= RemoveBlockingMessageEvents;
		versionTimingOut = false;
	}

	private void OpenAppStore()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gameapp");
	}

	private void GetVInfo ()
	{
		fetching = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetVersionInfo(), OnVersionInfoRequestSuccessful, null, OnVersionInfoRequestFailure, false, false);
	}

	void Update()
	{
		if(fetching != null)
		{
			// The first frame with a pending fetch and timeOut at zero records the start, and
			// later frames compare against it. realtimeSinceStartup ignores time scale, so the ten
			// seconds are wall-clock time.
			if(timeOut == 0)
			{
				timeOut = Time.realtimeSinceStartup;
			}
			// 10 second timeout
			else if( ! versionTimingOut && Time.realtimeSinceStartup - timeOut > 10f)
			{
				AddBlockingMessageEvents();
				ManualSingleton<BlockingMessageDialog>.Instance.Show(Language.Get("TITLE_UNREACHABLE"), Language.Get("ERROR_UNREACHABLE"), DialogDisplayStyles.Default);
				versionTimingOut = true;
			}
		}
	}

	private void OnVersionInfoRequestSuccessful(UnityWebRequest www, object param)
	{
		fetching = null;
		if(versionTimingOut)
		{
			ManualSingleton<BlockingMessageDialog>.Instance.Hide();
		}
		
		VerisonInfo = JsonManager.Deserialize<VerisonInfo>(www.downloadHandler.text, false);
		versionInfoAvailable = true;
		
		if(OnVerisonInfoUpdated != null)
			OnVerisonInfoUpdated();
		
		CompatibilityCheck();
	}
	
	public bool CompatibilityCheck()
	{
		// Returns false without a dialog until the first version info arrives. After that, it
		// shows the upgrade dialog whenever the two versions differ.
		if(!VersionInfoAvailable)
		{
			return false;
		}
		if(!IsClientCompatibleWithServer)
		{
			ManualSingleton<BlockingMessageDialog>.Instance.Show(Language.Get("TITLE_VC_UPGRADE"), Language.Get("BODY_VC_UPGRADE"), DialogDisplayStyles.Default);
			return false;
		}
		return true;
	}
	
	private void OnVersionInfoRequestFailure(UnityWebRequest www, object param)
	{
		fetching = null;
		GetVInfo();
	}

	public bool IsClientCompatibleWithServer
	{
		// Exact equality of the two version values. CompatibilityCheck reads this only once
		// VersionInfoAvailable is true.
		get { return VerisonInfo.clientCompatibleVersion == ConfigSettings.ServerCompatibleVersion; }
	}

	void OnApplicationPause(bool pause)
	{
		// Resetting on pause makes the next Update begin a fresh ten-second window, so time spent
		// paused does not count.
		timeOut = 0f;
	}

	/// <summary>
	/// Shape the version-check response is deserialized into: a status string for the switch and an
	/// optional server URL.
	/// </summary>
	private class VersionCheck
	{
		public string releaseStatus;
		public string gameURL;
	}
}
