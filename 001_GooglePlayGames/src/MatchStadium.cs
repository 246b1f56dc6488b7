/*
 * Fades the pitch icons and bezier lines as the pitch window grows: both take an alpha of one
 * minus the window's normalized size, recomputed on each size change.
 */
using UnityEngine;

public class MatchStadium : ManualSingleton<MatchStadium>
{
    public SwipeController SwipeController;
    public Renrivan.UIDragWindowSize PitchWindowSize;
    public CanvasGroup PitchIcons;
    public CubicBezierRenderer Bezier;

    private const int TacticsViewPage = 1;
    private bool isAnimationRunning;
    private const float FadeTime = 0.3f;
    private const float InverseTimeTaken = 1.0f / FadeTime;

    private void Start()
    {
        PitchWindowSize.onSizeChanged += OnPitchSizeChanged;
        // Applies the current size once so the alpha is right before any change event arrives.
        OnPitchSizeChanged();
    }

    private void SetBezierAlpha(float value)
    {
        for (int i = 0; i < Bezier.LineRenderers.Count; i++)
        {
            // Keeps each renderer's material colour and replaces only its alpha.
            Material material = Bezier.LineRenderers[i].material;
            Color color = material.color;
            color.a = value;
            material.color = color;
        }
    }

    public void LockFocus()
    {
        PitchWindowSize.AllowInteraction = false;
        PitchWindowSize.Close();
    }

    private void OnPitchSizeChanged()
    {
        // Example: size 0.25 gives alpha 0.75, and size 1 gives alpha 0.
        float alpha = 1.0f-PitchWindowSize.NormalizedSize;

        PitchIcons.alpha = alpha;
        SetBezierAlpha(alpha);
    }
}
