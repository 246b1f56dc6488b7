/*
 * Holds one value that some loader fills in, and runs callbacks when it arrives. LoadOnce starts
 * at most one load until Update or Updated clears Loading. Callbacks added with AsapOnce run once
 * on the next update, or at once if Item is non-null. Callbacks added with AsapContinuous run on
 * every update.
 */
using System;
using UnityEngine;

public class Buffering<T>
{
    private Action OnUpdatedOnce;
    private Action OnUpdatedContinuous;
    private Coroutine Loading;
    
    public T Item { get; private set; }
    public bool Available
    {
        get
        {
            return Item != null;
        }
    }

    /// <summary>
    /// While a load is pending, the same coroutine is returned; Loading is cleared only in Updated,
    /// so the loader must call Update or Updated before a new load can start.
    /// </summary>
    public Coroutine LoadOnce(LoadingDelegate loadingDelegate)
    {
        if (Loading == null)
        {
            Loading = loadingDelegate();
        }

        return Loading;
    }

    public void Update(T value)
    {
        Item = value;
        Updated();
    }

    public void Updated()
    {
        Loading = null;

        if (OnUpdatedOnce != null)
        {
            OnUpdatedOnce();
            OnUpdatedOnce = null;
        }

        if (OnUpdatedContinuous != null)
        {
            OnUpdatedContinuous();
        }
    }

    public void AsapOnce(Action action)
    {
        if (Available)
        {
            action();
        }
        else
        {
            OnUpdatedOnce += action;
        }
    }

    public void AsapContinuous(Action action)
    {
        // The callback is registered before it runs, so it also fires on every later update.
        OnUpdatedContinuous += action;

        if (Available)
        {
            action();
        }
    }

    public void ClearEvents()
    {
        OnUpdatedOnce = null;
        OnUpdatedContinuous = null;
    }

    public delegate Coroutine LoadingDelegate();
}
