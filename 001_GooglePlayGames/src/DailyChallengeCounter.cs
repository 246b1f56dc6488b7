/*
 * Shows the daily challenge count from DailyChallengeService while the object is enabled. It
 * unsubscribes on disable only when the service still exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeCounter : MonoBehaviour {

		public GameObject visibility;
    public UIText counter;

    private void OnEnable()
    {
			ManualSingleton<DailyChallengeService>.Instance.OnStatusUpdated += Refresh;
            Refresh();
    }

    private void OnDisable()
    {
			if ( ManualSingleton<DailyChallengeService>.Exists )
				ManualSingleton<DailyChallengeService>.Instance.OnStatusUpdated -= Refresh;
    }

    void Refresh()
    {
			SetCount( ManualSingleton<DailyChallengeService>.Instance.GetCount() );
    }

    void SetCount(int count)
    {
			// A count of zero or less hides the badge and leaves the old text in place; for
			// example 3 shows "3" and 0 hides it.
			visibility.SetActive( count > 0 );
			if ( count > 0 )
				counter.text = count.ToString();
    }
}
