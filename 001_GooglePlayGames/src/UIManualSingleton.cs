using UnityEngine;

/// <summary>
/// A specialized manual singleton for UI objects.  In order to function correctly, the inheriting
/// class must add the windows rebuild methods that are required of all manual singletons.
/// </summary>
public abstract class UIManualSingleton<T> : ManualSingleton<T> where T : UIManualSingleton<T>
{
    /// <summary>
    /// Set by any number of requests in a frame and cleared after one rebuild, so several requests
    /// in a frame cost a single Rebuild.
    /// </summary>
    private bool rebuildRequired;

    /// <summary>
    /// Rebuilds the UI as needed.  This function is called on LateUpdate so that it plays well
    /// with the event system.
    /// </summary>
    protected abstract void Rebuild();

    /// <summary>
    /// Marks the UI as dirty and needing to be rebuilt.  This should always be called instead of
    /// calling rebuild directly so that the event system can play well and so that we are not
    /// rebuiling the UI every frame but rather only when needed.
    /// </summary>
    public void RequestRebuild()
    {
        RequestRebuild(null);
    }

    /// <summary>
    /// The context argument is never read; every overload only sets the dirty flag.
    /// </summary>
    public void RequestRebuild(GameObject context)
    {
        rebuildRequired = true;
    }

    /// <summary>
    /// Checks the result of a previous request to rebuild to see if it is complete.  If so,
    /// then it calls rebuild.
    /// </summary>
    protected virtual void LateUpdate()
    {
        // Rebuild UI
        if (rebuildRequired) {
            Rebuild();
            // Cleared after Rebuild returns, so a request made from inside Rebuild is dropped
            // rather than causing another rebuild next frame.
            rebuildRequired = false;
        }
    }
}
