/*
 * Base for text cells that show a field of the selected player. While enabled it listens for
 * selection changes and refreshes only when a player is selected and has the base or user record
 * the subclass requires; by default only the base record is required. Subclasses supply GetText,
 * and Refresh writes it to UIText, doing nothing when that field is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SelectedPlayerTextCell : MonoBehaviour
{
	public abstract string GetText();
    public UIText UIText;
#pragma warning disable 0649
	[SerializeField] private Text Text;
#pragma warning restore 0649

	protected virtual bool RequireBasePlayer => true;
	protected virtual bool RequireUserPlayer => false;

	public virtual void Refresh()
	{
        if (UIText != null)
        {
            UIText.text = GetText();
        }
	}

	protected virtual void OnEnable()
	{
		ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += RefreshCheck;
		RefreshCheck();
	}

	protected virtual void OnDisable()
	{
		if (ManualSingleton<SelectedGlobals>.Exists)
			ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected -= RefreshCheck;
	}

	private void RefreshCheck()
	{
		if (ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer == null)
			return;
		if (RequireBasePlayer && !ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayerAvailable)
			return;
		if (RequireUserPlayer && !ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayerAvailable)
			return;

		Refresh();
	}
}
