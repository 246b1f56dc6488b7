using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Renrivan
{
	/// <summary>
	/// A paged scroller. Page slots are copies of pages[0], laid out autopopulateDelta apart around
	/// the scroll position curPage (in pages, fractional while moving), and each is set up, through
	/// UIPage.SetupPage, for the page it shows whenever the position changes. With loop set, pages
	/// repeat without end.
	/// </summary>
	public class UIPages : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// What a slot is set up with: page is the page index (wrapped into range when looping),
		/// unLoopedPage the slot's position in pages before wrapping.
		/// </summary>
		public class SetupPage
		{
			public int page;
			public float unLoopedPage;
			public UIPages pages;
		}

		public int numPages;
		public float numPagesVisibleAtOnce = 1;
		public float curPage;
		public int minPage;
		public bool loop;
		public List<UIPage> pages = new List<UIPage>();
		public object userData;
		public Vector3 autopopulateDelta = new Vector3(100, 0, 0);
		/// <summary>
		/// Pages per second approached each second while easing (exponential).
		/// </summary>
		public float easeSpeed = 10;

		public Action<UIPages, float> onSetScrollPos;

		public bool UserDragging { get; private set; }
		public bool Easing { get; private set; }

		bool started;
		float easeTarget;
		Vector3 origin;
		readonly List<int> slotPages = new List<int>();

		void Awake()
		{
			if (pages.Count == 0)
				pages.AddRange(GetComponentsInChildren<UIPage>(true));
			if (pages.Count > 0)
				origin = pages[0].transform.localPosition;
		}

		void Start()
		{
			started = true;
			ResetPages();
			SetScrollPos(curPage, false);
		}

		public bool Started()
		{
			return started;
		}

		/// <summary>
		/// Makes enough slots for the visible pages plus one each side.
		/// </summary>
		public void ResetPages()
		{
			if (pages.Count == 0)
				return;
			int slots = Mathf.CeilToInt(numPagesVisibleAtOnce) + 2;
			while (pages.Count < slots)
			{
				UIPage copy = Instantiate(pages[0], pages[0].transform.parent, false);
				pages.Add(copy);
			}
			slotPages.Clear();
			Layout();
		}

		/// <summary>
		/// Sets the slot showing page again (-1: every slot).
		/// </summary>
		public void ResendOnSetUpPage(int page = -1)
		{
			for (int i = 0; i < pages.Count && i < slotPages.Count; i++)
			{
				if (page < 0 || slotPages[i] == page)
					Setup(i, slotPages[i]);
			}
		}

		/// <summary>
		/// Jumps to page, stopping any easing.
		/// </summary>
		public void SetTo(int page)
		{
			SetScrollPos(page);
		}

		/// <summary>
		/// Eases from the current position to page.
		/// </summary>
		public void ScrollTo(float page)
		{
			easeTarget = page;
			Easing = true;
		}

		public void SetScrollPos(float pos, bool notify = true)
		{
			Easing = false;
			Move(pos, notify);
		}

		void Move(float pos, bool notify)
		{
			curPage = pos;
			if (started)
				Layout();
			if (notify && onSetScrollPos != null)
				onSetScrollPos(this, curPage);
		}

		void Layout()
		{
			int first = Mathf.FloorToInt(curPage) - 1;
			for (int i = 0; i < pages.Count; i++)
			{
				int raw = first + i;
				pages[i].transform.localPosition = origin + autopopulateDelta * (raw - curPage);
				if (slotPages.Count <= i)
					slotPages.Add(raw);
				slotPages[i] = raw;
				Setup(i, raw);
			}
		}

		/// <summary>
		/// Sets a slot up for its page; the slot of a page that does not exist (outside minPage to
		/// numPages - 1, unless looping) is hidden instead.
		/// </summary>
		void Setup(int slot, int raw)
		{
			int page = raw;
			if (loop && numPages > 0)
				page = ((raw % numPages) + numPages) % numPages;
			if (numPages <= 0 || page < minPage || page >= numPages)
			{
				pages[slot].gameObject.SetActive(false);
				return;
			}
			pages[slot].SetupPage(new SetupPage { page = page, unLoopedPage = raw, pages = this });
		}

		void Update()
		{
			if (!Easing || UserDragging)
				return;
			float pos = curPage + (easeTarget - curPage) * Mathf.Min(1, Time.deltaTime * easeSpeed);
			if (Mathf.Abs(easeTarget - pos) < 0.001f)
			{
				pos = easeTarget;
				Easing = false;
			}
			Move(pos, true);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			UserDragging = true;
			Easing = false;
		}

		public void OnDrag(PointerEventData eventData)
		{
			float step = autopopulateDelta.x != 0 ? eventData.delta.x / autopopulateDelta.x : eventData.delta.y / autopopulateDelta.y;
			Move(curPage - step, true);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			UserDragging = false;
			float target = Mathf.Round(curPage);
			if (!loop)
				target = Mathf.Clamp(target, 0, Mathf.Max(0, numPages - 1));
			ScrollTo(target);
		}
	}
}
