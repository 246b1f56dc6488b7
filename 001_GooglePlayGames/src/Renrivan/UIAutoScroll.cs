using System;
using UnityEngine;
using UnityEngine.UI;

namespace Renrivan
{
	/// <summary>
	/// An edge zone of a scroll view: while a drag is held over it, the view scrolls toward that
	/// edge and the callback given to BeginDrag is told.
	/// </summary>
	public class UIAutoScroll : MonoBehaviour
	{
		public ScrollRect scrollRect;
		/// <summary>
		/// Normalized scroll per second; positive scrolls up.
		/// </summary>
		public float speed = 1f;

		Action onAutoScrolled;

		public void BeginDrag(Action onAutoScrolled)
		{
			this.onAutoScrolled = onAutoScrolled;
		}

		void Update()
		{
			if (Draggable.ActiveDrag == null || scrollRect == null)
				return;
			if (!RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.mousePosition))
				return;
			scrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollRect.verticalNormalizedPosition + speed * Time.deltaTime);
			if (onAutoScrolled != null)
				onAutoScrolled();
		}
	}
}
