/*
 * Drag events add up the horizontal pointer movement, and when a drag ends, a total of at least 50
 * units moves TargetPage by one through FocusOn. FocusOn clamps the page and reports it to
 * OnPageTargeted. Update then eases the content each frame until the targeted child sits at its
 * origin.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Swipes between the children of its content, one page each; a swipe targets the next or
/// previous page, and the content eases there.
/// </summary>
public class SwipeController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public RectTransform content;
	public bool allowDrag = true;

	public Action<int> OnPageTargeted;

	public int TargetPage { get; private set; }

	float dragDistance;

	RectTransform Content
	{
		get { return content != null ? content : (RectTransform)transform; }
	}

	int PageCount
	{
		get { return Content.childCount; }
	}

	public void FocusOn(int page, bool instant = false)
	{
		// With no children, Max keeps the upper bound at 0, so TargetPage becomes 0; with 3 pages,
		// asking for page 5 gives 2.
		TargetPage = Mathf.Clamp(page, 0, Mathf.Max(0, PageCount - 1));
		if (instant && PageCount > 0)
			Content.localPosition = TargetPosition();
		if (OnPageTargeted != null)
			OnPageTargeted(TargetPage);
	}

	Vector3 TargetPosition()
	{
		Vector3 position = Content.localPosition;
		// A child at local x 800 puts the content at x -800, bringing that child to the origin.
		position.x = -Content.GetChild(TargetPage).localPosition.x;
		return position;
	}

	void Update()
	{
		// TargetPage can exceed the count when children are removed after focusing, and GetChild
		// would then throw.
		if (PageCount == 0 || TargetPage >= PageCount)
			return;
		// At 60 fps the factor is about 0.17 of the remaining distance per frame; frames longer
		// than 0.1 s snap straight there.
		Content.localPosition = Vector3.Lerp(Content.localPosition, TargetPosition(), Mathf.Min(1, Time.deltaTime * 10));
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		dragDistance = 0;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (allowDrag)
			dragDistance += eventData.delta.x;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!allowDrag || Mathf.Abs(dragDistance) < 50)
			return;
		// A leftward drag (negative) goes to the next page, and FocusOn's clamp holds the first
		// and last pages.
		FocusOn(TargetPage + (dragDistance < 0 ? 1 : -1));
	}
}
