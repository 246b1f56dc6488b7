/*
 * Applies selection rules to all PSBTab children, inactive ones included: whether a selected tab
 * may be switched off, and whether selecting one clears the rest.
 */
using UnityEngine;

public class PSBTabGroup : MonoBehaviour
{
    public bool allowAllDeselected;
    public bool onlyAllowOneSelected = true;

    PSBTab[] tabs;

    void Awake()
    {
        tabs = GetComponentsInChildren<PSBTab>(true);
    }

    /// <summary>
    /// allowAllDeselected takes priority. Otherwise, with onlyAllowOneSelected a selected tab can
    /// never be switched off by clicking it. In the remaining case it can be switched off only
    /// while some other tab is still selected.
    /// </summary>
    public bool CanDeselect(PSBTab psbTab)
    {
        if (allowAllDeselected)
        {
            return true;
        }
        else if (onlyAllowOneSelected)
        {
            return false;
        }
        else
        {
            // Check others
            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i] != psbTab && tabs[i].Selected)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void Toggle(PSBTab tab)
    {
        if (tab.Selected)
        {
            if (!CanDeselect(tab))
            {
                // Can't toggle
                return;
            }
        }
        tab.Selected = !tab.Selected;
        // This runs after the flip, so selecting tab B in a one-only group leaves B as the only
        // selected tab.
        if (onlyAllowOneSelected)
        {
            // Deselect all but the current one
            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i] != tab)
                {
                    tabs[i].Selected = false;
                }
            }
        }
    }
}
