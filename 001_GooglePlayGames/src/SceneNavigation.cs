/*
 * Base for per-scene screen controllers. A subclass lists its panels in GetItems and supplies
 * ShowHeader, and this class shows and hides those panels, closes the shared dialogs and keeps a
 * back stack of view actions. Show methods in subclasses push themselves with PushCurrentView, so
 * ShowPreviousView can call the previous one, which then pushes itself again.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SceneNavigation : ManualSingleton<SceneNavigation>
{
	public abstract IEnumerable<Component> GetItems();
	protected abstract void ShowHeader();

	public void Show(Component item)
	{
		// Unassigned fields come through GetItems as null and are skipped here; Hide does the
		// same.
		if (item == null)
		{
			return;
		}

		// A panel with an InOutAnimationController animates in through it; a panel without one is
		// only activated.
		InOutAnimationController inOutAnimationController = item.GetComponent<InOutAnimationController>();

		if (inOutAnimationController == null)
		{
			item.gameObject.SetActive(true);
		}
		else
		{
			inOutAnimationController.Show();
		}
	}

	public void HideAll()
	{
		foreach (Component item in GetItems())
		{
			Hide(item);
		}

		HideDialogs();
	}

	public void HideDialogs()
	{
		foreach (IDialog dialog in GetDialogs())
		{
			if (dialog != null)
				dialog.Hide(false);
		}
	}

	public void Hide(Component item)
	{
		if (item == null)
		{
			return;
		}

		InOutAnimationController inOutAnimationController = item.GetComponent<InOutAnimationController>();

		if (inOutAnimationController == null)
		{
			item.gameObject.SetActive(false);
		}
		else
		{
			inOutAnimationController.Hide();
		}
	}

	public IEnumerable<IDialog> GetDialogs()
	{
		yield return ManualSingleton<SelectedPlayerDialog>.Instance;
		yield return ManualSingleton<SelectedTeamDialog>.Instance;
		yield return ManualSingleton<SelectedUserDialog>.Instance;
		yield return ManualSingleton<ChallengeRequestDialog>.Instance;
		yield return ManualSingleton<DismissableDialog>.Instance;
		yield return ManualSingleton<ShopDialog>.Instance;
		yield return ManualSingleton<QuestionDialog>.Instance;
		yield return ManualSingleton<SplashStageInfoDialog>.Instance;
		yield return ManualSingleton<UpgradePlayerDialog>.Instance;
		yield return ManualSingleton<PrizePackResultDialog>.Instance;
		yield return ManualSingleton<PrizePackDialog>.Instance;
	}

	Stack<System.Action> showBackStack = new Stack<System.Action>();

	public void ClearBackQueue()
	{
		showBackStack.Clear();
	}

	public void PushCurrentView(System.Action view)
	{
		// Consecutive duplicates are not pushed, so calling the same view twice in a row leaves
		// one entry.
		if (showBackStack.Count > 0 && view == showBackStack.Peek())
		{
			return;
		}

		showBackStack.Push(view);
	}

	public void ShowPreviousView()
	{
		System.Action popped = null;
		if (showBackStack.Count > 0)
		{
			popped = showBackStack.Pop();
		}

		// Example: with A, B, C on the stack and C on top, C is popped, then B is popped and
		// invoked, and B's own Show method pushes it back. Nulls and further copies of the popped
		// view are discarded first. If nothing is left, the popped view is pushed back so the
		// current screen stays recorded and nothing is shown.
		while (showBackStack.Count > 0 && ((showBackStack.Peek() == null) || showBackStack.Peek() == popped))
		{
			//Clean the stack if there are duplicate null values in a row
			showBackStack.Pop();
		}
		
		if (showBackStack.Count > 0)
		{
			showBackStack.Pop()();
		}
		else 
		{
			if (popped != null)
			{
				PushCurrentView(popped);
			}
		}
	}

	public virtual void Back()
	{
		ShowPreviousView();
	}

	public void ShowDialog<T>(System.Action view)
where T : Dialog<T>
	{
		PushCurrentView(view);
		HideAll();
	}

	public void ShowDialogWithHeader<T>(System.Action view)
		where T : Dialog<T>
	{
		PushCurrentView(view);
		HideAll();
		ShowHeader();

		// Lobby and post-match scenes get back and home buttons; every other scene gets a back
		// button only.
		if (this is LobbyNavigation || this is PostMatchNavigation)
		{
			ManualSingleton<NavigationMenuBar>.Instance.ShowBackAndHome();
		}
		else
		{
			ManualSingleton<NavigationMenuBar>.Instance.ShowBack();
		}
	}
}
