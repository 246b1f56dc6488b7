/*
 * Switches the match screen between the local and remote team layouts. SelectLocal and
 * SelectRemote set Draggable.DisableAll, select the profile and show the panel. Each frame, Update
 * moves offset between 0 and 1 at two units per second, so a switch takes half a second.
 * Transition then blends six row offsets per play area and splits the row size between the two
 * areas.
 */
using privivan.MatchSupport;
using UnityEngine;

public class MatchTeamSelectionController : MonoBehaviour
{
	public TeamProfile LocalTeamProfile;
	public TeamProfile RemoteTeamProfile;

	public TeamPlayArea LocalTeamPlayArea;
	public TeamPlayArea RemoteTeamPlayArea;

	public BasicInOutAnimationController ShowHideAnimationController;
	public float[] LocalShowOffsets = new float[6];
	public float[] LocalHideOffsets = new float[6];
	public float[] RemoteShowOffsets = new float[6];
	public float[] RemoteHideOffsets = new float[6];

	public float offset = 0;
	float oOffset = -1;

	bool requiresFinish;

	void Awake()
	{
		// The panel starts hidden until a team is selected.
		ShowHideAnimationController.InitialState = InOutAnimationController.States.Hidden;
	}

	public void Select(TeamProfile profile)
	{
		if(profile == LocalTeamProfile)
			SelectLocal();
		else if(profile == RemoteTeamProfile)
			SelectRemote();
		else
			Debug.LogError("Unknown Team Profile");
	}

	public void SelectLocal()
	{
		Draggable.DisableAll = false;
		LocalTeamProfile.SelectTeam();
		ShowHideAnimationController.Show();
	}

	public void SelectRemote()
	{
		Draggable.DisableAll = true;
		RemoteTeamProfile.SelectTeam();
		ShowHideAnimationController.Show();
	}

	void Update()
	{
		// The direction is +1 while the selected team is not the local team, pushing offset toward
		// 1, and -1 otherwise.
		float localScreen = SelectedGlobals.Instance.Team != Team.Get(Team.Types.Local) ? 1 : -1;
		offset += localScreen * Time.deltaTime * 2f;
		if(offset < 0)
			offset = 0;
		if(offset > 1)
			offset = 1;
		// oOffset starts at -1, so the first frame always lays out. After that, rebuilds happen
		// only while offset is moving.
		if(offset != oOffset)
		{
			// Both calls give the same layout for a given offset, and only the from/to roles
			// differ. At offset 0 the local rows use LocalShowOffsets with a row size of 0.7, and
			// the remote rows use RemoteHideOffsets with 0.3. At offset 1 this is reversed.
			if(localScreen > 0)
				Transition(offset, LocalTeamPlayArea, RemoteTeamPlayArea, LocalShowOffsets, LocalHideOffsets, RemoteHideOffsets, RemoteShowOffsets);
			else
				Transition(1 - offset, RemoteTeamPlayArea, LocalTeamPlayArea, LocalHideOffsets, LocalShowOffsets, RemoteShowOffsets, RemoteHideOffsets);
		}

		oOffset = offset;
	}

	void Transition(float offset, TeamPlayArea from, TeamPlayArea to, float[] localOffsetsFrom, float[] localOffsetsTo, float[] remoteOffsetsFrom, float[] remoteOffsetsTo)
	{
		float anchor = Mathf.Lerp(0.3f, 0.7f, offset);
		// Both loops assume six entries in every offset array and in each RowOffsets.
		for (int i = 0; i < 6; i++)
		{
			LocalTeamPlayArea.RowOffsets[i] = Mathf.Lerp(localOffsetsFrom[i], localOffsetsTo[i], offset);
		}
		
		for (int i = 0; i < 6; i++)
		{
			RemoteTeamPlayArea.RowOffsets[i] = Mathf.Lerp(remoteOffsetsFrom[i], remoteOffsetsTo[i], offset);
		}

		to.RowSize = anchor;
		from.RowSize = 1 - anchor;

		to.RequestRebuild();
		from.RequestRebuild();

		requiresFinish = true;
	}
}
