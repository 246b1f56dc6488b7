/*
 * Shows a badge with the number of pending received friend invites, re-reading the count on enable
 * and on every HUDService update; the text changes only while the badge is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteCounter : MonoBehaviour
{
  public GameObject visibility;
  public UIText counter;

  void OnEnable()
  {
    HUDService.OnUpdated += UpdateCount;
    UpdateCount();
  }

  void OnDisable()
  {
    HUDService.OnUpdated -= UpdateCount;
  }

  void UpdateCount()
  {
    var count = HUDService.Instance.ReceivedFriendRequests.Count;

    visibility.SetActive(count > 0);

    if( count > 0 )
    {
      counter.text = count.ToString();
    }
  }
}
