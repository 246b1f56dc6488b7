/*
 * Each tab is a filter button whose selection is governed by a PSBTabGroup in its parents and
 * shown through a SelectableStyler. When selected, AppendFilter writes the tab's Criteria as
 * numbered criteriaN, fieldN and valueN query parameters into a shared StringBuilder, and a shared
 * counter numbers each group. Prefix entries take a suffix from matching Postfix entries on other
 * tabs, and List entries merge matching values from other selected tabs. The processed flag stops
 * one entry from being written twice across tabs.
 */
using privivan.gameLobbyLib;
using System;
using System.Text;
using UnityEngine;


public class PSBTab : MonoBehaviour
{
    public bool selected;
    private PSBTabGroup group;

    private SelectableStyler styler;
    private SelectableStyleProvider styleProvider;

    public PSBTab disabledBy;

    public enum CompareValueSplits
    {
        Prefix, Full, List, Postfix
    }

    [Serializable]
    public class Criteria
    {
        public PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field;
        public PlayerSearch.SEARCH_CRITERIA criteria = PlayerSearch.SEARCH_CRITERIA.EQUAL;
        public string compareValue;
        [HideInInspector]
        public bool processed;
        public CompareValueSplits valueSplit = CompareValueSplits.Full;

        /// <summary>
        /// Writes one numbered group and advances index. Example: index 0, EQUAL, field AGE, value
        /// 30 and no postfix give "&amp;criteria0=EQUAL&amp;field0=AGE&amp;value0=30" and leave
        /// index at 1. A postfix is joined directly onto the criteria name.
        /// </summary>
        public void DoAppend(StringBuilder sb, ref int index, string postfix = "")
        {
            string curIndex = index.ToString();
            sb.Append("&criteria");
            sb.Append(curIndex);
            sb.Append("=");
            sb.Append(criteria);
            if (postfix.Length > 0)
            {
                sb.Append(postfix);
            }
            sb.Append("&field");
            sb.Append(curIndex);
            sb.Append("=");
            sb.Append(field);
            sb.Append("&value");
            sb.Append(curIndex);
            sb.Append("=");
            sb.Append(compareValue);
            processed = true;
            index++;
        }
    }
    public Criteria[] criterias;

    /// <summary>
    /// The setter restyles only when the value actually changes.
    /// </summary>
    public bool Selected
    {
        get
        {
            return this.selected;
        }
        set
        {
            if (this.selected != value)
            {
                this.selected = value;
                UpdateStyle();
            }
        }
    }

    // Use this for initialization
    public void Start()
    {
        // OnSelect and UpdateStyle use these lookups, so they depend on Start having run first.
        this.group = GetComponentInParent<PSBTabGroup>();
        this.styler = GetComponent<SelectableStyler>();
        this.styleProvider = GetComponentInParent<SelectableStyleProvider>();
        UpdateStyle();
    }

    public void OnSelect()
    {
        this.group.Toggle(this);
    }

    public void UpdateStyle()
    {
        this.styler.Toggle(this.styleProvider, this.selected);
    }

    public void AppendFilter(PSBTab[] allTabs, StringBuilder sb, ref int index)
    {
        if (!selected)
        {
            return;
        }
        // Entries already marked processed are skipped, such as List values merged in by another
        // tab's call.
        foreach (Criteria c in criterias)
        {
            if (c.processed)
            {
                continue;
            }
            switch (c.valueSplit)
            {
                case CompareValueSplits.Prefix:
                    {
                        // A Prefix entry is written once for each Postfix entry on another tab
                        // with the same field and criteria, each time under a new index. The other
                        // tab's selection is not checked. With no match, nothing is written and
                        // the entry stays unprocessed.
                        foreach (PSBTab tab in allTabs)
                        {
                            if (tab == this)
                            {
                                continue;
                            }
                            foreach (Criteria c2 in tab.criterias)
                            {
                                if (c2.valueSplit == CompareValueSplits.Postfix && c2.field == c.field && c2.criteria == c.criteria)
                                {
                                    c.DoAppend(sb, ref index, c2.compareValue);
                                }
                            }
                        }
                    }
                    break;
                case CompareValueSplits.Full:
                    c.DoAppend(sb, ref index);

                    break;
                case CompareValueSplits.List:
                    // The first List entry reached becomes the parameter. Equal List entries on
                    // other selected tabs add their values after commas and are marked processed.
                    // Example: A here and B on another selected tab give "&value0=A,B".
                    c.DoAppend(sb, ref index);
                    foreach (PSBTab tab in allTabs)
                    {
                        if (tab == this)
                        {
                            continue;
                        }
                        if (!tab.Selected)
                        {
                            continue;
                        }
                        foreach (Criteria c2 in tab.criterias)
                        {
                            if (c2.valueSplit == CompareValueSplits.List && c2.field == c.field && c2.criteria == c.criteria && !c2.processed)
                            {
                                sb.Append(",");
                                sb.Append(c2.compareValue);
                                c2.processed = true;
                            }
                        }
                    }
                    break;
                // Postfix entries are never written on their own; they only supply suffixes to
                // Prefix entries.
                case CompareValueSplits.Postfix:
                default:
                    break;
            }
        }
    }
}
