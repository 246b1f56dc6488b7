/*
 * One clickable ticker headline: Set stores the article and writes its heading to a UIText, or
 * failing that a plain Text, and a click runs the article's redirect.
 */
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

public class NewsTickerItem : MonoBehaviour
{
		public UnityEngine.UI.Button Button;

		NewsArticlesResponse.NewsArticle newsArticle;

		void Start ()
		{
				Button.onClick.AddListener (OnClick);
		}

		void OnClick ()
		{
				newsArticle.ActivateRedirect ();
		}

		public void Set (NewsArticlesResponse.NewsArticle news)
		{
				newsArticle = news;

				UIText ui = GetComponent<UIText> ();
				if (ui != null) {
						ui.text = news.heading;

						TMPro.TextMeshProUGUI tmpText = ui.textRenderer.TextRendererComponent as TMPro.TextMeshProUGUI;
						if (tmpText != null) {
								// Rebuilds the mesh at once so that GetWidth, called right after
								// Set when the ticker places the item, reflects the new heading.
								tmpText.ForceMeshUpdate ();
						}
				} else {
						Text text = GetComponent<Text> ();
						if (text != null)
								text.text = news.heading;
				}
		}

		public float GetWidth ()
		{
				UIText ui = GetComponent<UIText> ();
				if (ui != null)
						return ui.textRenderer.prefferedWidth;
				Text text = GetComponent<Text> ();
				return text.preferredWidth;
		}
}
