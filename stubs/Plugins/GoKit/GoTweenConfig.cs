// Stand-in for GoKit (prime31's tween library): the properties and easing of a tween.
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
    internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    internal GoEaseType easeType = GoEaseType.Linear;

    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        return Add(propertyName, endValue);
    }

    public GoTweenConfig colorProp(string propertyName, Color endValue)
    {
        return Add(propertyName, endValue);
    }

    /// <summary>
    /// Turns a Transform to the given local Euler angles.
    /// </summary>
    public GoTweenConfig localRotation(Vector3 endValue)
    {
        return Add("localEulerAngles", endValue);
    }

    /// <summary>
    /// Moves a RectTransform's anchoredPosition.
    /// </summary>
    public GoTweenConfig anchorPosition(Vector3 endValue)
    {
        return Add("anchoredPosition", endValue);
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    private GoTweenConfig Add(string propertyName, object endValue)
    {
        properties.Add(new GoTweenProperty(propertyName, endValue));
        return this;
    }
}
