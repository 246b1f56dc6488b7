/*
 * Scrolls news headlines across its rect as a ticker of pooled items. It stays disabled until the
 * news service has articles. Each service update adds the next article at the right edge. Update
 * moves every item by Velocity per second and discards an item once its right edge has passed the
 * left edge. A new headline is added once the last item leaves at least Spacing of room.
 */
using privivan.gameLobbyLib;
using UnityEngine;


public class NewsTicker : PooledList<NewsTickerItem>
{
		public NewsTickerItem NewsTickerItemPrefab;
		public float Velocity;
		public float Spacing = 15f;

		RectTransform thisRect;
		NewsTickerItem endItem;
		float halfWidth;
		int lastArticleID = -1;

		protected override NewsTickerItem GetPrefab ()
		{
				return NewsTickerItemPrefab;
		}

		void Start ()
		{
				thisRect = GetComponent<RectTransform> ();
				halfWidth = thisRect.rect.width * 0.5f;

				enabled = false;

				ManualSingleton<NewsService>.Instance.OnUpdated += OnNewsServiceUpdated;
				if (ManualSingleton<NewsService>.Instance.NewsArticlesAvailable)
						OnNewsServiceUpdated ();
		}

		void OnNewsServiceUpdated ()
		{
				enabled = true;
				AddNew ();
		}

		void Update ()
		{
				if (endItem == null)
						return;

				float delta = Time.deltaTime * Velocity;

				NewsTickerItem itemToDestroy = null;

				foreach (NewsTickerItem item in GetUsedObjects()) {

						Vector3 position = item.transform.localPosition;
						position.x += delta;

						RectTransform rectTransform = item.GetComponent<RectTransform> ();
						Vector2 offsetMax = rectTransform.offsetMax;
						// At most one item is discarded per frame, and an item already past the
						// left edge is no longer moved.
						if (offsetMax.x < -halfWidth)
								itemToDestroy = item;
						else
								item.transform.localPosition = position;
				}

				if (itemToDestroy != null)
						Discard (itemToDestroy);

				RectTransform thisRectTransform = endItem.GetComponent<RectTransform> ();
				if (thisRectTransform.offsetMax.x + Spacing < halfWidth)
						AddNew ();
		}

		void AddNew ()
		{
				NewsArticlesResponse.NewsArticle article = ManualSingleton<NewsService>.Instance.GetNextTickerArticle (lastArticleID);
				lastArticleID = article.articleID;
				NewsTickerItem item = NextPooledItem ();
				item.Set (article);


				RectTransform rectTransform = item.GetComponent<RectTransform> ();

				Vector3 position = item.transform.localPosition;
				// Puts the item's left edge at the ticker's right edge: with width 200 and pivot
				// 0.5, it sits 100 to the right of halfWidth.
				position.x = halfWidth + item.GetWidth () * rectTransform.pivot.x;

				item.transform.localPosition = position;
				endItem = item;
		}

		protected override void Rebuild ()
		{

		}
}
