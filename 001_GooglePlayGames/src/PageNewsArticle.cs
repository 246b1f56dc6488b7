/*
 * One news article page in a scrolling page set. It shows the headline, the content, a banner
 * chosen by the article's redirection type, and a play button when the article redirects anywhere.
 * A click steps the linked selector toward this article if one is set, and otherwise runs the
 * article's redirect.
 */
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

public class PageNewsArticle : Renrivan.UIPage
{
		public GameObject PlayNow;
		public UIText UIHeadlineText;
		public UIText UIContentText;
		public Image BannerImage;
		public UnityEngine.UI.Button Button;
		public PagesNewsArticle PagesNewsArticle;

		private int pageIndex;
		NewsArticlesResponse.NewsArticle newsArticle;

		void Start ()
		{
				if (Button != null)
						Button.onClick.AddListener (OnClick);
		}

		public override void SetupPage (Renrivan.UIPages.SetupPage setup)
		{
				base.SetupPage (setup);

				if (setup.page < setup.pages.minPage)
						return;

				// Page numbers wrap over the article list, e.g. page 7 with 5 articles shows
				// article 2.
				pageIndex = setup.page % ManualSingleton<NewsService>.Instance.NewsArticles.Count;

				newsArticle = ManualSingleton<NewsService>.Instance.NewsArticles [pageIndex];

				if (UIHeadlineText != null)
						UIHeadlineText.text = newsArticle.heading;

				if (UIContentText != null)
						UIContentText.text = newsArticle.content;

				if (BannerImage != null)
						BannerImage.sprite = GetBannerSprite (newsArticle.redirection);

				if (PlayNow != null)
						PlayNow.SetActive (newsArticle.redirection != NewsArticlesResponse.REDIRECTION_TYPE.NONE);
		}

		Sprite GetBannerSprite (NewsArticlesResponse.REDIRECTION_TYPE redirection)
		{
				// Falls back to the challenge match menu banner when no sprite exists for this
				// redirection.
				Sprite result = ManualSingleton<ResourceSprites>.Instance.GetSprite ("NewsBanners/" + redirection.ToString (), false);
				if (result == null)
						result = ManualSingleton<ResourceSprites>.Instance.GetSprite ("NewsBanners/" + NewsArticlesResponse.REDIRECTION_TYPE.CHALLENGE_MATCH_MENU.ToString (), true);
				return result;

		}

		void OnClick ()
		{
				if (PagesNewsArticle != null) {
						PagesNewsArticle.StepTowards (pageIndex);
						return;
				}
				if (newsArticle == null)
						return;
				newsArticle.ActivateRedirect ();
		}
}
