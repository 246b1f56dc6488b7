/*
 * Drives a two-sided pressure bar from per-minute home pressure samples held by the match server
 * connection. Each LateUpdate samples a target for the match time and eases two positions toward
 * it. The first position splits the left and right bars, and an arrow stretches from it toward the
 * second. When the gap is wider than the arrow, the arrow is capped and chevrons and a flash fire,
 * then drift or fade over later frames.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class MatchPressure : MonoBehaviour {

	#region Components
	[Header("Components")]
	public UIText UICenterText;
	public UIText UIHomeText;
	public UIText UIAwayText;
	public RectTransform FullBar;
	public RectTransform LeftBar;
	public RectTransform RightBar;
	#endregion

	#region Configuration
	public float accelerate1 = 0.01f;
	public float accelerate2 = 0.01f;
	/// <summary>
	/// Positions and targets are fractions of the bar width from 0 to 1, with 0.5 the centre.
	/// </summary>
	public float current1 = 0.5f;
	public float current2 = 0.5f;
	public float maxVelocity1 = 0.02f;
	public float maxVelocity2 = 0.03f;
	[Range(0f, 1f)]
	public float target1 = 0.5f;
	public float target2 = 0.5f;
	#endregion

	#region Arrow
	[Header("Arrow")]
	public Graphic Arrow;
	public float velocity1 = 0f;
	public float velocity2 = 0f;
	float halfTimeRemaining;
	/// <summary>
	/// Bar width in UI units, used to convert between bar fractions and anchored offsets.
	/// </summary>
	float pressureToUnits;
	float arrowWidth;
	float lastArrow;
	#endregion

	#region Chevrons
	[Header("Chevrons")]
	[Tooltip("How much faster than the arrow chevrons will move")]
	public float ChevronSpeedMultiplier = 2f;
	float chevronFrequency;
	float curPosition;
	public Graphic[] Chevrons;
	float[] chevronTime;
	int chevronIndex;
	/// <summary>
	/// Drift per second in UI units: with defaults on a 500-unit bar, 0.02 * 500 * 2 = 20.
	/// </summary>
	float ChevronSpeed {  get { return maxVelocity1 * pressureToUnits * ChevronSpeedMultiplier; } }
	[Tooltip("Speed at which chevron will fade out, 1 = 1s, 2 = 0.5s")]
	public float ChevronFadeSpeed = 1;
	[Range(0f, 0.5f)] public float ChevronOverlap = 0.2f;
	#endregion

	#region Flash
	[Header("Flash")]
	public Graphic Flash;
	public float FlashSpeed = 0.25f;
	#endregion

	#region Setup Debug
	[Header("Debug")]
	public bool useMatch = true;
	#endregion

	void Start () {
		// Cached before LateUpdate starts resizing the arrow, so it keeps the full length used as
		// the cap and for chevron spacing.
		arrowWidth = Arrow.rectTransform.rect.width;
		pressureToUnits = FullBar.rect.width;
		curPosition = 0.5f;
		Color transparent = new Color(0,0,0,0);
		for(int i = 0; i < Chevrons.Length; i++) {
			Graphic c = Chevrons[i];
			// An empty slot is filled by cloning the previous chevron, so the first entry must be
			// set. The clone takes the previous chevron's sibling index, which draws it just
			// before that chevron.
			if(c == null) {
				c = Instantiate(Chevrons[i-1].gameObject,Chevrons[i-1].transform.parent,false).GetComponent<Graphic>();
				c.name = "Chevron "+i;
				c.transform.SetSiblingIndex(Chevrons[i - 1].transform.GetSiblingIndex());
				Chevrons[i] = c;
			}
			c.color = transparent;
			c.gameObject.SetActive(false);
		}
		Flash.gameObject.SetActive(false);
	}

	float waitUntilMinutes = 1f;
	float waitTarget = 0.5f;

	/// <summary>
	/// Samples are percentages, divided by 100 and mirrored when the local team is not home. A
	/// failed lookup logs an error and leaves 0.5.
	/// </summary>
	float SamplePressure(float seconds, int MaxMin) {
		// 127 s snaps to 125 s, which is 2.083 min, so v[2] and v[3] are blended at 0.083, with
		// both indexes clamped to MaxMin - 1.
		seconds = Mathf.Round(seconds / 5f) * 5f;
		float minutes = seconds / 60f;
		int smin = Mathf.FloorToInt(minutes);
		float amt = minutes - smin;
		if(smin >= MaxMin)
			smin = MaxMin - 1;
		int amin = smin + 1;
		if(amin >= MaxMin)
			amin = MaxMin - 1;
		var v = ManualSingleton<MatchServerConnection>.Instance.HomePressureBarValues;
		float ret = 0.5f;
		try {
			ret = Mathf.Lerp(v[smin], v[amin], amt) / 100;
			if(Team.Get(Team.Types.Local) != Team.Get(Team.Types.Home))
				ret = 1-ret;
		} catch (Exception e) {
			Debug.LogError("Out of range " + smin + ", " + amin + ", " + v.Count);
		}
		return ret;
	}

	StringBuilder timeBuilder = new StringBuilder(3);

	void LateUpdate() {
		if(useMatch) {
			if(ManualSingleton<MatchEvents>.Instance == null)
				return;

			bool wasActive = (int)ManualSingleton<MatchEvents>.Instance.State < (int)MatchEvents.States.PostMatch;
			if(gameObject.activeSelf != wasActive)
				gameObject.SetActive(wasActive);

			var v = ManualSingleton<MatchServerConnection>.Instance.HomePressureBarValues;
			float sec = ManualSingleton<MatchEvents>.Instance.CurrentMinute * 60 + ManualSingleton<MatchEvents>.Instance.CurrentSecond;
			int len = 45;
			if(sec > 45)
				len = 90;
			if(sec > 90)
				len = 105;
			if(sec > 105)
				len = 120;
			// Clamping to the sample count keeps SamplePressure's indexes inside the list.
			if(len >= v.Count)
				len = v.Count;
			target1 = SamplePressure(sec, len);
			// The bar is held at the centre during the first second. After that the value -1 means
			// this branch is never taken again.
			if(sec < waitUntilMinutes){
				target1 = current1 = current2 = waitTarget;
			} else {
				waitUntilMinutes = -1;
			}
		}
		target2 = target1;

		// current1 is the split point and current2 the arrow tip. If the target lies against the
		// arrow's facing, current2 restarts from the tip as drawn, and momentum in the old
		// direction is dropped.
		float dir = Mathf.Sign(target1 - current1);
		if(dir != Arrow.transform.localScale.x) {
			current2 = current1 + Arrow.rectTransform.rect.width * Arrow.transform.localScale.x / pressureToUnits;
			if(Mathf.Sign(velocity2) == Arrow.transform.localScale.x)
				velocity2 = 0f;
		}
		UtilsVelocityEase.EaseTo(Time.deltaTime, accelerate1, target1, ref current1, ref velocity1);
		velocity1 = Mathf.Min(velocity1, maxVelocity1);
		velocity1 = Mathf.Max(velocity1, -maxVelocity1);

		UtilsVelocityEase.EaseTo(Time.deltaTime, accelerate2, target2, ref current2, ref velocity2);

		velocity2 = Mathf.Min(velocity2, maxVelocity2);
		velocity2 = Mathf.Max(velocity2, -maxVelocity2);

		// current1 is never allowed to move away from current2, so the tip leads and the split
		// point follows.
		if(current1 > current2 && velocity1 > 0)
			velocity1 = 0;
		if(current1 < current2 && velocity1 < 0)
			velocity1 = 0;

		float pos = current1;
		float pos2 = current2;
		float vec2 = pos2 - pos;
		{
			Vector2 myPos = new Vector2(pos, 0);
			Arrow.rectTransform.anchorMin = myPos;
			Flash.rectTransform.anchorMin = myPos;
			RightBar.anchorMin = myPos;
			myPos.y = 1;
			Arrow.rectTransform.anchorMax = myPos;
			Flash.rectTransform.anchorMax = myPos;
			LeftBar.anchorMax = myPos;

			// The two labels always sum to 100: pos 0.634 gives 63 and 37.
			int home = Mathf.RoundToInt(pos * 100);
			UIHomeText.Text = home + "";
			UIAwayText.Text = (100-home) + "";

			if(useMatch) {
				Arrow.color = Team.Get(vec2 > 0 ? Team.Types.Home : Team.Types.Away).GetPrimaryColor();
			}

			float vecSign = Mathf.Sign(vec2);
			if(Arrow.transform.localScale.x != vecSign) {
				Vector3 myScale = Arrow.transform.localScale;
				myScale.x = vecSign;
				Arrow.transform.localScale = myScale;
			}

			for(int i = 0; i < Chevrons.Length; i++) {
				Graphic c = Chevrons[i];
				// Active chevrons drift the way they face and lose ChevronFadeSpeed alpha per
				// second, switching off at zero.
				if(c.gameObject.activeSelf) {
					float cscale = c.transform.localScale.x;
					c.rectTransform.anchoredPosition += new Vector2(cscale * Time.deltaTime * ChevronSpeed, 0);

					Color cc = c.color;
					cc.a = Mathf.Max(0, cc.a - Time.deltaTime * ChevronFadeSpeed);
					if(cc.a > 0) {
						c.color = cc;
					} else {
						c.gameObject.SetActive(false);
					}
				}
			}

			chevronFrequency = arrowWidth / ChevronSpeed;
			float vecABS = Mathf.Abs(vec2 * pressureToUnits);
			if(vecABS > arrowWidth) {
				bool fireNow = true;
				// The previous chevron in the ring wraps from slot 0 to the last slot.
				int prevChev = chevronIndex - 1;
				if(prevChev < 0)
					prevChev = Chevrons.Length-1;
				Graphic c = Chevrons[prevChev];
				RectTransform prev = Chevrons[prevChev].rectTransform;
				
				if(c.gameObject.activeSelf) {
					if(prev.localScale.x == vecSign) {
						// This is the chevron's position as a bar fraction. A same-facing chevron
						// closer than arrowWidth * (1 - ChevronOverlap), for example 40 * 0.8 = 32
						// units, blocks a new one.
						float prevChevX = prev.anchorMax.x + ((prev.anchoredPosition.x / pressureToUnits));
						float xDif = Mathf.Abs(prevChevX-pos)*pressureToUnits;
						if(xDif < arrowWidth * (1-ChevronOverlap))
							fireNow = false;
					}
				}

				if(fireNow) {
					FireChevron(vecSign, pos);
				}

				vecABS = arrowWidth;

			}
			Vector2 mySize = Arrow.rectTransform.sizeDelta;
			mySize.x = vecABS;
			Arrow.rectTransform.sizeDelta = mySize;

			// At a FlashSpeed of 0.25, a full flash fades over 4 s.
			if(Flash.gameObject.activeSelf) {
				Color f = Flash.color;
				f.a -= FlashSpeed * Time.deltaTime;
				if(f.a <= 0) {
					Flash.gameObject.SetActive(false);
				} else {
					Flash.color = f;
				}
			}
		}
	}
	
	/// <summary>
	/// Fires the chevron at the ring cursor from the split point, facing dir, and restarts the
	/// flash. If that slot is still visible, nothing fires and the cursor stays.
	/// </summary>
	void FireChevron(float dir, float pressure) {
		Graphic c = Chevrons[chevronIndex];
		if(c.gameObject.activeSelf)
			return;

		c.gameObject.SetActive(true);
		if(useMatch) {
			c.color = Team.Get(dir > 0 ? Team.Types.Home : Team.Types.Away).GetPrimaryColor();
		} else {
			c.color = new Color(0, 0, 0, 1);
		}
		Vector3 cs = c.transform.localScale;
		cs.x = dir;
		c.transform.localScale = cs;

		Vector2 myPos = new Vector2(pressure, 0);
		c.rectTransform.anchorMin = myPos;
		RightBar.anchorMin = myPos;
		myPos.y = 1;
		c.rectTransform.anchorMax = myPos;

		// Drift builds up in anchoredPosition, so it is reset here to start at the anchor.
		myPos = c.rectTransform.anchoredPosition;
		myPos.x = 0;
		c.rectTransform.anchoredPosition = myPos;

		chevronIndex++;
		if(chevronIndex >= Chevrons.Length)
			chevronIndex = 0;
		lastArrow = Time.time;

		Flash.gameObject.SetActive(true);
		Color f = Flash.color;
		f.a = 1;
		Flash.color = f;
		cs = Flash.transform.localScale;
		cs.x = dir;
		Flash.transform.localScale = cs;
	}
}
