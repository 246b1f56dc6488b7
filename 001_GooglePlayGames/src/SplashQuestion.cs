/*
 * Shows one multiple-choice question for an editor stage and keeps its answer toggles in step with
 * the question's swipe pager. Ask detaches from the previous question, picks an answer layout,
 * fills texts and icons, restores a saved answer and subscribes OnScrolled. RemoveOnScrolled also
 * runs on disable, so no subscription outlives this component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SplashQuestion : MonoBehaviour {

	[Serializable]
	public class AnswerCollection
	{
		public GameObject[] visibility;
		public SplashQuestionButton[] answers;
	}

	public UIText question;
	public AnswerCollection[] ansCollections;
	public GameObject nextButton;

	SplashSummaryQuestion currentQn;
	AnswerCollection aCollection;

	public void SelectAnswer(int answer)
	{
		// -1 marks an unanswered question, so SelectNext runs only for the first answer; changing
		// an answer stays on this stage.
		int prevAnswer = currentQn.CurAnswer;
		currentQn.CurAnswer = answer;
		if (prevAnswer == -1)
		{
			ManualSingleton<TeamDetailsEditor>.Instance.SelectNext();
		}
	}
	
	public void Ask(TeamDetailsEditor.Stages stage)
	{
		RemoveOnScrolled ();

		currentQn = SplashSummary.Get (stage) as SplashSummaryQuestion;
		question.text = Language.Get (currentQn.question);
		
		SplashAnswer[] answers = currentQn.Options;
		aCollection = null;
		// Collections are checked in order and the first with enough buttons wins: 3 options
		// against collections of 2, 4 and 6 buttons selects the 4-button one, and only its
		// visibility objects stay active.
		for (int collIter = 0; collIter < ansCollections.Length; ++collIter)
		{
			if (aCollection == null && ansCollections[collIter].answers.Length >= answers.Length)
			{
				aCollection = ansCollections[collIter];
			}
			foreach (GameObject go in ansCollections[collIter].visibility)
			{
				go.SetActive (aCollection == ansCollections[collIter]);
			}
		}

		aCollection.answers [0].Toggle.group.SetAllTogglesOff ();

		for (int ansIter = 0; ansIter < aCollection.answers.Length; ++ansIter)
		{
			var toggle = aCollection.answers [ansIter].Toggle;
			toggle.gameObject.SetActive (ansIter < answers.Length);
			
			var ansObj = aCollection.answers[ansIter];

			if (ansObj.ImageParent)
			{
				// Destroy takes effect only at frame end, so each child is detached first;
				// otherwise childCount never drops and the loop never ends.
				while (ansObj.ImageParent.transform.childCount > 0)
				{
					Transform child = ansObj.ImageParent.transform.GetChild (0);
					child.SetParent (null, false);
					Destroy (child.gameObject);
				}
			}

			if (ansIter < answers.Length)
			{
				ansObj.Text.text = answers [ansIter].text.text;
				if (answers [ansIter].icon && ansObj.ImageParent)
				{
					var icon = Instantiate<GameObject> (answers [ansIter].icon);
					icon.transform.SetParent (ansObj.ImageParent.transform, false);
				}
			}
			
			// Restores the saved answer after all toggles were cleared above.
			if (currentQn.CurAnswer == ansIter)
			{
				ansObj.Toggle.isOn = true;
			}
		}
		
		nextButton.SetActive(currentQn.CurAnswer != -1);

		currentQn.GetComponentInChildren<SwipeController> (true).OnPageTargeted += OnScrolled;
	}

	void OnScrolled(int page)
	{
		if (page >= 0 && page < currentQn.Options.Length) {
			aCollection.answers [page].Toggle.isOn = true;
		}
	}

	void RemoveOnScrolled()
	{
		if (currentQn) {
			currentQn.GetComponentInChildren<SwipeController> (true).OnPageTargeted -= OnScrolled;
		}
	}

	void OnDisable()
	{
		RemoveOnScrolled ();
	}
}
