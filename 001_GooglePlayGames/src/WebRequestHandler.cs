/*
 * Runs UnityWebRequest GET, texture, JSON POST and form POST requests as coroutines on this
 * singleton. Every finished request goes through RequestCompleted, which picks the success or
 * failure callback from the response code, the error string and a short JSON error body. GET,
 * texture and form requests retry with a growing delay as IsRetryRequired decides. Predicted
 * requests are sent early by URL and claimed later: a watcher coroutine tracks each one through
 * States, and scene loads age unclaimed ones out. Static helpers build form bodies and turn a
 * failed request into a readable title and message.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.Text;

[AddComponentMenu("Utilities/WebRequestHandler")]
public class WebRequestHandler : AutoSingleton<WebRequestHandler>
{
	/// <summary>
	/// Running totals. Sent bytes add up on every form POST attempt, retries included, while
	/// received bytes add up only for requests that reach the success path.
	/// </summary>
	private ulong TotalBytesSent;
	private ulong TotalBytesReceived;

	private const string ContentType = "Content-Type";
	private const string ApplicationJson = "application/json";

	private const string AuthorizationHeader = "Authorization";
	private string AuthorizationValue;

	/// <summary>
	/// Each request decrements this first and swaps in a non-http URL when it reaches zero. At -1
	/// it only falls further, but set to 3, the third request that follows fails and is never
	/// retried.
	/// </summary>
	public int ErrorInRequests = -1;

	public WebRequestCallback DefaultFailureCallback;
	public WebRequestCallback UnhandledFailureCallback;
	public WebRequestJSONErrorCallback JSONErrorCallback;

	public void ClearAuthorization()
	{
		AuthorizationValue = string.Empty;
	}

	public void SetAuthorization(string username, string password)
	{
		// HTTP Basic scheme: "user:pass" is ASCII-encoded, then Base64-encoded behind the "Basic "
		// prefix.
		AuthorizationValue = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(username + ":" + password));
	}

	/// <summary>
	/// Predicted requests keyed by URL, so one URL has at most one prediction. The list is scratch
	/// space for removals after the dictionary has been iterated.
	/// </summary>
	private Dictionary<string, PredictedWebRequest> predictedRequests = new Dictionary<string, PredictedWebRequest>();
	private List<PredictedWebRequest> unusedPredictedRequests = new List<PredictedWebRequest>();

	/// <summary>
	/// Predicting a URL again resends it, disposing the earlier web request, and starts a new
	/// watcher for it.
	/// </summary>
	public void PredictRequest(string url, object param = null)
	{
		PredictedWebRequest request = null;
		if(predictedRequests.ContainsKey(url))
		{
			request = predictedRequests[url];
			request.Resend();
		}
		else
		{
			request = new PredictedWebRequest(url, param);
			predictedRequests.Add(url, request);
		}
		StartCoroutine(LoadPredictedRequest(request));
	}

	/// <summary>
	/// Waiting scenes do not age predictions. On any other load, Available becomes Unused and
	/// Unused entries are removed, so an unclaimed result survives exactly one such load.
	/// Still-loading requests get another watcher coroutine.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if(Scenes.IsWaiting(level))
		{
			return;
		}

		unusedPredictedRequests.Clear();
		foreach(PredictedWebRequest request in predictedRequests.Values)
		{
			switch(request.State)
			{
			case PredictedWebRequest.States.Loading:
				StartCoroutine(LoadPredictedRequest(request));
				break;
			case PredictedWebRequest.States.Claimed:
				Debug.LogError("Claimed Request Not Removed!");
				break;
			case PredictedWebRequest.States.Available:
				request.State = PredictedWebRequest.States.Unused;
				break;
			case PredictedWebRequest.States.Unused:
				unusedPredictedRequests.Add(request);
				break;
			}
		}

		foreach(PredictedWebRequest request in unusedPredictedRequests)
		{
			predictedRequests.Remove(request.URL);
		}
		unusedPredictedRequests.Clear();
	}

	private IEnumerator LoadPredictedRequest(PredictedWebRequest predictedRequest)
	{
		// Captured before waiting so that, after the wait, a resend can be spotted by comparing
		// the operation.
		AsyncOperation operation = predictedRequest.AsyncOperation;
		if( ! predictedRequest.IsAvailable())
			yield return operation;

		// A watcher for a request that has since been resent leaves it to the newer watcher.
		if(operation != predictedRequest.AsyncOperation)
			yield break;

		// If claimed while loading, this delivers the result to the claimer's callbacks. Otherwise
		// the result is parked as Available for a later ClaimPredictedRequest.
		switch(predictedRequest.State)
		{
		case PredictedWebRequest.States.Claimed:
			RequestCompleted(predictedRequest.UnityWebRequest, predictedRequest.SuccessCallback, predictedRequest.Param, predictedRequest.FailureCallback);
			predictedRequests.Remove(predictedRequest.URL);
			if(predictedRequests.Count == 0)
			{
				// Once no predictions remain, the AsyncSceneLoader component in the scene is
				// destroyed.
				Destroy(FindObjectOfType<AsyncSceneLoader>());
			}
			break;
		default:
			predictedRequest.State = PredictedWebRequest.States.Available;
			break;
		}
	}

	/// <summary>
	/// Unknown URLs fall through to a plain BeginRequest. A known one leaves the dictionary at once
	/// and either completes now (Unused or Available) or stores the callbacks for its watcher. Only
	/// the fall-through returns a coroutine.
	/// </summary>
	public Coroutine ClaimPredictedRequest(string url, WebRequestCallback successCallback = null, object param = null, WebRequestCallback failureCallback = null)
	{
		if( ! predictedRequests.ContainsKey(url))
			return BeginRequest(url, successCallback, param, failureCallback);
		
		PredictedWebRequest request = predictedRequests[url];
		predictedRequests.Remove(url);
		
		switch(request.State)
		{
		case PredictedWebRequest.States.Unused:
		case PredictedWebRequest.States.Available:
			RequestCompleted(request.UnityWebRequest, successCallback, request.Param, failureCallback);
			if(predictedRequests.Count == 0)
			{
				Destroy(FindObjectOfType<AsyncSceneLoader>());
			}
			break;
		default:
			request.Claim(successCallback, failureCallback);
			break;
		}
		return null;
	}

	public Coroutine BeginJSONRequest(string url, byte[] data, WebRequestCallback successCallback = null, object param = null, WebRequestCallback failureCallback = null)
	{
		return StartCoroutine(JSONRequest(url, data, successCallback, param, failureCallback));
	}
	
	private IEnumerator JSONRequest(string url, byte[] data, WebRequestCallback successCallback, object param = null, WebRequestCallback failureCallback = null)
	{
		if(--ErrorInRequests == 0)
			url = "Simulated Error";
		
		// Unlike the GET and form-POST paths, this request is sent once with no retry loop, and it
		// always sets the Authorization header.
		UnityWebRequest request = new UnityWebRequest(url, "POST");
		{
			var uhr = new UploadHandlerRaw(data);
			uhr.contentType = ApplicationJson;
			request.uploadHandler = uhr;
			request.downloadHandler = new DownloadHandlerBuffer();
			request.SetRequestHeader(ContentType, ApplicationJson);
			request.SetRequestHeader(AuthorizationHeader, AuthorizationValue);

			yield return request.Send();
		}
		RequestCompleted(request, successCallback, param, failureCallback);
	}

	/// <summary>
	/// Prefers the transport error string. A 4xx or 5xx status returns the response body, and
	/// anything else returns null.
	/// </summary>
	public static string GetErrorText(UnityWebRequest request)
	{
		if(request.error != null && request.error.Length > 0)
		{
			return request.error;
		}
		if(request.responseCode >= 400 && request.responseCode < 600)
		{
			return request.downloadHandler.text;
		}
		return null;
	}

	public Coroutine BeginRequest(string url, WebRequestCallback successCallback = null, object param = null, WebRequestCallback failureCallback = null, bool authorize = true, bool autoRetry = true)
	{
		return StartCoroutine(Request(url, successCallback, param, failureCallback, authorize, autoRetry));
	}

	private IEnumerator Request(string url, WebRequestCallback successCallback, object param, WebRequestCallback failureCallback, bool authorize, bool autoRetry)
	{
		if(--ErrorInRequests == 0)
			url = "Simulated Error";

		// retryCount lives across loop passes so each retry waits longer. A fresh request is built
		// every pass because a sent UnityWebRequest is not sent again.
		int retryCount = 0;
		UnityWebRequest request;
		while(true)
		{
			request = UnityWebRequest.Get(url);
			if(authorize)
			{
				if( ! string.IsNullOrEmpty(AuthorizationValue))
				{
					request.SetRequestHeader(AuthorizationHeader, AuthorizationValue);
				}
			}
			yield return request.Send();

			float retryDelay = IsRetryRequired(request, autoRetry, ref retryCount);
			if(retryDelay > 0f)
			{
				yield return new WaitForSeconds(retryDelay);
				continue;
			}
			break;
		}
		RequestCompleted(request, successCallback, param, failureCallback);
	}

	private IEnumerator RequestTexture(string url, WebRequestCallback successCallback, object param, WebRequestCallback failureCallback, bool authorize, bool autoRetry)
	{
		if(--ErrorInRequests == 0)
			url = "Simulated Error";
		
		int retryCount = 0;
		UnityWebRequest request;
		while(true)
		{
			request = UnityWebRequest.Get(url);
			request.downloadHandler = new DownloadHandlerTexture();
			if(authorize)
			{
				if( ! string.IsNullOrEmpty(AuthorizationValue))
				{
					request.SetRequestHeader(AuthorizationHeader, AuthorizationValue);
				}
			}
			yield return request.Send();
			
			float retryDelay = IsRetryRequired(request, autoRetry, ref retryCount);
			if(retryDelay > 0f)
			{
				yield return new WaitForSeconds(retryDelay);
				continue;
			}
			break;
		}
		RequestCompleted(request, successCallback, param, failureCallback);
	}

	public Coroutine BeginRequestTexture(string url, WebRequestCallback successCallback = null, object param = null, WebRequestCallback failureCallback = null, bool authorize = true, bool autoRetry = true)
	{
		return StartCoroutine(RequestTexture(url, successCallback, param, failureCallback, authorize, autoRetry));
	}

	public delegate void WebRequestCallback(UnityWebRequest www, object param);
	public delegate void WebRequestJSONErrorCallback(string url, JSONObject errorMessage);

	private float IsRetryRequired(UnityWebRequest request, bool autoRetry, ref int retryCount)
	{
		return IsRetryRequired(request.url, request.downloadHandler.text, request.error, (int)request.downloadedBytes, autoRetry, ref retryCount);
	}
	
	/// <summary>
	/// Returns a delay in seconds, where zero means finish now. A "500…" error whose body contains
	/// "Service Unavailable" is always retried, even with autoRetry off. Other errors retry only
	/// when autoRetry is set, nothing was downloaded, and the URL starts with "http".
	/// </summary>
	private float IsRetryRequired(string url, string text, string error, int bytesDownloaded, bool autoRetry, ref int retryCount)
	{
		bool error400STA = (error != null && text != null && error.StartsWith("500") && text.Contains("Service Unavailable"));
		if(!error400STA)
		{
			// Any downloaded bytes count as a response to pass on, even alongside an error string.
			if(error == null || error.Length == 0 || bytesDownloaded > 0)
			{
				// No Error
				return 0f;
			}
		}

		if(!url.StartsWith("http"))
		{
			return 0f;
		}

		if(autoRetry || error400STA)
		{
			if(error400STA)
			{
				Debug.LogError("Retry(" + retryCount + ") " + url + "after internal server error: " + text);
			}
			retryCount++;
			// Delay grows by half a second per retry: 0.5, 1.0, 1.5 … reaching the 10-second cap
			// at the 20th retry. The count itself has no limit, so retries go on while the
			// condition holds.
			return Mathf.Min(10f, 0.5f * retryCount);
		}
		return 0f;
	}

	/// <summary>
	/// Joins key=value pairs with '&amp;' and no escaping. {a:"1", b:"x y"} gives "a=1&amp;b=x y",
	/// while the escaping variant below gives "a=1&amp;b=x%20y".
	/// </summary>
	public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields)
	{
		StringBuilder sb = new StringBuilder();
		foreach(var field in formFields)
		{
			if(sb.Length > 0) sb.Append("&");
			sb.Append(field.Key);
			sb.Append("=");
			sb.Append(field.Value);
		}
		return Encoding.UTF8.GetBytes(sb.ToString());
	}

	public static byte[] SerializeAndEscapeSimpleForm(Dictionary<string, string> formFields)
	{
		StringBuilder sb = new StringBuilder();
		foreach(var field in formFields)
		{
			if(sb.Length > 0) sb.Append("&");
			sb.Append(Uri.EscapeDataString(field.Key));
			sb.Append("=");
			sb.Append(Uri.EscapeDataString(field.Value));
		}
		return Encoding.UTF8.GetBytes(sb.ToString());
	}

	public Coroutine BeginPOSTRequest(string url, byte[] form, WebRequestCallback successCallback = null, object param = null, WebRequestCallback failureCallback = null, bool autoRetry = true)
	{
		return StartCoroutine(POSTRequest(url, form, successCallback, param, failureCallback, autoRetry));
	}

	private IEnumerator POSTRequest(string url, byte[] form, WebRequestCallback successCallback, object param, WebRequestCallback failureCallback, bool autoRetry)
	{
		if(--ErrorInRequests == 0)
			url = "Simulated Error";
		
		UnityWebRequest request = null;
		int retryCount = 0;
		while(true)
		{
			request = new UnityWebRequest(url, "POST");
			request.uploadHandler = new UploadHandlerRaw(form)
			{
				contentType = "application/x-www-form-urlencoded",
			};
			request.downloadHandler = new DownloadHandlerBuffer();
			if( ! string.IsNullOrEmpty(AuthorizationValue))
			{
				request.SetRequestHeader(AuthorizationHeader, AuthorizationValue);
			}
			yield return request.Send();
			TotalBytesSent += request.uploadedBytes;

			float retryDelay = IsRetryRequired(request, autoRetry, ref retryCount);
			if(retryDelay > 0f)
			{
				yield return new WaitForSeconds(retryDelay);
				continue;
			}
			break;
		}
		RequestCompleted(request, successCallback, param, failureCallback);
	}

	private void RequestCompleted(UnityWebRequest www, WebRequestCallback successCallback, object param, WebRequestCallback failureCallback)
	{
		JSONObject jsonObj;
		// Success means no error string and a status outside 400–599. For example, 200 takes the
		// success path, and 404 or any transport error takes the failure path.
		if((www.responseCode < 400 || www.responseCode >= 600) && (www.error == null || www.error.Length == 0))
		{
			TotalBytesReceived += www.downloadedBytes;

			// A body starting with '{' is checked for an "error" key, but only when it is at most
			// 200 characters long. Longer JSON, texture downloads and empty bodies go straight to
			// success.
			if(!(www.downloadHandler is DownloadHandlerTexture) && www.downloadedBytes > 0 && www.downloadHandler.text[0] == '{')
			{
				jsonObj = www.downloadHandler.text.Length <= 200 ? new JSONObject(www.downloadHandler.text, 0) : null;
				if(jsonObj != null && jsonObj["error"] != null)
				{
					// A JSON error goes to the caller's failure callback if given, otherwise to
					// JSONErrorCallback. If neither is set, nothing is called.
					if(failureCallback != null)
					{
						failureCallback(www, param);
					}
					else if(JSONErrorCallback != null)
					{
						Debug.LogError(www.downloadHandler.text);
						JSONErrorCallback(www.url, jsonObj);
					}
				}
				else if(successCallback != null)
				{
					successCallback(www, param);
				}
			}
			else if(successCallback != null)
			{
				successCallback(www, param);
			}
		}
		else
		{
			// UnhandledFailureCallback runs only when the caller gave no failure callback, so
			// exactly one of the two receives a failed request.
			if(failureCallback == null && UnhandledFailureCallback != null)
			{
				UnhandledFailureCallback(www, param);
			}

			if(failureCallback != null)
			{
				failureCallback(www, param);
			}
		}
	}

	public static void ReportAsHumanReadable(UnityWebRequest www, DialogDisplayStyles style)
	{
		string title;
		string message = GetHumanError(www, out title);
		ManualSingleton<DismissableDialog>.Instance.Show(title, message, style);
	}

	public static void ReportAsHumanReadable(UnityWebRequest www, Action<string, string> reportWithThis)
	{
		if(reportWithThis != null)
		{
			string title;
			string message = GetHumanError(www, out title);
			reportWithThis(title, message);
		}
	}

	/// <summary>
	/// With no internet connection, the generic title and a no-internet message are returned.
	/// Otherwise a non-empty error string becomes the title and the body decides the message. A
	/// zero-byte body gives a fixed message.
	/// </summary>
	public static string GetHumanError(UnityWebRequest www, out string title)
	{
		title = Language.Get("TITLE_ERROR");
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return Language.Get("ERROR_NO_INTERNET");
		}
		if(www.error != null && www.error.Length > 0)
		{
			title = www.error;
		}
		if(www.downloadedBytes > 0)
		{
			if(www.downloadHandler.text[0] == '{' || www.downloadHandler.text[0] == '[')
			{
				// For short JSON with an "error" key, quotes are trimmed from the values. If
				// "message" is present, error becomes the title and message the text, and a
				// timestamp is appended when present. JSON without "error" is returned raw.
				var jsonObj = www.downloadHandler.text.Length <= 200 ? new JSONObject(www.downloadHandler.text, -2) : null;
				if(jsonObj != null && jsonObj["error"] != null)
				{
					var message = jsonObj["error"].ToString().Trim(new char[]{'"'});
					if(jsonObj["message"] != null)
					{
						title = message;
						message = jsonObj["message"].ToString().Trim(new char[]{'"'});
					}
					message = ParseForTitle(message);
					if(jsonObj["timestamp"] != null)
					{
						message = message + "\n" + Language.Get("ERROR_TIMESTAMP") + ": " + jsonObj["timestamp"];
					}
					return message;
				}
				return www.downloadHandler.text;
			}
			return ParseForTitle(www.downloadHandler.text);
		}
		return Language.Get("ERROR_ZERO_BYTES");
	}

	public static string ParseForTitle(string html)
	{
		// Lazily matches the first title element, case-insensitive and across line breaks.
		// "<html><title>Bad Gateway</title>" gives "Bad Gateway", and text with no title is
		// returned unchanged.
		var titleMatch = System.Text.RegularExpressions.Regex.Match(html, @"<title[^>]*>([\S\s]*?)<\/title>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		if(titleMatch.Success)
		{
			return titleMatch.Groups[1].Value;
		}
		else
		{
			return html;
		}
	}

	/// <summary>
	/// State of one early-sent GET. Loading moves to Available on completion and to Unused after a
	/// scene load, or Loading moves to Claimed and its watcher delivers the result.
	/// </summary>
	private class PredictedWebRequest
	{
		public States State;
		public string URL;
		public object Param;
		public UnityWebRequest UnityWebRequest;
		public WebRequestCallback SuccessCallback;
		public WebRequestCallback FailureCallback;
		public AsyncOperation AsyncOperation;

		public PredictedWebRequest(string url, object param)
		{
			URL = url;
			Param = param;
			Resend();
		}

		public void Resend()
		{
			State = States.Loading;
			if(UnityWebRequest != null)
				UnityWebRequest.Dispose();
			UnityWebRequest = UnityEngine.Networking.UnityWebRequest.Get(URL);
			// The header value is read when the request is sent, so a later SetAuthorization does
			// not change a prediction already in flight.
			UnityWebRequest.SetRequestHeader(AuthorizationHeader, AutoSingleton<WebRequestHandler>.Instance.AuthorizationValue);
			AsyncOperation = UnityWebRequest.Send();
		}

		public void Claim(WebRequestCallback successCallback, WebRequestCallback failureCallback)
		{
			SuccessCallback = successCallback;
			FailureCallback = failureCallback;
			State = States.Claimed;
		}

		public bool IsAvailable()
		{
			// True once the current web request has finished, letting a new watcher skip waiting.
			return UnityWebRequest != null && UnityWebRequest.isDone;
		}

		public enum States
		{
			Loading,
			Claimed,
			Available,
			Unused,
		}
	}
}
