/*
 * Shows one ball-position marker. SetAction loads the event's attempted-action sprite from the
 * Actions folder into ActionImage asynchronously.
 */
using UnityEngine;
using privivan.MatchSupport;
using UnityEngine.UI;

public class MatchBallPosition : MonoBehaviour
{
	public Image ActionImage;

	public void SetAction(ActionEvent actionEvent)
	{
		float displayTime = 0.0f;

		foreach (CommentaryText commentaryText in actionEvent.commentaryText)
		{
			displayTime += commentaryText.displayTime;
		}

		AsyncSpriteLoader.Load("Actions/" + actionEvent.attemptedAction, ActionImage);
	}
}
