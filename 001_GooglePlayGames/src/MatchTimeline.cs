/*
 * Lists the match's timeline incidents as pooled rows, merging the home and away incident lists by
 * minute into one column. A rebuild is requested when the component is enabled and whenever
 * MatchGlobals reports changed stats. Rebuild discards all rows, walks both lists with one index
 * each, and finally sizes the RectTransform to the row count.
 */
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.UI;

public class MatchTimeline : PooledList<MatchTimelineEvent> {
  public MatchTimelineEvent Prefab;

  private float rowHeight = 50.0f;

  protected override MatchTimelineEvent GetPrefab() {
    return Prefab;
  }

  void Start() {
    LayoutElement layoutElement = Prefab.GetComponent<LayoutElement>();
    // Row height comes from the prefab's LayoutElement, so CalcHeight keeps matching the prefab's
    // layout.
    rowHeight = layoutElement.preferredHeight;

    ManualSingleton<MatchGlobals>.Instance.OnStatsChanged += RequestRebuild;
  }

  void OnEnable() {
    RequestRebuild();
  }

  void CalcHeight() {
    RectTransform rectTransform = GetComponent<RectTransform>();
    VerticalLayoutGroup layoutGroup = GetComponent<VerticalLayoutGroup>();

    RectTransform parent = rectTransform.parent as RectTransform;

    Vector2 sizeDelta = rectTransform.sizeDelta;
    // Height is rows times row height plus vertical padding: 6 children at 50 with 10 top and 10
    // bottom padding give 320.
    sizeDelta.y = rowHeight * rectTransform.childCount;
    sizeDelta.y += layoutGroup.padding.vertical;

    rectTransform.sizeDelta = sizeDelta;
  }

  protected override void Rebuild() {
    DiscardAll();

    MatchTeamStatTracker homeStats = ManualSingleton<LocalTeamLoader>.Instance.Team.MatchTeam.teamStats;
    MatchTeamStatTracker awayStats = ManualSingleton<RemoteTeamLoader>.Instance.Team.MatchTeam.teamStats;

    // If either side has no stats, the timeline is left empty.
    if(homeStats == null)
      return;

    if(awayStats == null)
      return;

    int homeIndex = 0;
    int awayIndex = 0;

    // This is a two-way merge, so output is in minute order only if each list is already sorted by
    // minute. For example, home [10, 30 yellow] and away [10, 20 yellow, 25] give: home 10, away
    // 10, away 20 skipped, away 25, home 30 neutral.
    while(true) {

      MatchTimelineIncident homeEvent = homeIndex >= homeStats.matchTimelineIncidents.Count ? null : homeStats.matchTimelineIncidents[homeIndex];
      MatchTimelineIncident awayEvent = awayIndex >= awayStats.matchTimelineIncidents.Count ? null : awayStats.matchTimelineIncidents[awayIndex];

      if(homeEvent == null && awayEvent == null)
        break;

      bool awayNext = false;

      if(homeEvent == null)
        awayNext = true;
      else if(awayEvent != null){
        // Strictly less, so on equal minutes the home incident comes first.
        if(awayEvent.incidentMinute < homeEvent.incidentMinute)
          awayNext = true;
      }

      if(awayNext) {
        awayIndex++;

        // Away yellow cards consume their index but get no row.
        if(awayEvent.timelineIncident == MatchTimelineIncident.TimelineIncident.YellowCard)
          continue;
      }


      MatchTimelineEvent tableEntry = NextPooledItem();
      if(awayNext) {
        tableEntry.SetRemote(awayEvent);
      } else {
        homeIndex++;

        // Home yellow cards use the neutral layout.
        if(homeEvent.timelineIncident == MatchTimelineIncident.TimelineIncident.YellowCard)
          tableEntry.SetNeutral(homeEvent);
        else
          tableEntry.SetLocal(homeEvent);
      }
    }

    CalcHeight();
  }
}
