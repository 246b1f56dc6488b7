using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Lets its GameObject be dragged onto an IDropTarget. While dragging it is the event system's
/// selected object, so targets under the pointer name themselves as DropTarget on pointer enter;
/// releasing drops it there.
/// </summary>
public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public static Draggable ActiveDrag;
	/// <summary>
	/// Turns every drag off, e.g. while a screen is being swiped.
	/// </summary>
	public static bool DisableAll;

	public bool Enabled = true;

	public Action OnDragStart;
	public Action OnDragEnd;
	public Action<IDropTarget, IDropTarget> OnDropTargetChange;

	IDropTarget dropTarget;
	Transform startParent;
	Vector3 startPosition;

	public IDropTarget DropTarget
	{
		get { return dropTarget; }
		set
		{
			if (dropTarget == value)
				return;
			IDropTarget was = dropTarget;
			dropTarget = value;
			if (OnDropTargetChange != null)
				OnDropTargetChange(was, value);
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!Enabled || DisableAll || ActiveDrag != null)
			return;
		ActiveDrag = this;
		if (eventData != null)
			eventData.selectedObject = gameObject;
		startParent = transform.parent;
		startPosition = transform.localPosition;
		if (OnDragStart != null)
			OnDragStart();
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (ActiveDrag != this || eventData == null)
			return;
		transform.position += (Vector3)eventData.delta;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (ActiveDrag != this)
			return;
		IDropTarget target = dropTarget;
		EndDrag(eventData);
		if (target != null)
			target.Drop(gameObject);
	}

	/// <summary>
	/// Ends the drag without dropping.
	/// </summary>
	public void CancelDrag()
	{
		if (ActiveDrag == this)
			EndDrag(null);
	}

	void EndDrag(PointerEventData eventData)
	{
		ActiveDrag = null;
		DropTarget = null;
		if (transform.parent == startParent)
			transform.localPosition = startPosition;
		if (eventData != null && eventData.selectedObject == gameObject)
			eventData.selectedObject = null;
		if (OnDragEnd != null)
			OnDragEnd();
	}
}
