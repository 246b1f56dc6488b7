/*
 * An invisible screen region that sends its action type to the match server while it is touched.
 * It flashes in the opponent team's color when the opponent sends interest of the same type. The
 * flash is a coroutine kept in crossFade, so a new ping stops the one in progress before starting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using privivan.gameLobbyLib;

public class MatchPointOfInterest : MonoBehaviour
{
    public BattleSyncNotice.VIEWABLE_ACTION Type;
    private Color normalColor;
    private RectTransform rect;
    private Coroutine crossFade;

    private void Start()
    {
        rect = GetComponent<RectTransform>();
        Graphic graphic = GetComponent<Graphic>();
        // The region starts fully transparent and becomes visible only during a ping fade.
        graphic.color = new Color(0, 0, 0, 0);

        if (ManualSingleton<MatchServerConnection>.Instance != null)
        {
            ManualSingleton<MatchServerConnection>.Instance.OnOpponentInterest += OnOpponentInterest;
        }
    }

    private void OnDestroy()
    {
        if (ManualSingleton<MatchServerConnection>.Instance != null)
        {
            ManualSingleton<MatchServerConnection>.Instance.OnOpponentInterest -= OnOpponentInterest;
        }
    }

    private void Update()
    {
        // While this shared flag is set, touches are not tested at all.
        if (MatchPointOfInterestHide.ignoreHits)
        {
            return;
        }

        // Every touch point is tested every frame, so a touch held inside the rect sends interest
        // on each frame it stays there.
        foreach (Touch touch in Input.touches)
        {
            TryHit(touch.position);
        }
    }

    private void TryHit(Vector2 position)
    {
        Canvas canvas = transform.GetRootCanvas();
        if (canvas == null)
        {
            return;
        }
        // For a screen-space overlay canvas, worldCamera is null, which the rectangle test treats
        // as plain screen space.
        Camera camera = canvas.worldCamera;

        if (RectTransformUtility.RectangleContainsScreenPoint(rect, position, camera))
        {
            Hit();
        }
    }

    private void Hit()
    {
        if (ManualSingleton<MatchServerConnection>.Instance != null)
        {
            ManualSingleton<MatchServerConnection>.Instance.SendInterest(Type);
        }
    }

    private void OnOpponentInterest(BattleSyncNotice.VIEWABLE_ACTION type)
    {
        if (type != Type)
        {
            return;
        }
        PingColor(ManualSingleton<RemoteTeamLoader>.Instance.Team.GetPrimaryColor());
    }

    private void PingColor(Color color)
    {
        if (crossFade != null)
        {
            StopCoroutine(crossFade);
        }

        // Coroutines cannot start on an inactive object, so pings that arrive while the region is
        // hidden are dropped.
        if(gameObject.activeInHierarchy)
            crossFade = StartCoroutine(PingColor(color, new Color(color.r, color.g, color.b, 0), 0.5f));
    }

    /// <summary>
    /// Shows the color at full strength for one second, then fades to transparent. The time value
    /// is inverted into a rate, so 0.5 seconds becomes 2 per second and the fade takes about half a
    /// second.
    /// </summary>
    private IEnumerator PingColor(Color from, Color to, float time)
    {
        Graphic graphic = GetComponent<Graphic>();
        graphic.color = from;

        yield return new WaitForSeconds(1f);

        time = 1.0f / time;
        float crossFadeT = 0;
        while (crossFadeT < 1.0f)
        {
            graphic.color = Color.Lerp(from, to, crossFadeT);
            crossFadeT += Time.deltaTime * time;
            yield return new WaitForEndOfFrame();
        }

        graphic.color = to;

        crossFade = null;
    }
}
