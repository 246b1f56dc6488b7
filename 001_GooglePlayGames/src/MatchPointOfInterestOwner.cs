/*
 * A marker for one team's side that flashes in that team's primary color on chat and interest
 * events. A Local marker flashes when the local player sends an emoji. A Remote marker flashes
 * when the opponent sends an emoji or interest. Each flash runs as a fade coroutine stored in
 * crossFade, and a new event stops the running fade before starting another.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using privivan.gameLobbyLib;

public class MatchPointOfInterestOwner : MonoBehaviour
{
    public Team.Types TeamType;
    private Color normalColor;
    private RectTransform rect;
    private Coroutine crossFade;

    private void Start()
    {
        rect = GetComponent<RectTransform>();
        Graphic graphic = GetComponent<Graphic>();
        graphic.color = new Color(0, 0, 0, 0);

        if (ManualSingleton<MatchServerConnection>.Instance != null)
        {
            ManualSingleton<MatchServerConnection>.Instance.OnOpponentInterest += OnOpponentInterest;
            ManualSingleton<MatchServerConnection>.Instance.OnReceivedEmoji += OnReceivedEmoji;
            ManualSingleton<MatchServerConnection>.Instance.OnSentEmoji += OnSentEmoji;
        }
    }

    private void OnDestroy()
    {
        if (ManualSingleton<MatchServerConnection>.Instance != null)
        {
            ManualSingleton<MatchServerConnection>.Instance.OnOpponentInterest -= OnOpponentInterest;
            ManualSingleton<MatchServerConnection>.Instance.OnReceivedEmoji -= OnReceivedEmoji;
            ManualSingleton<MatchServerConnection>.Instance.OnSentEmoji -= OnSentEmoji;
        }
    }

    private void OnSentEmoji(BattleSyncNotice.MESSAGE_CHAT chat)
    {
        // Only the local side reacts to the player's own emoji, using the local team's color.
        if (TeamType == Team.Types.Local)
        {
            PingColor(ManualSingleton<LocalTeamLoader>.Instance.Team.GetPrimaryColor());
        }
    }

    private void OnReceivedEmoji(BattleSyncNotice.MESSAGE_CHAT chat)
    {
        if (TeamType == Team.Types.Remote)
        {
            PingColor(ManualSingleton<RemoteTeamLoader>.Instance.Team.GetPrimaryColor());
        }
    }

    private void OnOpponentInterest(BattleSyncNotice.VIEWABLE_ACTION type)
    {
        // The interest type is ignored here, so any opponent interest pings the remote marker.
        if (TeamType == Team.Types.Remote)
        {
            PingColor(ManualSingleton<RemoteTeamLoader>.Instance.Team.GetPrimaryColor());
        }
    }

    private void PingColor(Color color)
    {
        // Stopping the running fade first means rapid events restart the flash at full color
        // instead of stacking fades.
        if (crossFade != null)
        {
            StopCoroutine(crossFade);
        }

        crossFade = StartCoroutine(PingColor(color, new Color(color.r, color.g, color.b, 0), 0.5f));
    }

    private IEnumerator PingColor(Color from, Color to, float time)
    {
        Graphic graphic = GetComponent<Graphic>();
        graphic.color = from;

        yield return new WaitForSeconds(1f);

        // Inverting 0.5 gives a rate of 2 per second. With a frame time of about 0.0167 seconds,
        // the blend factor grows by roughly 0.033 per frame and ends in about 30 frames.
        time = 1.0f / time;
        float crossFadeT = 0;
        while (crossFadeT < 1.0f)
        {
            graphic.color = Color.Lerp(from, to, crossFadeT);
            crossFadeT += Time.deltaTime * time;
            yield return new WaitForEndOfFrame();
        }

        // Sets the exact end color, because the loop exits once the factor passes 1, before any
        // Lerp reaches the target.
        graphic.color = to;

        crossFade = null;
    }
}
