/*
 * Shows the headline article from NewsService. It fills the texts at start if articles are already
 * available and again on each update, and unsubscribes on destroy only when the service still
 * exists.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using UnityEngine.UI;

public class HeadlineNews : MonoBehaviour {

	public UIText UIHeadlineText;
	public UIText UIContentText;

	void Start () 
	{
		ManualSingleton<NewsService>.Instance.OnUpdated += OnNewsServiceUpdated;

		if ( ManualSingleton<NewsService>.Instance.NewsArticlesAvailable )
			OnNewsServiceUpdated();
	}

	void OnNewsServiceUpdated()
	{
		NewsArticlesResponse.NewsArticle latestArticle = ManualSingleton<NewsService>.Instance.GetHeadlineArticle();

		UIHeadlineText.text = latestArticle.heading; 
		UIContentText.text = latestArticle.content; 
	}

	void OnDestroy()
	{
		if (ManualSingleton<NewsService>.Exists)
			ManualSingleton<NewsService>.Instance.OnUpdated -= OnNewsServiceUpdated;
	}

}
