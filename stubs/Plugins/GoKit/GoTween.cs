// Stand-in for GoKit (prime31's tween library): a running tween, moving its target's named
// properties (by reflection) from their values at the start to the end values.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class GoTween
{
    internal readonly object target;
    private readonly float duration;
    private readonly GoEaseType easeType;
    private readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    private float elapsed;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        easeType = config.easeType;
        foreach (GoTweenProperty p in config.properties)
        {
            properties.Add(p.Start(target));
        }
    }

    /// <summary>
    /// Drops the properties that the other tween also moves.
    /// </summary>
    internal void RemoveProperties(GoTween other)
    {
        properties.RemoveAll(p => other.properties.Exists(o => o.name == p.name));
    }

    /// <summary>
    /// Advances the tween; false once it has finished, has nothing to move or its target is destroyed.
    /// </summary>
    internal bool Update(float deltaTime)
    {
        if (properties.Count == 0 || (target is UnityEngine.Object o && o == null))
        {
            return false;
        }
        elapsed += deltaTime;
        float t = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
        float eased = Ease(t);
        foreach (GoTweenProperty p in properties)
        {
            p.Set(target, eased);
        }
        return t < 1f;
    }

    private float Ease(float t)
    {
        switch (easeType)
        {
            case GoEaseType.CubicIn:
                return t * t * t;
            case GoEaseType.BackIn:
                return t * t * (2.70158f * t - 1.70158f);
            case GoEaseType.CircInOut:
                return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1) / 2;
            default:
                return t;
        }
    }
}

internal class GoTweenProperty
{
    internal readonly string name;
    private readonly object endValue;
    private PropertyInfo property;
    private object from, to;

    internal GoTweenProperty(string name, object endValue)
    {
        this.name = name;
        this.endValue = endValue;
    }

    /// <summary>
    /// A copy of this property bound to the target, starting from the target's current value.
    /// </summary>
    internal GoTweenProperty Start(object target)
    {
        GoTweenProperty p = new GoTweenProperty(name, endValue);
        p.property = target.GetType().GetProperty(name);
        p.from = p.property.GetValue(target);
        p.to = p.from is Vector2 && endValue is Vector3 v ? new Vector2(v.x, v.y) : endValue;
        return p;
    }

    internal void Set(object target, float t)
    {
        property.SetValue(target, Mix(from, to, 1 - t, t));
    }

    /// <summary>
    /// a * ka + b * kb, for the value types that tweens move.
    /// </summary>
    private static object Mix(object a, object b, float ka, float kb)
    {
        switch (a)
        {
            case float f:
                return f * ka + (float)b * kb;
            case Vector2 v:
                Vector2 w = (Vector2)b;
                return new Vector2(v.x * ka + w.x * kb, v.y * ka + w.y * kb);
            case Vector3 v:
                Vector3 u = (Vector3)b;
                return new Vector3(v.x * ka + u.x * kb, v.y * ka + u.y * kb, v.z * ka + u.z * kb);
            default:
                Color c = (Color)a, d = (Color)b;
                return new Color(c.r * ka + d.r * kb, c.g * ka + d.g * kb, c.b * ka + d.b * kb, c.a * ka + d.a * kb);
        }
    }
}
