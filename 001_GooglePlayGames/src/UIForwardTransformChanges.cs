/*
 * Raises onTransformChanged from LateUpdate whenever the world position, or the rect's center or
 * size, differs from the values last seen, then stores the new values; it also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class UIForwardTransformChanges : UIBehaviour {
  public System.Action onTransformChanged;

  public RectTransform rectT;
  Vector3 prevPosition;
  Vector2 center;
  Vector2 size;

  protected override void Awake() {
    rectT = transform as RectTransform;
    center = rectT.rect.center;
    size = rectT.rect.size;
  }

  void LateUpdate() {
    Vector3 currentPosition = transform.position;
    if (currentPosition != prevPosition || center != rectT.rect.center || size != rectT.rect.size) {
      prevPosition = currentPosition;
      center = rectT.rect.center;
      size = rectT.rect.size;
      if (onTransformChanged!=null) onTransformChanged();
    }
  }

}
