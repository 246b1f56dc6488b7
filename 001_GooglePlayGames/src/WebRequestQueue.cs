/*
 * Sends web requests one at a time through WebRequestHandler, holding later ones in a FIFO queue
 * until the one in flight finishes. Request objects come from a pool, are filled by Enqueue, and
 * go back to the pool once their callback has run. On success the next queued request starts
 * before the caller's callback runs. On failure the same request is retried until the retry cap is
 * reached; then the error is logged, the queue moves on and the failure callback runs. Only the
 * request in flight uses the shared retry counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WebRequestQueue
{
    /// <summary>
    /// Pooled carrier for one queued call; Dispose clears every field, so a reused instance starts
    /// out empty.
    /// </summary>
    public class Request
    {
        public string URL;
        public byte[] Form;
        public WebRequestHandler.WebRequestCallback SuccessCallback;
        public object Param;
        public WebRequestHandler.WebRequestCallback FailureCallback;

        /// <summary>
        /// Leaves Form untouched; because pooled instances have Form cleared, a request from this
        /// overload goes out through the non-POST path.
        /// </summary>
        public void Init(string url, WebRequestHandler.WebRequestCallback successCallback = null, object param = null, WebRequestHandler.WebRequestCallback failureCallback = null)
        {
            URL = url;
            SuccessCallback = successCallback;
            Param = param;
            FailureCallback = failureCallback;
        }

        public void Init(string url, byte[] form, WebRequestHandler.WebRequestCallback successCallback = null, object param = null, WebRequestHandler.WebRequestCallback failureCallback = null)
        {
            URL = url;
            Form = form;
            SuccessCallback = successCallback;
            Param = param;
            FailureCallback = failureCallback;
        }

        public void Dispose()
        {
            URL = string.Empty;
            Form = null;
            Param = null;
            SuccessCallback = null;
            FailureCallback = null;
        }
    }

    /// <summary>
    /// A request gets one first attempt plus up to five retries: failures with retries at 0 through
    /// 4 retry, and a failure at 5 gives up, so there are six attempts in all.
    /// </summary>
    private const int maxRetries = 5;
    private Queue<Request> requestQueue = new Queue<Request>();
    private SimplePool<Request> requestPool = new SimplePool<Request>();
    private Coroutine activeRequestCoroutine = null;
    private int retries = 0;

    public bool IsIdle { get { return activeRequestCoroutine == null; } }

    public WebRequestQueue()
    {
    }

    public void Enqueue(string url, WebRequestHandler.WebRequestCallback successCallback = null, object param = null, WebRequestHandler.WebRequestCallback failureCallback = null)
    {
        // The pool grows by one only when it is empty, so its size tracks the most requests held
        // at once.
        if (requestPool.IsEmpty())
        {
            requestPool.Add(new Request());
        }
        Request request = requestPool.Pop();
        request.Init(url, successCallback, param, failureCallback);

        // With nothing in flight the request starts at once and never enters the queue.
        if (activeRequestCoroutine == null)
        {
            activeRequestCoroutine = Begin(request);
        }
        else
        {
            requestQueue.Enqueue(request);
        }
    }

    public void Enqueue(string url, byte[] form, WebRequestHandler.WebRequestCallback successCallback = null, object param = null, WebRequestHandler.WebRequestCallback failureCallback = null)
    {
        if (requestPool.IsEmpty())
        {
            requestPool.Add(new Request());
        }
        Request request = requestPool.Pop();
        request.Init(url, form, successCallback, param, failureCallback);

        if (activeRequestCoroutine == null)
        {
            activeRequestCoroutine = Begin(request);
        }
        else
        {
            requestQueue.Enqueue(request);
        }
    }

    private Coroutine Begin(Request request, bool retry = false)
    {
        // A retry adds to the count for the same request; a fresh request resets it to 0.
        if (retry)
        {
            retries++;
        }
        else
        {
            retries = 0;
        }

        // A null Form selects BeginRequest, and any body selects BeginPOSTRequest.
        if (request.Form == null)
        {
            return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(request.URL, SuccessWrapper, request, FailureWrapper, true, false);
        }
        else
        {
            return AutoSingleton<WebRequestHandler>.Instance.BeginPOSTRequest(request.URL, request.Form, SuccessWrapper, request, FailureWrapper, false);
        }
    }

    private void SuccessWrapper(UnityWebRequest www, object param)
    {
        Request request = (Request)param;
        // The slot is freed and the next request started before the callback runs, so a callback
        // that enqueues more work lines up behind requests already waiting.
        activeRequestCoroutine = null;
        RequestNext();
        if (request.SuccessCallback != null)
        {
            request.SuccessCallback(www, request.Param);
        }
        // The Request is cleared and pooled only after the callback returns, so the next Enqueue
        // may reuse this instance.
        request.Dispose();
        requestPool.Discard(request);
    }

    private void FailureWrapper(UnityWebRequest www, object param)
    {
        Request request = (Request)param;
        // The retry reuses the same Request and replaces the in-flight coroutine; later queued
        // requests keep waiting.
        if (retries < maxRetries)
        {
            activeRequestCoroutine = Begin(request, true);
        }
        else
        {
            Debug.LogError("Queued request " + www.url + " failed after " + retries + " " + WebRequestHandler.GetErrorText(www), null);
            // The slot is freed so the rest of the queue still goes out.
            activeRequestCoroutine = null;
            RequestNext();
            // The caller's failure callback runs only once all retries are spent, never on a
            // failure that is retried.
            if (request.FailureCallback != null)
            {
                request.FailureCallback(www, request.Param);
            }
            request.Dispose();
            requestPool.Discard(request);
        }
    }

    private void RequestNext()
    {
        // Skips when a request is already in flight or nothing is waiting.
        if (activeRequestCoroutine != null || requestQueue.Count == 0)
        {
            return;
        }
        // The dequeued request starts fresh, with the retry count reset to 0.
        activeRequestCoroutine = Begin(requestQueue.Dequeue());
    }
}
