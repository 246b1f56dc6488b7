/*
 * Each frame eases this object's x-scale toward 1 when the selected team is not the local team,
 * and toward -1 when it is, mirroring it horizontally. OnEnable jumps straight to the last target.
 */
using UnityEngine;

public class MatchTeamHighlight: MonoBehaviour 
{
	float curDest;
	float speed = 4;
	 Vector3 scale = Vector3.one;

	void OnEnable()
	{
		scale.x = curDest;
		transform.localScale = scale;
	}

	void Update()
	{	
		curDest = SelectedGlobals.Instance.Team != Team.Get(Team.Types.Local) ? 1 : -1;
		if(!Mathf.Approximately(curDest, scale.x))
		{
			scale.x = Mathf.Lerp(scale.x, curDest, Time.deltaTime * speed);
			transform.localScale = scale;
		}
	}
}
