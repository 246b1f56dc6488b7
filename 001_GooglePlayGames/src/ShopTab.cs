/*
 * Styles one shop tab as selected while ShopDialog's current area equals the tab's own area, and
 * updates on every onAreaChange.
 */
using UnityEngine;

public class ShopTab : MonoBehaviour {
    public ShopDialog.Areas area;
    public SelectableStyleProvider styleProvider;

    SelectableStyler styler;

	// Use this for initialization
	void Start () {
        styler = GetComponent<SelectableStyler>();
        ManualSingleton<ShopDialog>.Instance.onAreaChange += AreaChange;
        // This call runs once at start, so the tab shows the right state before any area change
        // happens.
        AreaChange();
	}

    void OnDestroy()
    {
        if (ManualSingleton<ShopDialog>.Exists)
            ManualSingleton<ShopDialog>.Instance.onAreaChange -= AreaChange;
    }

    void AreaChange()
    {
        bool isCurrent = ManualSingleton<ShopDialog>.Instance.CurrentArea == area;
        styler.Toggle(styleProvider, isCurrent);
    }
}
