/*
 * Base for panels that edit one search field. Each panel exposes two criteria/value pairs that
 * GetFilter packs into a filter, and the most recently enabled panel is published through the
 * static Selected.
 */
using privivan.gameLobbyLib;
using UnityEngine;

public abstract class PlayerSearchCriteria : MonoBehaviour
{
    public static PlayerSearchCriteria Selected
    {
        get;
        private set;
    }

    void OnEnable()
    {
        Selected = this;
    }

    public abstract PlayerSearch.SEARCH_CRITERIA Criteria0
    {
        get;
        set;
    }
    public abstract string Value0
    {
        get;
        set;
    }
    public abstract PlayerSearch.SEARCH_CRITERIA Criteria1
    {
        get;
        set;
    }
    public abstract string Value1
    {
        get;
        set;
    }

    public abstract void ShowAs(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field);
    

    public PlayerSearchManager.Filter GetFilter(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        return new PlayerSearchManager.Filter(field, Criteria0, Value0, Criteria1, Value1);
    }

    /// <summary>
    /// Subclasses whose value setters ignore writes keep their current value here.
    /// </summary>
    public void Clear()
    {
        Value0 = string.Empty;
        Value1 = string.Empty;
    }
}
