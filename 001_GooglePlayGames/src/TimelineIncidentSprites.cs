using UnityEngine;
using privivan.MatchSupport;

/// <summary>
/// The timeline icon of an incident and its background, from Resources/Timeline.
/// </summary>
public static class TimelineIncidentSprites
{
	public static Sprite GetSprite(MatchTimelineIncident.TimelineIncident incident, out Sprite background)
	{
		background = Resources.Load<Sprite>("Timeline/" + incident + "_bg");
		return Resources.Load<Sprite>("Timeline/" + incident);
	}
}
