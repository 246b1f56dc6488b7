using UnityEngine;

namespace Renrivan
{
	/// <summary>
	/// One page slot of UIPages; subclasses fill it for the page it is set up with.
	/// </summary>
	public class UIPage : MonoBehaviour
	{
		/// <summary>
		/// Shows the slot; UIPages hides the slots of pages that do not exist.
		/// </summary>
		public virtual void SetupPage(UIPages.SetupPage setup)
		{
			if (!gameObject.activeSelf)
				gameObject.SetActive(true);
		}
	}
}
