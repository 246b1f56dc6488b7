/*
 * Loads the commentary JSON text asset from Resources asynchronously on Start and publishes it
 * through the static JSON and Loaded properties. Start keeps the running coroutine so that callers
 * can yield on Load() until it finishes. If the asset is missing, an error dialog is shown and
 * Loaded stays false.
 */
using privivan.MatchSupport;
using System.Collections;
using UnityEngine;

public class MatchCommentaryStrings : ManualSingleton<MatchCommentaryStrings>
{
    // Properties
    public static JSONObject JSON { get; private set; }
    public static bool Loaded { get; private set; }

    // Variable
    private Coroutine loading;

    // Methods
    private void Start()
    {
        loading = StartCoroutine(LoadCoroutine());
    }

    private IEnumerator LoadCoroutine()
    {
        if (Loaded)
        {
            loading = null;
            yield break;
        }
        ResourceRequest rr = Resources.LoadAsync<TextAsset>("Commentary/" + ConfigSettings.MatchCommentaryVersion);
        yield return rr;
        TextAsset textAsset = rr.asset as TextAsset;
        if (textAsset == null)
        {
            ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("TITLE_ERROR"), Language.Get("ERROR_NO_COMMENTARY"));
            loading = null;
            yield break;
        }
        JSON = new JSONObject(textAsset.text);
        Loaded = true; // static, remember that all commentary files have loaded
        loading = null;
    }

    /// <summary>
    /// Returns null before Start has run and after loading has finished or failed, so a caller that
    /// yields on it then waits a single frame.
    /// </summary>
    public Coroutine Load()
    {
        return loading;
    }
}
