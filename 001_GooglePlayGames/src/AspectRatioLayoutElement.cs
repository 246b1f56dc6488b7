/*
 * A UI layout element that reports a size derived from its parent's rect. GetScale takes the
 * parent rect minus any LayoutGroup padding and picks a base length according to aspectMode. The
 * size properties then multiply that length by scale, and either multiply or divide it by
 * aspectRatio. Style decides whether the result is reported as the minimum or the preferred size;
 * the other one is reported as zero. Parent, animation and enable-state changes mark the layout
 * for rebuild, so layout groups query these properties again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("Layout/Aspect Ratio Layout Element"), ExecuteInEditMode, RequireComponent(typeof(RectTransform))]
public class AspectRatioLayoutElement : UIBehaviour, ILayoutElement
{
    public enum Styles
    {
        Min,
        Preferred,
    }
    public Styles Style = Styles.Preferred;

    [SerializeField]
    public AspectRatioFitter.AspectMode aspectMode = AspectRatioFitter.AspectMode.FitInParent;
    public float aspectRatio = 1f;

    public float scale = 1f;

    protected AspectRatioLayoutElement()
    {
    }

    /// <summary>
    /// Example: a 400x300 parent with 20 vertical and 10 horizontal padding leaves 280 tall and 390
    /// wide. FitInParent returns 280 and EnvelopeParent returns 390. Other modes, such as None,
    /// return 1. Needs a parent that has a RectTransform.
    /// </summary>
    private float GetScale()
    {
        var rect = transform.parent.GetComponent<RectTransform>().rect;
        var group = transform.parent.GetComponent<LayoutGroup>();

        float height = rect.height;
        float width = rect.width;

        if (group != null)
        {
            height -= group.padding.vertical;
            width -= group.padding.horizontal;
        }

        switch (aspectMode)
        {
            case AspectRatioFitter.AspectMode.FitInParent:
                return height > width ? width : height;
            case AspectRatioFitter.AspectMode.EnvelopeParent:
                return height > width ? height : width;

            case AspectRatioFitter.AspectMode.HeightControlsWidth:
                return height;

            case AspectRatioFitter.AspectMode.WidthControlsHeight:
                return width;
        }

        return 1;
    }


    /// <summary>
    /// Zero flexible size keeps layout groups from stretching this element past its min or
    /// preferred value.
    /// </summary>
    public virtual float flexibleHeight
    {
        get { return 0; }
        set { }
    }

    public virtual float flexibleWidth
    {
        get { return 0; }
        set { }
    }

    /// <summary>
    /// int.MaxValue makes these values take precedence over any other ILayoutElement on the same
    /// object.
    /// </summary>
    public virtual int layoutPriority
    {
        get { return int.MaxValue; }
    }

    public virtual float minHeight
    {
        get 
        {
            switch (Style)
            {
                case Styles.Preferred:
                    return 0;

                case Styles.Min:
                    // With scale 1, a base of 280 and aspectRatio 2, this gives a min height of
                    // 560, while minWidth gives 140.
                    return scale * GetScale() * aspectRatio;

                default:
                    return -1;
            }
        }
    }

    public virtual float minWidth
    {
        get 
        {
            switch (Style)
            {
                case Styles.Preferred:
                    return 0;

                case Styles.Min:
                    return scale * GetScale() / aspectRatio;

                default:
                    return -1;
            }
        }
    }

    public virtual float preferredHeight
    {
        get 
        {
            switch (Style)
            {
                case Styles.Min:
                    return 0;

                case Styles.Preferred:
                    return scale * GetScale() * aspectRatio;

                default:
                    return -1;
            }

        }
    }

    public virtual float preferredWidth
    {
        get 
        {
            switch (Style)
            {
                case Styles.Min:
                    return 0;

                case Styles.Preferred:
                    return scale * GetScale() / aspectRatio;

                default:
                    return -1;
            }
        }
    }

    public virtual void CalculateLayoutInputHorizontal()
    {
    }

    public virtual void CalculateLayoutInputVertical()
    {
    }

    protected override void OnBeforeTransformParentChanged()
    {
        SetDirty();
    }

    protected override void OnDidApplyAnimationProperties()
    {
        SetDirty();
    }

    protected override void OnDisable()
    {
        SetDirty();
        base.OnDisable();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SetDirty();
    }

    protected override void OnTransformParentChanged()
    {
        SetDirty();
    }

    /// <summary>
    /// Does nothing while inactive; otherwise asks the layout system to recompute this
    /// RectTransform's layout.
    /// </summary>
    protected void SetDirty()
    {
        if (!IsActive())
            return;

        UnityEngine.UI.LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
    }
}
