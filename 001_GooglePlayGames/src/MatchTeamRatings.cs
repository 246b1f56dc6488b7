/*
 * Shows a team's attack, midfield and defence ratings as animated sliders, along with risk and
 * fitness colours, a scrolling heartbeat mask, a box shine and background highlights for changed
 * values. Refresh reads the team stats, stores the sign of each change in dirs and resets
 * duration. Update then drives every animation from ratio = duration / 2, so a full transition
 * lasts two seconds. Awake clones the heartbeat material so that scrolling its mask offset affects
 * only this instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using privivan.MatchSupport;

public class MatchTeamRatings : MonoBehaviour
{
	public Team.Types TeamType;

	public Color BGNormal;
	public Color BGDeltaUp;
	public Color BGDeltaDown;

	[Serializable]
	public class RatingSlider
	{
		public Slider slider;
		public UIText value;
		public Graphic delta;

		float target;
		float old;

		/// <summary>
		/// Returns the signed change, or 0 when the value is unchanged. old is taken from the
		/// slider's current value, so an interrupted animation continues from where it stopped.
		/// </summary>
		public float Set(float v)
		{
			if(v == target)
				return 0;

			float delta = v - target;
			target = v;
			old = slider.value;
			Update(0);
			return delta;
		}

		public void Update(float ratio, bool force = false)
		{
			if(!force && target == old)
				return;

			// The value reaches the target by ratio 0.5, because Lerp clamps ratio * 2 at 1.
			float v = Mathf.Lerp(old, target, ratio * 2);

			value.text = Mathf.RoundToInt(v).ToString();

			float scale = 1;
			if(ratio > 0.5f)
			{
				// The text pulses between ratio 0.5 and 1: scale rises from 1 to 1.25 at 0.75,
				// then falls back to 1. For example, ratio 0.625 gives 0.5, so the scale is 1.125.
				scale = (ratio - 0.5f) * 4;
				if(scale > 1)
				{
					scale = 2 - scale;
					if(scale < 0)
						scale = 0;
				}
				
				scale = 1 + 0.25f * scale;
			}

			value.transform.localScale = new Vector3(scale, scale, scale);
			slider.value = v;
			
			Vector2 anchorMin = Vector2.zero;
			Vector2 anchorMax = Vector2.one;
			Color deltaCol;
			deltaCol.a = 0.5f;
			if(ratio >= 0.5f)
				deltaCol.a = 1 - ratio;

			// The delta bar spans old to new, with ratings read as 0–100 through the 0.01 factor.
			// It is black when the rating drops and white when it rises, with alpha 0.5 until
			// halfway, then fading from 0.5 to 0.
			if(v < old)
			{
				anchorMin.x = v * 0.01f;
				anchorMax.x = old * 0.01f;
				deltaCol.r = deltaCol.g = deltaCol.b = 0;
			}
			else
			{
				anchorMax.x = v * 0.01f;
				anchorMin.x = old * 0.01f;
				deltaCol.r = deltaCol.g = deltaCol.b = 1;
			}

			if(slider.direction == Slider.Direction.RightToLeft)
			{
				float x = 1 - anchorMin.x;
				anchorMin.x = 1 - anchorMax.x;
				anchorMax.x = x;
			}

			RectTransform rt = delta.transform as RectTransform;
			rt.anchorMin = anchorMin;
			rt.anchorMax = anchorMax;
			delta.color = deltaCol;

			// Once finished, old equals target, so later calls return early unless forced.
			if(ratio >= 1)
				old = target;
		}
	}

	public RatingSlider Att;
	public RatingSlider Mid;
	public RatingSlider Def;
	public Graphic Risk;
	public Color targetRiskCol;
	public Color curRiskCol;
	public Image fatigueMan;
	public Image fatigueHeartBeat;
	public Color targetFitCol;
	public Color curFitCol;
	public BoxShine boxShine;

	Material beatMaterial;
	public float beatEnd = 1.2f;
	public float beatStart = -0.2f;
	public float beatDuration = 1;

	public Graphic[] deltaBGs;

	void Awake()
	{
		beatMaterial = UnityEngine.Object.Instantiate(fatigueHeartBeat.material);
		fatigueHeartBeat.material = beatMaterial;

		if(boxShine)
			boxShine.shineSpeed = 0;
	}

	void Start()
	{
		var teamLoader = Team.GetLoader(TeamType);
		if(teamLoader.MatchTeamAvailable)
			Refresh(true);

		MatchGlobals.Instance.OnStatsChanged += Refresh;
		teamLoader.OnMatchTeamUpdated += Refresh;
	}
	
	void OnEnable()
	{
		if(Team.GetLoader(TeamType).MatchTeamAvailable)
			Refresh();
	}

	void OnDisable()
	{

	}

	void Update()
	{
		Update(false);
	}

	float[] dirs = new float[5];

	void Update(bool force)
	{
		duration += Time.deltaTime;
		float ratio = duration * 0.5f;

		Att.Update(ratio, force);
		Mid.Update(ratio, force);
		Def.Update(ratio, force);

		{
			Vector2 offset = beatMaterial.GetTextureOffset("_MaskTex");
			// The mask offset moves the full span beatEnd - beatStart once every beatDuration
			// seconds. After Refresh, beatEnd is -beatStart, so the span is negative, for example
			// -3.6 for a beatStart of 1.8. The offset then decreases and is wrapped back up by the
			// span whenever it passes beatEnd.
			float change = Time.deltaTime * (beatEnd - beatStart) / beatDuration;
			offset.x += change;
			if(beatEnd - beatStart >= 0)
			{
				while(offset.x > beatEnd)
					offset.x -= beatEnd - beatStart;
			}
			else
			{
				while(offset.x < beatEnd)
					offset.x -= beatEnd - beatStart;
			}

			beatMaterial.SetTextureOffset("_MaskTex", offset);
		}

		Risk.color = Color.Lerp(curRiskCol, targetRiskCol, ratio);
		Color fatCol = Color.Lerp(curFitCol, targetFitCol, ratio);
		fatigueHeartBeat.color = fatCol;
		Color fatManCol = fatigueMan.color;
		fatCol.a = fatManCol.a;
		// The figure's alpha follows the heartbeat, ranging from 0.3 to 1.0 as the offset's
		// magnitude grows up to the 0.7 clamp.
		float fat = Mathf.Abs(beatMaterial.GetTextureOffset("_MaskTex").x);
		if(fat > 0.7f)
			fat = 0.7f;
		fatCol.a = 0.3f + fat;
		fatigueMan.color = fatCol;

		// The shine plays only in the second half of the transition, with its own ratio remapped
		// to 0–1.
		bool boxShineActive = ratio > 0.5f && ratio < 1.0f;
		if(boxShine)
		{
			if(boxShine.gameObject.activeSelf != boxShineActive)
				boxShine.gameObject.SetActive(boxShineActive);

			if(boxShineActive)
			{
				boxShine.Set(transform as RectTransform);
				boxShine.Ratio = (ratio - 0.5f) * 2f;
			}
		}
		
		// This remap is 1 at the start, 0 at halfway and 1 at the end, so highlight colours peak
		// halfway. Past two seconds the value exceeds 1, and Lerp settles on BGNormal.
		ratio = Mathf.Abs(ratio - 0.5f) * 2f;
		for(int i=0; i<deltaBGs.Length; i++)
		{
			Color c = BGNormal;
			if(dirs[i] != 0)
			{
				c = Color.Lerp(dirs[i] < 0 ? BGDeltaDown : BGDeltaUp, BGNormal, ratio);
			}

			if(deltaBGs[i].color != c)
				deltaBGs[i].color = c;
		}
	}

	void Refresh()
	{
		Refresh(false);
	}

	void Refresh(bool instant)
	{
		Team team = Team.Get(TeamType);
		if(team == null)
			return;

		var tracker = team.MatchTeam.teamStats;

		dirs[0] = Att.Set(tracker.matchAttackRating);
		dirs[1] = Mid.Set(tracker.matchMidfieldRating);
		dirs[2] = Def.Set(tracker.matchDefenceRating);
		// Risk is subtracted the other way round, so a fall in risk counts as an upward change,
		// like a rise in fitness.
		dirs[3] = curRisk - tracker.matchRiskRating;
		dirs[4] = tracker.matchFitnessRating - curFitness;

		if(dirs[3] != 0)
		{
			Debug.LogError("Risk change from " + curRisk + " to " + tracker.matchRiskRating + " = " + dirs[3]);
		}

		{
			// The previous targets become the start colours. Risk is graded on 100 minus risk, so
			// low risk gets a good grade.
			curRiskCol = targetRiskCol;
			curFitCol = targetFitCol;
			targetRiskCol = SelectedGlobals.Instance.GetColorFromGrade(GetGradeFromPercent(100 - tracker.matchRiskRating));
			targetFitCol = SelectedGlobals.Instance.GetColorFromGrade(GetGradeFromPercent(tracker.matchFitnessRating));
			// A fatigue rate of 0 gives a 1.5-second beat over ±1.8, and a rate of 4 gives 0.9
			// seconds over ±1.1. Lerp clamps values beyond that range.
			beatDuration = Mathf.Lerp(1.5f, 0.9f, tracker.matchFatigueRate / 4f);
			beatStart = Mathf.Lerp(1.8f, 1.1f, tracker.matchFatigueRate / 4f);
			beatEnd = -beatStart;

			curRisk = tracker.matchRiskRating;
			curFitness = tracker.matchFitnessRating;
		}


		bool somethingCametThrough = dirs[0] != 0 || dirs[1] != 0 || dirs[2] != 0 || dirs[3] != 0 || dirs[4] != 0;
		if(somethingCametThrough)
		{
			// An instant refresh sets duration to 10, putting ratio far past 1. The forced Update
			// then snaps every element to its final state.
			if(instant)
				duration = 10;
			else
				duration = 0;

			Update(instant);
		}
	}

	/// <summary>
	/// Maps a 0–100 value to five grades in bands of 20, with everything below 20 graded Poor.
	/// </summary>
	MatchFilterValue.FilterGrade GetGradeFromPercent(float percent) 
	{
		// Exactly 80 counts as AboveAverage, since only values above 80 are Great.
		if (percent > 80)
			return MatchFilterValue.FilterGrade.Great;
		else if (percent >= 60)
			return MatchFilterValue.FilterGrade.AboveAverage;
		else if (percent >= 40)
			return MatchFilterValue.FilterGrade.Avearge;
		else if (percent >= 20)
			return MatchFilterValue.FilterGrade.BelowAverage;

		return MatchFilterValue.FilterGrade.Poor;
	}

	/// <summary>
	/// These start at 0, so the first Refresh measures risk and fitness changes from zero.
	/// </summary>
	int curRisk;
	int curFitness;
	float duration;
	bool initialSet;
}
