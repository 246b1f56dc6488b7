/*
 * Fills one timeline row in one of three layouts, local, remote or neutral, by switching one
 * visibility group on and the other two off. Local and remote rows show the minute, the player's
 * last name looked up in the matching team loader, the localized incident name and an icon pair.
 * Neutral rows show only the minute and the incident name.
 */
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.UI;

public class MatchTimelineEvent : MonoBehaviour {
  public UIText UITime;

  public GameObject LocalVisibility;
  public UIText UILocalName;
  public UIText UILocalEvent;
  public Image LocalIcon;
  public Image LocalIconBG;

  public GameObject RemoteVisibility;
  public UIText UIRemoteName;
  public UIText UIRemoteEvent;
  public Image RemoteIcon;
  public Image RemoteIconBG;

  public GameObject NeutralVisibility;
  public UIText UINeutralEvent;

  public void SetLocal(MatchTimelineIncident item) {
    UITime.text = item.incidentMinute.ToString();

    LocalVisibility.SetActive(true);
    RemoteVisibility.SetActive(false);
    NeutralVisibility.SetActive(false);

    // A negative player ID leaves the name blank; when the lookup yields no player, the ID number
    // is shown instead.
    if(item.teamPlayerID >= 0) {
      Player player = GetPlayer(ManualSingleton<LocalTeamLoader>.Instance, item);
      UILocalName.text = player != null ? player.BasePlayer.lastName : item.teamPlayerID.ToString();
    } else {
      UILocalName.text = string.Empty;
    }

    UILocalEvent.text = Language.GetEnum(item.timelineIncident);
    LoadIcon(LocalIcon, LocalIconBG, item);
  }

  public void SetRemote(MatchTimelineIncident item) {
    UITime.text = item.incidentMinute.ToString();

    LocalVisibility.SetActive(false);
    RemoteVisibility.SetActive(true);
    NeutralVisibility.SetActive(false);

    if(item.teamPlayerID >= 0) {
      Player player = GetPlayer(ManualSingleton<RemoteTeamLoader>.Instance, item);
      UIRemoteName.text = player != null ? player.BasePlayer.lastName : item.teamPlayerID.ToString();
    } else {
      UIRemoteName.text = string.Empty;
    }

    UIRemoteEvent.text = Language.GetEnum(item.timelineIncident);
    LoadIcon(RemoteIcon, RemoteIconBG, item);
  }

  public void SetNeutral(MatchTimelineIncident item) {
    UITime.text = item.incidentMinute.ToString();

    LocalVisibility.SetActive(false);
    RemoteVisibility.SetActive(false);
    NeutralVisibility.SetActive(true);

    UINeutralEvent.text = Language.GetEnum(item.timelineIncident);
  }

  /// <summary>
  /// Matches players by comparing GetID with the incident's teamPlayerID.
  /// </summary>
  private Player GetPlayer(ITeamLoader teamLoader, MatchTimelineIncident item) {
    return teamLoader.Team.Players.Find(p => p.GetID() == item.teamPlayerID);
  }

  /// <summary>
  /// The sprite lookup returns a foreground sprite and hands back a background one through the out
  /// parameter. Each image is hidden when its sprite is null, and a missing Image reference is
  /// skipped.
  /// </summary>
  private void LoadIcon(Image icon, Image iconbg, MatchTimelineIncident item) {
    Sprite sprite2 = null;
    Sprite sprite1 = TimelineIncidentSprites.GetSprite(item.timelineIncident, out sprite2);

    if(icon != null) {
      icon.sprite = sprite1;
      icon.gameObject.SetActive(icon.sprite != null);
    }

    if(iconbg != null) {
      iconbg.sprite = sprite2;
      iconbg.gameObject.SetActive(iconbg.sprite != null);
    }
  }
}
