/*
 * Drives one registration summary on the splash screen. Start registers it in two static tables,
 * by filledStage and by each editor stage in whenSelected, then follows the editor's current stage
 * to colour itself selected and remember the last stage visited. Registration updates swap filled
 * and unfilled foregrounds, and a click returns to the last stage once the team reaches
 * canEnterAfterStage. OnDestroy removes the table entries and event subscriptions.
 */
using System.Collections.Generic;
using Renrivan;
using UnityEngine;
using UnityEngine.UI;

public class SplashSummary : MonoBehaviour
{
	public Graphic background;
	public Graphic foregroundUnfilled;
	public GameObject foregroundFilled;

	public RegistrationStages canEnterAfterStage;
	public RegistrationStages filledStage;

	public SplashSummaryCols summaryCols;

	public TeamDetailsEditor.Stages[] whenSelected;

	// use this to style this to be selected
	public SelectableStyleProvider styleProvider;
	SelectableStyler[] stylers;

	/// <summary>
	/// Static, so entries outlive a scene unless deregistered; registering the same key again
	/// replaces the earlier entry.
	/// </summary>
	protected static Dictionary<RegistrationStages, SplashSummary> allSummaries = new Dictionary<RegistrationStages, SplashSummary>();
	protected static Dictionary<TeamDetailsEditor.Stages, SplashSummary> allSummariesBySTDStage = new Dictionary<TeamDetailsEditor.Stages, SplashSummary>();

	/// <summary>
	/// Starts as whenSelected[0] and follows the editor into any stage this summary covers, so a
	/// click returns to where the player left off.
	/// </summary>
	protected TeamDetailsEditor.Stages lastVisited;
	protected bool registered;

	public static void SelectRegistrationStage(RegistrationStages stage)
	{
		if (allSummaries.ContainsKey(stage))
		{
			SplashSummary splashSummary = allSummaries[stage];
			ManualSingleton<TeamDetailsEditor>.Instance.GoTo(splashSummary.lastVisited);
		}
	}

	public static SplashSummary Get(TeamDetailsEditor.Stages stage)
	{
		SplashSummary result;
		if (allSummariesBySTDStage.TryGetValue(stage, out result))
		{
			return result;
		}
		return null;
	}

	public static SplashSummary Get(RegistrationStages stage)
	{
		SplashSummary result;
		if (allSummaries.TryGetValue(stage, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// The registered flag makes repeat calls no-ops; whenSelected needs at least one entry because
	/// lastVisited reads index 0.
	/// </summary>
	public virtual void EnsureRegistered()
	{
		if (registered)
		{
			return;
		}
		allSummaries[filledStage] = this;
		for (int iter = 0; iter < whenSelected.Length; ++iter)
		{
			var selStage = whenSelected[iter];
			// A duplicate is logged but still taken over, so Get(stage) returns the latest
			// registrant.
			if (allSummariesBySTDStage.ContainsKey(selStage))
			{
				Debug.LogError("Bug - each stage should only be used by one summary " + gameObject.Path() + " " + selStage);
			}
			allSummariesBySTDStage[selStage] = this;
		}
		lastVisited = whenSelected[0];

		registered = true;
	}

	public void EnsureDeRegistered()
	{
		if (registered)
		{
			allSummaries.Remove(filledStage);
			for (int iter = 0; iter < whenSelected.Length; ++iter)
			{
				if (allSummariesBySTDStage.ContainsKey(whenSelected[iter]))
				{
					allSummariesBySTDStage.Remove(whenSelected[iter]);
				}
			}

			registered = false;
		}
	}

	protected virtual void OnDestroy()
	{
		EnsureDeRegistered();

		if (ManualSingleton<LocalTeamLoader>.Exists)
		{
			ManualSingleton<LocalTeamLoader>.Instance.OnRegistrationUpdated -= SetRegistrationStage;
		}

		if (ManualSingleton<SplashRegister>.Exists && ManualSingleton<TeamDetailsEditor>.Instance != null)
		{
			ManualSingleton<TeamDetailsEditor>.Instance.OnStageChanged -= SetStage;
		}
	}

	public virtual void OnClicked()
	{
		// A team whose registration stage equals or passes canEnterAfterStage returns to
		// lastVisited; no team or an earlier stage advances the editor with SelectNext.
		if (ManualSingleton<LocalTeamLoader>.Instance.Team != null && ManualSingleton<LocalTeamLoader>.Instance.Team.GetRegistrationStage() >= canEnterAfterStage)
		{
			ManualSingleton<TeamDetailsEditor>.Instance.GoTo(lastVisited);
		}
		else
		{
			ManualSingleton<TeamDetailsEditor>.Instance.SelectNext();
		}
	}

	protected virtual void Start()
	{
		stylers = GetComponentsInChildren<SelectableStyler>();
		EnsureRegistered();

		// Subscribes, then calls once so initial colours match the current stage before any change
		// event.
		ManualSingleton<TeamDetailsEditor>.Instance.OnStageChanged += SetStage;
		SetStage();

		
		ManualSingleton<LocalTeamLoader>.Instance.OnRegistrationUpdated += SetRegistrationStage;
		SetRegistrationStage();
	}

	void SetStage()
	{
		TeamDetailsEditor.Stages registrationStage = ManualSingleton<TeamDetailsEditor>.Instance.CurrentStage;
		bool selected = false;
		// A match marks this summary selected and records lastVisited; otherwise lastVisited keeps
		// its previous value.
		for (int iter = 0; iter < whenSelected.Length; ++iter)
		{
			if (whenSelected[iter] == registrationStage)
			{
				lastVisited = registrationStage;
				selected = true;
				break;
			}
		}

		if (background)
		{
			background.color = selected ? summaryCols.selectedBGCol : summaryCols.unselectedBGCol;
		}
		if (foregroundUnfilled)
		{
			foregroundUnfilled.color = selected ? summaryCols.selectedFGCol : summaryCols.unselectedFGCol;
		}

		if (styleProvider && stylers != null)
		{
			// Only stylers found in Start are toggled; children added later are not.
			for (int iter = 0; iter < stylers.Length; ++iter)
			{
				stylers[iter].Toggle(styleProvider, selected);
			}
		}
	}

	/// <summary>
	/// Virtual so subclasses can redefine filled; the base needs a loaded team whose registration
	/// stage has reached filledStage.
	/// </summary>
	protected virtual bool Filled()
	{
		if (ManualSingleton<LocalTeamLoader>.Instance.Team == null || ManualSingleton<LocalTeamLoader>.Instance.Team.GetRegistrationStage() < filledStage)
		{
			return false;
		}
		return true;
	}

	protected void SetRegistrationStage()
	{
		bool filled = Filled();
		if (foregroundFilled)
		{
			foregroundFilled.SetActive(filled);
		}
		if (foregroundUnfilled)
		{
			foregroundUnfilled.gameObject.SetActive(!filled);
		}
	}
}
