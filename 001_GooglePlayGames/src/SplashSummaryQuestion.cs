using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Summary entry for one question step; every registered question is kept in AllQuestions until
/// destroyed, and a value of -1 for curAnswer means unanswered.
/// </summary>
public class SplashSummaryQuestion : SplashSummary
{
	#region Delegates
	// event + delegate - allows an object to notify that is has changed, or could have changed
	public static Action OnChange = null;
	#endregion


	// the question text
	public string question;

	// the transform that has all the answers attached to it
	public Transform list = null;


	// answers attached to this question only
	SplashAnswer[] options = null;
	// the answer as a index
	int curAnswer = -1;


	// called whenever the player nominates an answer
	public int CurAnswer 
	{
		get
		{
			return curAnswer;
		}
		set
		{
			// see what the status of this question was before
			bool beforeFilled = Filled();

			// save the new answer
			curAnswer = value;

			// update registration stage
			SetRegistrationStage();


			// only move to a valid answer
			if(value >= 0)
			{
				// sometimes the swipe system can do something liek target the page already so dont force move the page
				SwipeController swipe = GetComponentInChildren<SwipeController>();

				// A first answer always snaps into focus; later ones refocus only when the swipe
				// is not already heading to that page, so a swipe in progress is not yanked back.
				if(!beforeFilled || swipe.TargetPage != value)
				{
					// make the options snap into focus
					swipe.FocusOn(value, true);
				}
			}

			// notify that the answers have potentially changed
			if(OnChange != null)
				OnChange();
		}
	}

	// the current option as a splash answer
	public SplashAnswer CurrentOption
	{
		get
		{
			// Only valid once an answer is picked and options is loaded; with curAnswer at -1 this
			// indexes out of range.
			return options[CurAnswer];
		}
	}

	// list of all the options
	public SplashAnswer[] Options
	{
		get
		{
			// look the the options if we havent already
			if(options == null)
			{
				// Passing true includes inactive answers, so every option keeps its index whether
				// it is shown or not.
				options = list.GetComponentsInChildren<SplashAnswer>(true);
			}

			// give the options to the people
			return options;
		}
	}

	#region implemented abstract members of SplashSummary

	// all quesitions maintained by this class
	public static List<SplashSummaryQuestion> AllQuestions = new List<SplashSummaryQuestion>();

	public override void OnClicked ()
	{
		// we have already confirmed this stage is filled if the team is in draft
		if(TeamDetailsEditor.GetStageIndex(ManualSingleton<TeamDetailsEditor>.Instance.CurrentStage) >= TeamDetailsEditor.GetStageIndex(TeamDetailsEditor.Stages.Draft))
			return;

		// see if the last stage was filled
		SplashSummaryQuestion lastStage = SplashSummary.Get((TeamDetailsEditor.Stages)whenSelected[0] - 1) as SplashSummaryQuestion;

		// only go directly to the last visited if we can
		if(lastStage != null && lastStage.curAnswer != -1)
		{
			// Relies on the base class keeping whenSelected and lastVisited; jumping ahead is
			// allowed only when the question one stage earlier has an answer.
			ManualSingleton<TeamDetailsEditor>.Instance.GoTo(lastVisited);
		}
		else
		{
			// default to the default behaviour
			base.OnClicked();
		}
	}

	#endregion

	#region implemented members of SplashSummary

	protected override bool Filled ()
	{
		return curAnswer != -1;
	}

	#endregion


	/// <summary>
	/// Adds a copy of all the cards assigned to the curAnswer to the given list
	/// this has no effect if there is no curAnswer set
	/// </summary>
	public void AddCardsTo(List<SplashDraftAnswer.Card> cards)
	{
		// see if we have an answer
		if(curAnswer != -1)
		{
			// see if the cur option has the extra option cards enabled on it
			SplashDraftAnswer option = options[CurAnswer].GetComponent<SplashDraftAnswer>();

			// only options with draft cards add anything
			if(option != null)
			{
				// Reads the options field directly, so Options must already have been read once or
				// this throws on null.
				option.AddCardsTo(cards);
			}
		}
	}

	// make sure this question is always in the list
	public override void EnsureRegistered ()
	{
		// this is a pre-cursor to the base function failing if we are already registered - cause theres nothing to do in that condition
		if(registered)
			return;

		// call the base function to do all the pre-requisites
		base.EnsureRegistered();

		// add the question to the static list
		AllQuestions.Add(this);
	}

	// called when this component is destroyed
	protected override void OnDestroy ()
	{
		// call the base to give up any focus calls
		base.OnDestroy();

		// remove the question from the list
		AllQuestions.Remove(this);
	}

	// called when this object is enabled
	void OnEnable()
	{
		GetComponentInChildren<SwipeController>(true).OnPageTargeted += OnScrolled;
	}

	// called when this object is disabled
	void OnDisable()
	{
		GetComponentInChildren<SwipeController>(true).OnPageTargeted -= OnScrolled;
	}

	// called whenever the swipe system scrolls
	void OnScrolled(int v)
	{
		// Out-of-range pages are ignored, which keeps curAnswer a valid index; options must be
		// loaded before the first scroll.
		if(v >= 0 && v < options.Length)
		{
			// update the answer
			CurAnswer = v;
		}
	}
}
