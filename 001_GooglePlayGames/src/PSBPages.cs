/*
 * Player search pages whose search URL carries filters from every PSBTab under allTabs; the tabs
 * are found in Start before the base setup runs.
 */
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using Renrivan;

public class PSBPages : PlayerSearchPages
{
    private PSBTab[] tabs;
    public Transform allTabs;
    public Button searchButton;

    protected override void Start()
    {
        tabs = allTabs.GetComponentsInChildren<PSBTab>(true);
        base.Start();
    }

    protected override string GetBasePlayerSearchURL(int pageNumber)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(ServerInfo.GetBasePlayerSearchURL(pageNumber, 20));
        int par = 0;
        // A first pass marks the criteria of a tab whose disabling tab is selected as processed,
        // before any tab appends filters; par is shared by ref across all AppendFilter calls.
        foreach(PSBTab tab in tabs)
        {
            bool disabled = false;
            if (tab.disabledBy != null)
                disabled = tab.disabledBy.Selected;
            foreach(PSBTab.Criteria c in tab.criterias)
                c.processed = disabled;
        }
        foreach(PSBTab tab in tabs)
            tab.AppendFilter(tabs, builder, ref par);

        builder.Append("&orderByAsc1=QUALITY&orderByAsc2=PLAYERVALUE");
        return builder.ToString();
    }
}
