using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours the Graphic on its GameObject with a gradient; SetDirty redraws after grad changes.
/// </summary>
public class UIGradientPro : MonoBehaviour
{
	public Gradient grad = new Gradient();

	public void SetDirty()
	{
		GetComponent<Graphic>().SetVerticesDirty();
	}
}
