/*
 * Animates one reward row. Show fills in the name, icon and sign, then CompleteAnimation runs a
 * scale-in and a count-up side by side. Once both have cleared their coroutine fields, it starts a
 * scale-out to half size. The Coroutine that Show returns ends when the scale-out starts, so a
 * caller yielding on it waits only for the scale-in and the count-up. CountUp runs the count-up
 * alone, and the total rows use it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using privivan.MatchSupport;

public class PostMatchRewardRow : MonoBehaviour
{
    public UIText UINameText;
    [SerializeField]
    private Text NameText;

    public UIText UIPrefixText;
    [SerializeField]
    private Text PrefixText;

    public UIText UIValueText;
    [SerializeField]
    private Text ValueText;

    public Image IconImage;

    /// <summary>
    /// Count speed before the two-second cap in CountUpAnimation is applied.
    /// </summary>
    private const float RewardPerSecond = 1000;
    private const float InScalePerSecond = 3;
    private const float OutScalePerSecond = 1;

    private Coroutine ScaleInCoroutine;
    private Coroutine CountUpCoroutine;
    private Coroutine ScaleOutCoroutine;

    public Coroutine Show (string name, int rewardAmount, Sprite icon)
    {
        UINameText.text = name;
        IconImage.sprite = icon;

        Color color = rewardAmount >= 0 ? SelectedGlobals.Positive : SelectedGlobals.Negative;
        UIPrefixText.color = color;
        UIValueText.color = color;

        UIPrefixText.text = rewardAmount >= 0 ? "+" : "-";

        return StartCoroutine(CompleteAnimation(0, rewardAmount));
    }

    public Coroutine CountUp (int fromAmount, int toAmount)
    {
        return StartCoroutine(CountUpAnimation(fromAmount, toAmount));
    }

    private IEnumerator CompleteAnimation (int fromAmount, int toAmount)
    {
        ScaleInCoroutine = StartCoroutine(ScaleInAnimation());
        CountUpCoroutine = StartCoroutine(CountUpAnimation(fromAmount, toAmount));

        // Each child coroutine sets its own field to null as its last step, so polling both fields
        // each frame detects when both have ended.
        while (ScaleInCoroutine != null || CountUpCoroutine != null)
        {
            yield return new WaitForEndOfFrame();
        }
        // Start the ScaleOut animation after the rest have finished
        ScaleOutCoroutine = StartCoroutine(ScaleOutAnimation());
    }

    private IEnumerator ScaleInAnimation ()
    {
        float scale = 0;

        while (scale < 1)
        {
            // At 3 per second, scale goes from 0 to 1 in about a third of a second, and the clamp
            // keeps the last frame from overshooting 1.
            scale += Time.deltaTime * InScalePerSecond;
            if (scale > 1) { scale = 1; }
            transform.localScale = new Vector3(scale, scale, scale);
            yield return new WaitForEndOfFrame();
        }

        ScaleInCoroutine = null;
    }

    private IEnumerator CountUpAnimation (int fromAmount, int toAmount)
    {
        float fDisplayTotal = fromAmount;
        float iDisplayTotal = fromAmount;

        float rewardPerSecond = RewardPerSecond;
        float delta = Mathf.Abs(toAmount - fromAmount);
        float duration = delta / rewardPerSecond;

        // Caps the count at two seconds. A delta of 5000 would take 5 s at 1000 per second, so the
        // rate becomes 5000 / 2 = 2500 per second. A delta of 1000 keeps 1000 per second and takes
        // 1 s.
        float max = 2;
        if (duration > max)
        {
            rewardPerSecond = delta / max;
        }

        // When toAmount is not above fromAmount the body never runs, so the value text keeps
        // whatever it held.
        while (iDisplayTotal < toAmount)
        {
            yield return new WaitForEndOfFrame();

            fDisplayTotal += Time.deltaTime * rewardPerSecond;
            if (fDisplayTotal > toAmount) { fDisplayTotal = toAmount; }

            // The float keeps the fractional progress from each frame while the shown value is
            // floored, so 1.7 shows as 1 until it passes 2.
            iDisplayTotal = Mathf.FloorToInt(fDisplayTotal);

            Color color = iDisplayTotal >= 0 ? SelectedGlobals.Positive : SelectedGlobals.Negative;
            UIPrefixText.color = color;
            UIValueText.color = color;
            UIPrefixText.text = iDisplayTotal >= 0 ? "+" : "-";
            UIValueText.text = iDisplayTotal.ToString();
        }

        CountUpCoroutine = null;
    }

    private IEnumerator ScaleOutAnimation ()
    {
        float scale = 1;

        // Shrinks from 1 to 0.5 at one unit per second, which takes about half a second, and is
        // clamped to end exactly at 0.5.
        while (scale > 0.5f)
        {
            scale -= Time.deltaTime * OutScalePerSecond;
            if (scale < 0.5f) { scale = 0.5f; }
            transform.localScale = new Vector3(scale, scale, scale);
            yield return new WaitForEndOfFrame();
        }

        ScaleOutCoroutine = null;
    }
}
