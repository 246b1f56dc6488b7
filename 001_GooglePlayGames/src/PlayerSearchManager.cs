/*
 * Runs server-side player searches and holds their results. Filters from the criteria panels are
 * kept one per field and written, with the sort field and page number, into a query string;
 * WebRequestHandler fetches it, and OnPlayerSearchSuccessful adds the parsed players to a private
 * Team that is made the globally selected team. A new search clears the results and restarts at
 * page 0, while next-page requests append to them. Two coroutine fields mark which kind of request
 * is in flight, and events tell the UI when a search starts, when results arrive and when the
 * edited field changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using privivan.gameLobbyLib;
using UnityEngine;


using UnityEngine.Networking;

public class PlayerSearchManager : AutoSingleton<PlayerSearchManager>
{
    public PlayerSearchCriteriaProvider CriteriaProvider { get; set; }
    private PlayerSearchCriteria selectedPlayerSearchCriteria;

    /// <summary>
    /// One field's filter: up to two criterion/value pairs, each written to the query only when its
    /// value is non-empty, so a range uses both pairs and a single match uses just the first.
    /// </summary>
    public struct Filter
    {
        public PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS Field;
        public PlayerSearch.SEARCH_CRITERIA Criteria0;
        public string Value0;
        public PlayerSearch.SEARCH_CRITERIA Criteria1;
        public string Value1;

        public Filter(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field, PlayerSearch.SEARCH_CRITERIA criteria0, string value0, PlayerSearch.SEARCH_CRITERIA criteria1, string value1)
        {
            Criteria0 = criteria0;
            Value0 = value0;
            Criteria1 = criteria1;
            Value1 = value1;
            Field = field;
        }

        /// <summary>
        /// Writes both pairs and shares the caller's running index, so parameter numbers stay
        /// contiguous across all filters in one URL.
        /// </summary>
        public void Append(StringBuilder sb, ref int index)
        {
            Append(sb, ref index, Criteria0, Value0);
            Append(sb, ref index, Criteria1, Value1);
        }

        /// <summary>
        /// A skipped pair leaves index untouched. Example: with index 0 and an AGE filter holding
        /// "18" and "35", this adds criteria0, value0=18 and field0=AGE, then criteria1, value1=35
        /// and field1=AGE, leaving index at 2. Enums are appended by name and the value is
        /// URL-escaped.
        /// </summary>
        private void Append(StringBuilder sb, ref int index, PlayerSearch.SEARCH_CRITERIA criteria, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            string indexStr = index.ToString();
            sb.Append("&criteria");
            sb.Append(indexStr);
            sb.Append("=");
            sb.Append(criteria);
            sb.Append("&value");
            sb.Append(indexStr);
            sb.Append("=");
            sb.Append(WWW.EscapeURL(value));
            sb.Append("&field");
            sb.Append(indexStr);
            sb.Append("=");
            sb.Append(Field);
            index += 1;
        }

        public override string ToString()
        {
            return "criteria=" + Criteria0 + "&value=" + WWW.EscapeURL(Value0) + "&field=" + Field;
        }

        public string ToString(int index)
        {
            string indexStr = index.ToString();
            return "&criteria" + indexStr + "=" + Criteria0 + "&value" + indexStr + "=" + WWW.EscapeURL(Value0) + "&field" + indexStr + "=" + Field;
        }
    }

    public event Action OnPlayerSearchStarted;
    public event Action OnPlayerSearchAvailable;
    public event Action OnFieldSelected;

    /// <summary>
    /// Holds at most one filter per field; ApplyFilter overwrites any earlier entry for the same
    /// field.
    /// </summary>
    private Dictionary<PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS, Filter> filters = new Dictionary<PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS, Filter>();

    /// <summary>
    /// Holds the search results and is made the globally selected team so player selection works on
    /// them. Its Players list may be null, which the code checks before each use.
    /// </summary>
    private Team playersContainer = new Team() { FilterSortingEnabled = false };

    public const int ResultsPerPage = 20;
    public PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS SelectedField { get; private set; }

    public List<Player> Players { get { return playersContainer.Players; } }

    public Player SelectedPlayer { get; private set; }

    /// <summary>
    /// Non-null while a fresh search or a following page is in flight; both are reset only in
    /// OnPlayerSearchSuccessful.
    /// </summary>
    private Coroutine newSearchRequest = null;
    private Coroutine nextPageRequest = null;
    /// <summary>
    /// Index of the last page requested: 0 for a new search, then 1, 2 and so on for each
    /// RequestNextPage.
    /// </summary>
    private int highestPageCache = 0;

    private PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS sortBy;
    private bool sortDirection;

    private void Start()
    {
        ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += OnPlayerSelected;
        // FIRSTNAME is the field edited at start, which also shows its criteria panel if a
        // provider is already set.
        SelectField(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.FIRSTNAME);
    }

    private void OnEnable()
    {
        // Each time this object is enabled, the results team is re-selected and a selected player
        // that is not among the current results is dropped.
        ManualSingleton<SelectedGlobals>.Instance.SelectTeam(playersContainer);
        if (playersContainer.Players != null && !playersContainer.Players.Contains(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer))
        {
            ManualSingleton<SelectedGlobals>.Instance.SelectPlayer(null, true);
        }
    }

    /// <summary>
    /// Runs before filters change, so the results about to be cleared belong to the selected team;
    /// the team is reassigned only when it differs.
    /// </summary>
    private void EnsureSelectedTeam()
    {
        if (ManualSingleton<SelectedGlobals>.Instance.Team != playersContainer)
        {
            ManualSingleton<SelectedGlobals>.Instance.SelectTeam(playersContainer);
        }

        if (playersContainer.Players != null && !playersContainer.Players.Contains(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer))
        {
            ManualSingleton<SelectedGlobals>.Instance.SelectPlayer(null, true);
        }
    }

    private void OnPlayerSelected()
    {
        SelectPlayer(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer);
    }

    public void SelectPlayer(Player player)
    {
        // Only records the player while the results team is the globally selected one, so picks
        // made in other teams are ignored.
        if (ManualSingleton<SelectedGlobals>.Instance.Team == playersContainer)
        {
            SelectedPlayer = player;
        }
    }

    public void SelectField(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        SelectedField = field;

        // The old panel is hidden first; if the provider returns the same panel for the new field,
        // it is shown again below.
        if (selectedPlayerSearchCriteria != null)
        {
            selectedPlayerSearchCriteria.gameObject.SetActive(false);
        }

        if (CriteriaProvider != null)
        {
            selectedPlayerSearchCriteria = CriteriaProvider.GetPlayerSearchCriteria(field);

            if (selectedPlayerSearchCriteria != null)
            {
                selectedPlayerSearchCriteria.ShowAs(field);
                selectedPlayerSearchCriteria.gameObject.SetActive(true);

                // Restores a stored filter, so switching to another field and back keeps the
                // earlier input.
                if (filters.ContainsKey(field))
                {
                    selectedPlayerSearchCriteria.Criteria0 = filters[field].Criteria0;
                    selectedPlayerSearchCriteria.Value0 = filters[field].Value0;
                    selectedPlayerSearchCriteria.Criteria1 = filters[field].Criteria1;
                    selectedPlayerSearchCriteria.Value1 = filters[field].Value1;
                }
                else
                {
                    //give defaults for criteria if not set from before
                    SetDefaults(field, selectedPlayerSearchCriteria);
                }
            }
        }

        if (OnFieldSelected != null)
        {
            OnFieldSelected();
        }
    }

    /// <summary>
    /// Only values are preset: AGE 18 to 35, PLAYERVALUE 0 to 100, every other field empty, while
    /// the criteria keep whatever the panel holds. Filter.Append drops empty values, so such a
    /// field adds nothing to the query until text is entered.
    /// </summary>
    private void SetDefaults(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field, PlayerSearchCriteria criteria)
    {
        switch (field)
        {
            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.AGE:
                criteria.Value0 = "18";
                criteria.Value1 = "35";
                break;
            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.PLAYERVALUE:
                criteria.Value0 = "0";
                criteria.Value1 = "100";
                break;
            default:
                criteria.Value0 = string.Empty;
                criteria.Value1 = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Stores the filter and empties the results but sends no request; RequestNewPlayerSearch must
    /// follow to fetch matches.
    /// </summary>
    public void ApplyFilter(Filter filter)
    {
        EnsureSelectedTeam();
        filters[filter.Field] = filter;
        //clear current results
        if (playersContainer.Players != null)
        {
            playersContainer.ClearPlayers();
        }
    }

    public void ClearFilters()
    {
        EnsureSelectedTeam();
        if (selectedPlayerSearchCriteria != null)
        {
            selectedPlayerSearchCriteria.Clear();
        }
        filters.Clear();
        //clear current results
        if (playersContainer.Players != null)
        {
            playersContainer.ClearPlayers();
        }
    }

    /// <summary>
    /// Results are cleared even when the field had no filter to remove.
    /// </summary>
    public void RemoveFilter(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        filters.Remove(field);

        //clear current results
        if (playersContainer.Players != null)
        {
            playersContainer.ClearPlayers();
        }
    }

    public Coroutine RequestNewPlayerSearch()
    {
        // While a fresh search is running, the call returns that same coroutine, so repeated
        // presses start no duplicate request.
        if (newSearchRequest == null)
        {
            if (nextPageRequest != null)
            {
                // A pending page request is stopped so its page is not added to the new result
                // set.
                StopCoroutine(nextPageRequest);
            }

            Checkpoint.Transfer("Transfer_SearchMade");
            
            //clear current results
            if (playersContainer.Players != null)
            {
                playersContainer.ClearPlayers();
            }

            highestPageCache = 0;
            newSearchRequest = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(GetBasePlayerSearchURL(highestPageCache), OnPlayerSearchSuccessful);

            if (OnPlayerSearchStarted != null)
            {
                OnPlayerSearchStarted();
            }
        }

        return newSearchRequest;
    }

    public Coroutine RequestNextPage()
    {
        if (nextPageRequest == null)
        {
            // A fresh search takes priority: its coroutine is returned and no page is requested
            // while its page 0 has not arrived.
            if (newSearchRequest != null)
            {
                return newSearchRequest;
            }

            // Example: after a new search fetched page 0, the first call here requests page 1, and
            // the next call after that completes requests page 2.
            highestPageCache += 1;
            nextPageRequest = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(GetBasePlayerSearchURL(highestPageCache), OnPlayerSearchSuccessful);

            if (OnPlayerSearchStarted != null)
            {
                OnPlayerSearchStarted();
            }
        }

        return nextPageRequest;
    }

    public Coroutine RequestSortBy(PlayersTableFilter.FilterTypes tableFilter, bool reversed)
    {
        // Columns without a case below sort by FIRSTNAME; Role maps to POSITION and Rating to
        // QUALITY.
        PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.FIRSTNAME;

        switch (tableFilter)
        {
            case PlayersTableFilter.FilterTypes.Age:
                field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.AGE;
                break;
            case PlayersTableFilter.FilterTypes.Name:
                field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.FIRSTNAME;
                break;
            case PlayersTableFilter.FilterTypes.Nationality:
                field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.NATIONALITY;
                break;
            case PlayersTableFilter.FilterTypes.Position:
                field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.POSITION;
                break;
            case PlayersTableFilter.FilterTypes.Quality:
                field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.QUALITY;
                break;
            case PlayersTableFilter.FilterTypes.Role:
                field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.POSITION;
                break;
            case PlayersTableFilter.FilterTypes.Value:
                field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.PLAYERVALUE;
                break;
            case PlayersTableFilter.FilterTypes.Rating:
                field = PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.QUALITY;
                break;
            default:
                break;
        }

        return RequestSortBy(field, reversed);
    }


    public Coroutine RequestSortBy(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field, bool reversed)
    {
        if (newSearchRequest != null)
        {
            // The running search is stopped so RequestNewPlayerSearch does not return it early and
            // the new sort is used. The field is cleared here.
            StopCoroutine(newSearchRequest);
            newSearchRequest = null;
        }

        // Stored in fields that GetBasePlayerSearchURL reads, so this sort also applies to later
        // next-page requests. True sorts descending.
        sortDirection = reversed;
        sortBy = field;

        return RequestNewPlayerSearch();
    }

    private void OnPlayerSearchSuccessful(UnityWebRequest www, object param)
    {
        // Both markers are cleared whichever request finished, which allows the next search or
        // page.
        nextPageRequest = null;
        newSearchRequest = null;
        // Players are added to the existing results; only a new search or a filter change empties
        // them, so pages accumulate.
        playersContainer.AddBasePlayers(JSONList<BasePlayer>.Deserialize<BasePlayerJSONList>(www.downloadHandler.text, false).List);

        if (OnPlayerSearchAvailable != null)
        {
            OnPlayerSearchAvailable();
        }
    }

    /// <summary>
    /// Example: page 1 with an AGE filter of 18 to 35, sorted descending by AGE, gives the
    /// ServerInfo base for page 1 and 20 results, then the six AGE parameters numbered 0 and 1,
    /// then &amp;orderByDesc1=AGE.
    /// </summary>
    private string GetBasePlayerSearchURL(int pageNumber)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(ServerInfo.GetBasePlayerSearchURL(pageNumber, ResultsPerPage));

        int filterCount = 0;
        foreach (PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field in filters.Keys)
        {
            filters[field].Append(sb, ref filterCount);
        }

        if (sortDirection)
        {
            sb.Append("&orderByDesc1=");
        }
        else
        {
            sb.Append("&orderByAsc1=");
        }

        sb.Append(sortBy);

        return sb.ToString();
    }

    private bool ShouldSecondarySortByValue()
    {
        if (sortBy == PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.FIRSTNAME)
        {
            return false;
        }

        return true;
    }
}
