/*
 * Drives two linked page scrollers over the news articles, plus pips for the current article. The
 * display scroller keeps counting past the end, while the selection scroller wraps within 0 to
 * numPages-1. Update keeps the display in step with the selection. When no pointer or touch is
 * over this rect, Update advances both scrollers every CycleTime seconds. Setup reruns on each
 * news update to resize both scrollers and the pips.
 */
using Renrivan;
using UnityEngine;

public class PagesNewsArticle : MonoBehaviour
{
		public UIPages DisplayScrollPages;
		public UIPages SelectionScrollPages;
		public Pips Pips;

		RectTransform rectTransform;

		float LastCycleTime;

		void Awake ()
		{
				rectTransform = GetComponent<RectTransform> ();

				Init (DisplayScrollPages);
				Init (SelectionScrollPages);
		}

		void Init (UIPages pages)
		{
				RectTransform rt = pages.GetComponent<RectTransform> ();
				pages.userData = this;
				// Each page sits one rect width to the right of the one before.
				pages.autopopulateDelta = new Vector3 (rt.rect.width, 0, 0);
		}

		void Start ()
		{
				ManualSingleton<NewsService>.Instance.OnUpdated += Setup;
				if (ManualSingleton<NewsService>.Instance.NewsArticlesAvailable)
						Setup ();
		}

		void Setup ()
		{
				DisplayScrollPages.numPages = ManualSingleton<NewsService>.Instance.NewsArticles.Count;
				DisplayScrollPages.ResetPages ();
				DisplayScrollPages.ResendOnSetUpPage ();
				DisplayScrollPages.SetScrollPos (DisplayScrollPages.curPage);

				SelectionScrollPages.numPages = ManualSingleton<NewsService>.Instance.NewsArticles.Count;
				SelectionScrollPages.ResetPages ();
				SelectionScrollPages.ResendOnSetUpPage ();
				SelectionScrollPages.SetScrollPos (SelectionScrollPages.curPage);
				Pips.Count = ManualSingleton<NewsService>.Instance.NewsArticles.Count;
				Pips.RequestRebuild ();
				LastCycleTime = Time.timeSinceLevelLoad;
		}

		void Update ()
		{
				if (!ManualSingleton<NewsService>.Instance.NewsArticlesAvailable)
						return;

				// Reduces the display page to an article index, e.g. curPage 7 with 5 pages gives
				// 2.
				float step = Mathf.Repeat (DisplayScrollPages.curPage, DisplayScrollPages.numPages);

				if (!SelectionScrollPages.UserDragging && !SelectionScrollPages.Easing && !DisplayScrollPages.Easing && Mathf.Abs (step - SelectionScrollPages.curPage) > 0.0001f) {
						// Keeps the display's lap and moves it to the selection: curPage 7 (step
						// 2) with selection 4 scrolls to 5 + 4 = 9.
						float dPage = Mathf.Round (DisplayScrollPages.curPage - step);
						DisplayScrollPages.ScrollTo (dPage + SelectionScrollPages.curPage);
						LastCycleTime = Time.timeSinceLevelLoad;
				}


				Pips.SelectedIndex = Mathf.RoundToInt (step);
				Pips.RefreshSprites ();
				// Auto cycling pauses while the mouse or a touch is over the widget.
				if (RectTransformUtility.RectangleContainsScreenPoint (rectTransform, Input.mousePosition))
						return;
				foreach (Touch touch in Input.touches) {
						if (RectTransformUtility.RectangleContainsScreenPoint (rectTransform, touch.position)) {
								return;
						}
				}

				if (Time.timeSinceLevelLoad - LastCycleTime > ManualSingleton<NewsService>.Instance.CycleTime) {
						Next ();
						LastCycleTime = Time.timeSinceLevelLoad;
				}
		}

		bool CanChangePage ()
		{
				return !SelectionScrollPages.UserDragging && !SelectionScrollPages.Easing;
		}

		public void StepTowards (int pageIndex)
		{
				if (pageIndex > SelectionScrollPages.curPage)
						Next ();
				else if (pageIndex < SelectionScrollPages.curPage)
						Previous ();
		}

		public void Next ()
		{
				if (!CanChangePage ())
						return;
				float target = SelectionScrollPages.curPage + 1;
				// The selection wraps, e.g. from page 4 of 5 to 0, while the display moves on to
				// its next page without wrapping.
				if (target >= SelectionScrollPages.numPages)
						target -= SelectionScrollPages.numPages;
				SelectionScrollPages.ScrollTo (target);

				DisplayScrollPages.ScrollTo (DisplayScrollPages.curPage + 1);
		}

		public void Previous ()
		{
				if (!CanChangePage ())
						return;
				float target = SelectionScrollPages.curPage - 1;
				if (target < 0)
						target += SelectionScrollPages.numPages;
				SelectionScrollPages.ScrollTo (target);

				DisplayScrollPages.ScrollTo (DisplayScrollPages.curPage - 1);
		}
}
