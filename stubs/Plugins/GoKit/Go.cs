// Stand-in for GoKit (prime31's tween library): Go.to starts a tween that a hidden "GoKit"
// GameObject advances each Update over the engine's (virtual) Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType
{
    Linear,
    CubicIn,
    CircInOut,
    BackIn
}

public enum GoDuplicatePropertyRuleType
{
    ForbidDuplicateProperties,
    ReplacePropertyWithAnyEquivelant
}

public class Go : MonoBehaviour
{
    /// <summary>
    /// What happens when a new tween names a property that a running tween of the same target
    /// moves: Forbid leaves it to the running tween, Replace takes it from the running tween.
    /// </summary>
    public static GoDuplicatePropertyRuleType duplicatePropertyRule = GoDuplicatePropertyRuleType.ForbidDuplicateProperties;

    private static Go instance;
    private static readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        GoTween tween = new GoTween(target, duration, config);
        foreach (GoTween running in tweens)
        {
            if (running.target == target)
            {
                if (duplicatePropertyRule == GoDuplicatePropertyRuleType.ForbidDuplicateProperties)
                {
                    tween.RemoveProperties(running);
                }
                else
                {
                    running.RemoveProperties(tween);
                }
            }
        }
        tweens.Add(tween);
        if (instance == null)
        {
            GameObject go = new GameObject("GoKit");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<Go>();
        }
        return tween;
    }

    private void Update()
    {
        foreach (GoTween tween in tweens.ToArray())
        {
            if (!tween.Update(Time.deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            tweens.Clear();
        }
    }
}
