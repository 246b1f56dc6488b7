/*
 * A chat bubble for one side that queues emoji messages and shows them one at a time. Each message
 * is shown for three seconds, hidden, and followed by a half-second gap. Sent emojis go to the
 * Local bubble and received ones go to the Remote bubble.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(InOutAnimationController))]
public class MatchPopupChatItem : MatchChatItem
{
    public Team.Types Types = Team.Types.Local;

    private InOutAnimationController animator;
    private Coroutine showCoroutine;
    private Queue<privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT> messageQueue = new Queue<privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT>();


    private void Awake()
    {
        animator = GetComponent<InOutAnimationController>();
        if (ManualSingleton<MatchServerConnection>.Instance != null)
        {
            ManualSingleton<MatchServerConnection>.Instance.OnSentEmoji += OnSentEmoji;
            ManualSingleton<MatchServerConnection>.Instance.OnReceivedEmoji += OnReceivedEmoji;
        }
    }

    private void OnDestroy()
    {
        if (ManualSingleton<MatchServerConnection>.Instance != null)
        {
            ManualSingleton<MatchServerConnection>.Instance.OnSentEmoji -= OnSentEmoji;
            ManualSingleton<MatchServerConnection>.Instance.OnReceivedEmoji -= OnReceivedEmoji;
        }
    }

    private void OnSentEmoji(privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT item)
    {
        // This comparison uses Unity's destroyed-object check, so an event delivered after the
        // component is destroyed does nothing.
        if(this == null)
        {
            return;
        }
        if (Types != Team.Types.Local)
        {
            return;
        }
        Show(item);
    }

    private void OnReceivedEmoji(privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT item)
    {
        if (this == null)
        {
            return;
        }
        if (Types != Team.Types.Remote)
        {
            return;
        }
        Show(item);
    }

    /// <summary>
    /// Only one queue runner exists at a time. A message that arrives while it runs is simply
    /// appended.
    /// </summary>
    private void Show(privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT item)
    {
        messageQueue.Enqueue(item);
        if (showCoroutine == null)
        {
            // The runner is hosted on the application-wide events object, so it does not stop when
            // this object becomes inactive.
            showCoroutine = AutoSingleton<ApplicationEvents>.Instance.StartCoroutine(ShowQueue());
        }
    }

    private IEnumerator ShowQueue()
    {
        while (messageQueue.Count > 0)
        {
            // Peek leaves the message in the queue until its hide finishes, so the loop's count
            // check still includes it.
            privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT item = messageQueue.Peek();
            SetMessage(item);
            
            // The runner can outlive this object, so the animator is tested with Unity's destroyed
            // check before each call.
            if(animator)
                animator.Show();
            
            yield return new WaitForSeconds(3);
            if (animator)
                animator.Hide();

            messageQueue.Dequeue();
            yield return new WaitForSeconds(0.5f);
        }

        // Clearing the handle lets the next Show start a new runner.
        showCoroutine = null;
    }
}
