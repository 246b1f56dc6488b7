/*
 * Base for windows that hide their listed panels directly and remember one show action, which
 * ShowCurrent replays when set.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class WindowNavigation : MonoBehaviour
{
	public abstract IEnumerable<RectTransform> GetItems();

	public void HideAllItems()
	{
		foreach (RectTransform item in GetItems())
		{
			item.gameObject.SetActive(false);
		}
	}

	private System.Action currentView;

	public void SetCurrentView(System.Action showAction)
	{
		this.currentView = showAction;
	}

	public void ShowCurrent()
	{
		if (currentView != null)
		{
			currentView();
		}
	}
}
