/*
 * Lets the user resize dragRect along one axis (height when vertical, width otherwise) by
 * dragging, then animates it with a UtilsVelocityEase on release or click. Drag events set the
 * size straight from the pointer offset and record each frame's size velocity into a two-sample
 * rolling average. OnEndDrag turns that average into a projected stopping point, optionally snaps
 * to fully open or closed, and hands the target to ScrollTo. Every size change goes through
 * SetSize, which clamps and raises onSizeChanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Renrivan {
  public class UIDragWindowSize : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler {
    public bool ignoreClick = false;
    public bool vertical = true;
    public bool snapOpenOrClosed = true;
    public RectTransform dragRect;
    public float maxOvershoot = 100f;
    public float extraShrink = 1.0f;
    public System.Action onSizeChanged;
    ScrollRect scrollRect;
    Vector2 min;
    Vector2 max;
    RectTransform rectTransform;
    public bool allowInteraction = true;
    public bool AllowInteraction {
      get { return allowInteraction; }
      set {
        // Disabling mid-drag finishes the drag first, so the window settles through the release
        // animation instead of stopping between sizes.
        if (allowInteraction && !value && dragging) {
          OnEndDrag(null);
        }
        allowInteraction = value;
      }
    }

    Vector2 startPosition;
    Vector2 startSize;
    bool dragging = false;

    public float NormalizedSize {
      get {
        int x = vertical ? 1 : 0;
        // Maps the closed size (min minus extraShrink) to 0 and max to 1; e.g. min 0, max 300,
        // extraShrink 1 at size 149.5 gives (149.5+1)/301 = 0.5.
        return (dragRect.sizeDelta[x]-min[x]+extraShrink)/((max[x]-min[x]+extraShrink));
      }
    }

    public float lastDragTime = 0;

    // Can't get dragging when released inside of a scroll view, so we roll our own
    public void OnBeginDrag(PointerEventData eventData) {
      if (!allowInteraction) return;
      dragging = true;
      startPosition = Vector2.zero;
      RectTransformUtility.ScreenPointToLocalPointInRectangle(dragRect, eventData.position, eventData.pressEventCamera, out startPosition);
      ease.enabled = false;
      this.rollingAverage.Start(0);
      velocity = 0;
      startSize = dragRect.sizeDelta;
      lastDragTime = Time.realtimeSinceStartup;
    }

    bool dragUpdatedThisFrame = false;

    public void OnDrag(PointerEventData eventData) {
      if (!allowInteraction) return;
      Vector2 localPosition;
      if (RectTransformUtility.ScreenPointToLocalPointInRectangle(dragRect, eventData.position, eventData.pressEventCamera, out localPosition)) {
        Vector2 distance = startPosition-localPosition;
        int x = vertical ? 1 : 0;
        float distanceX = distance[x];
        float newSize = startSize[x]+distanceX;
        float lastSize = dragRect.sizeDelta[x];

        SetSize(newSize);


        // Uses the size actually applied after clamping, so pushing past a limit records zero
        // velocity.
        velocity = (dragRect.sizeDelta[x]-lastSize)/Time.deltaTime;
        rollingAverage.Add(velocity);
        lastDragTime = Time.realtimeSinceStartup;

        dragUpdatedThisFrame = true;
      }
    }

    public void LateUpdate() {
      // Frames with no drag event push a zero, so holding the pointer still before release pulls
      // the average toward zero.
      if (!dragUpdatedThisFrame) {
        velocity = 0;
        rollingAverage.Add(velocity);
      }
      dragUpdatedThisFrame = false;
    }


    float Limit(float size) {
      int x = vertical ? 1 : 0;
      // The lower limit sits extraShrink below min, which is the same closed size that Close and
      // the snap logic target.
      if (size < min[x]-extraShrink) size = min[x]-extraShrink;
      if (size > max[x]) size = max[x];
      return size;
    }

    public void ScrollTo(float pos) {
      int x = vertical ? 1 : 0;
      float v = dragRect.sizeDelta[x];
      if (pos == v) return;
      ease.accelerate = dampening;
      // Stopping time and distance at constant deceleration: with velocity 400 and dampening 50,
      // time is 8 and distance 1600.
      float time = Mathf.Abs(ease.velocity.x/dampening);
      float accelerationDistance = time*ease.velocity.x/2.0f;
      float totalPosition = v + accelerationDistance;
      float overshoot = accelerationDistance;
      if (totalPosition < min[x]-maxOvershoot-extraShrink) {
        overshoot = min[x]-maxOvershoot-v-extraShrink;
      } else if (totalPosition > max[x]+maxOvershoot) {
        overshoot = max[x]+maxOvershoot-v;
      }
      // If the coast would pass a bound by more than maxOvershoot, deceleration is raised so it
      // stops exactly there; e.g. velocity 400 limited to 100 gives time 0.5 and acceleration 800.
      if (overshoot != accelerationDistance) {
        time = overshoot*2.0f/ease.velocity.x;
        ease.accelerate = Mathf.Abs(ease.velocity.x/time);
      } else {
        ease.accelerate = dampening;
      }
      ease.enabled = true;
      // The size travels in the x component of the ease vectors, and SetEaseDelegate reads it back
      // from there.
      ease.current = new Vector2(v, 0);
      ease.Begin(new Vector2(pos, 0), ease.velocity);
    }

    public void Open() {
      ScrollTo(max[vertical?1:0]);
    }

    public void Close() {
      ScrollTo(min[vertical?1:0]-extraShrink);
    }

    public void OnPointerClick (PointerEventData eventData) {
      if (ignoreClick) return;
      if (!allowInteraction) return;
      int x = vertical ? 1 : 0;
      if (snapOpenOrClosed) {
        // The threshold is halfway between closed (min minus extraShrink) and max, so a click
        // opens a mostly closed window and closes a mostly open one.
        if(dragRect.sizeDelta[x] < ((min[x]+max[x]-extraShrink)*0.5f)) {
          Open();
        } else {
          Close();
        }
      }
    }

    public void OnEndDrag(PointerEventData eventData) {
      dragging = false;
      int x = vertical ? 1 : 0;
      float v = dragRect.sizeDelta[x];
      float averageVelocity = rollingAverage.Average;
      float time = Mathf.Abs(averageVelocity/Dampening);
      float overshoot = time*averageVelocity/2.0f; 
      float newSize = Limit(v + overshoot);

      if (snapOpenOrClosed) {
        // A flick faster than 100 units per second picks the direction whatever the position;
        // slower releases snap by where the projected stop lands.
        if (averageVelocity > 100) {
          newSize = max[x];
        } else if (averageVelocity < -100) {
          newSize = min[x]-extraShrink;
        } else if(newSize < ((max[x]+min[x]-extraShrink)*0.5f)) {
          newSize = min[x]-extraShrink;
        } else {
          newSize = max[x];
        }
      } 
      ease.velocity = new Vector2(averageVelocity, 0);
      ScrollTo(newSize);

    }

    UtilsRollingAverage.RAFloat rollingAverage = new UtilsRollingAverage.RAFloat(2, 0);

    [SerializeField]
    float dampening = 50;

    public float Dampening {
      get { return dampening; }
      set {
        dampening = value;
        if (ease) ease.accelerate = dampening;
      }
    }

    UtilsVelocityEase ease;

    float velocity;
    public void OnValidate() {
      if (ease != null && !ease.enabled && ease.accelerate != dampening) {
        ease.accelerate = dampening;
      }
    }
    void Start () {
      scrollRect = dragRect.GetComponentInChildren<ScrollRect>();
      // The size at Start is taken as fully open; min is the sizeDelta at which the rect's extent
      // becomes zero, e.g. height 300 with no anchor span gives min 0.
      max = dragRect.sizeDelta;
      min = max-dragRect.rect.size;
      ease = gameObject.GetComponent<UtilsVelocityEase>();
      if (!ease) {
        ease = gameObject.AddComponent<UtilsVelocityEase>();
        ease.maxSpeed = 20000;
        ease.accelerate = dampening;
      }
      ease.enabled = false;
      ease.userObject = this;
      ease.setValueDelegate = SetEaseDelegate;
      ease.mode = UtilsVelocityEase.Modes.Custom;
      if (onSizeChanged != null) onSizeChanged();
    }

    void SetEaseDelegate(Vector2 pos, object obj) {
      SetSize(pos.x);
    }

    void SetSize(float size) {
      int x = vertical ? 1 : 0;
      var size2 = dragRect.sizeDelta;
      size2[x] = Limit(size);
      dragRect.sizeDelta = size2;
      if (onSizeChanged != null) onSizeChanged();
    }
  }
}
