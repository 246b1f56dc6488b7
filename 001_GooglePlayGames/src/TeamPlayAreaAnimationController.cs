/*
 * Tilts the local and remote pitch views between a flat view and a view tilted 74 degrees, and any
 * key press reverses the direction. GoTo2D and GoTo3D set the direction and snapshot the
 * PlayerCard children of both areas. LateUpdate then moves a 0..1 offset over 1.5 seconds.
 * Transition eases that offset and applies the camera and stadium positions, the fog, the rotation
 * and the card fading.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class TeamPlayAreaAnimationController : MonoBehaviour
{
	public TeamPlayArea LocalTeamPlayArea;
	public TeamPlayArea RemoteTeamPlayArea;
	public Camera Camera;
	public Image Stadium;
	public Image Fog;

	private const float TimeTaken = 1.5f;
	/// <summary>
	/// Equals 1 / TimeTaken; a 0.15 s frame advances the offset by 0.1.
	/// </summary>
	private const float InverseTimeTaken = 2f / 3f;

	private float CurrentOffset = 0f;
	private float CurrentDirection = 0f;

	private bool isMoving = false;

	private readonly Quaternion _2DRotation = Quaternion.Euler(0f, 0f, 0f);
	private readonly Quaternion _3DRotation = Quaternion.Euler(74f, 0f, 0f);
	private readonly Quaternion _Child2DRotation = Quaternion.Euler(0f, 0f, 0f);
	/// <summary>
	/// The opposite angle to the 74-degree tilt applied to this object.
	/// </summary>
	private readonly Quaternion _Child3DRotation = Quaternion.Euler(-74f, 0f, 0f);

	private readonly Vector3 _2DCameraPosition = new Vector3(0f, 50f, -960f);
	private readonly Vector3 _3DCameraPosition = new Vector3(0f, 140f, -960f);

	private readonly Vector3 _2DStadiumPosition = new Vector3(0f, -115f, 0f);
	private readonly Vector3 _3DStadiumPosition = new Vector3(0f, 35f, 0f);

	private List<PlayerCard> localChildren = new List<PlayerCard>();
	private List<PlayerCard> remoteChildren = new List<PlayerCard>();

	void Awake()
	{
		GoTo2D();
		// Applies the flat state at once, so the first frame does not start from whatever the
		// scene had; LateUpdate then clamps the offset at 0 and stops.
		Transition(CurrentOffset);
	}

	public void GoTo2D()
	{
		CurrentDirection = -1f;
		isMoving = true;

		localChildren.Clear();
		remoteChildren.Clear();

		// Cards are collected once per toggle; cards added later are not rotated or faded until
		// the next toggle.
		LocalTeamPlayArea.GetComponentsInChildren<PlayerCard>(localChildren);
		RemoteTeamPlayArea.GetComponentsInChildren<PlayerCard>(remoteChildren);
	}

	public void GoTo3D()
	{
		CurrentDirection = 1f;
		isMoving = true;

		localChildren.Clear();
		remoteChildren.Clear();

		LocalTeamPlayArea.GetComponentsInChildren<PlayerCard>(localChildren);
		RemoteTeamPlayArea.GetComponentsInChildren<PlayerCard>(remoteChildren);
	}

	void LateUpdate()
	{
		if (Input.anyKeyDown)
		{
			if (CurrentDirection > 0)
			{
				GoTo2D();
			}
			else
			{
				GoTo3D();
			}
		}

		if (!isMoving) return;

		CurrentOffset += CurrentDirection * Time.deltaTime * InverseTimeTaken;
		// Clamping at either end stops the motion, so Transition is not called again until the
		// next toggle.
		if (CurrentOffset <= 0f)
		{
			CurrentOffset = 0f;
			isMoving = false;
		}
		else if (CurrentOffset >= 1f)
		{
			CurrentOffset = 1f;
			isMoving = false;
		}

		Transition(CurrentOffset);
	}

	private void Transition(float offset)
	{
		// Eases in and out: a linear offset of 0.5 stays 0.5, while 0.25 becomes about 0.16.
		offset = Mathf.SmoothStep(0f, 1f, offset);

		float alpha = 1f - offset;

		if (Camera != null)
		{
			Vector3 position_3d = Vector3.Lerp(_2DCameraPosition, _3DCameraPosition, offset);
			Camera.transform.localPosition = position_3d;
		}

		if (Stadium != null)
		{
			Vector3 stadium_pos = Vector3.Lerp(_2DStadiumPosition, _3DStadiumPosition, offset);

			Stadium.transform.localPosition = stadium_pos;
		}

		if (Fog != null)
		{
			// The fog is 0.9 opaque in the flat view and fades to clear in the 3D view.
			Fog.color = new Color(Fog.color.r, Fog.color.g, Fog.color.b, Mathf.Lerp(0f, 0.9f, alpha));
		}

		// rotate team local play area
		Quaternion local_rot = Quaternion.Slerp(_2DRotation, _3DRotation, offset);
		transform.localRotation = local_rot;

		// rotate all cards
		Quaternion rot2D = Quaternion.Slerp(_Child2DRotation, _Child3DRotation, offset);

		for (int i = 0; i < localChildren.Count; i++)
		{
			// Only cards that sit directly under the play area get the counter-rotation; nested
			// cards are skipped but still faded.
			if (localChildren[i].transform.parent == LocalTeamPlayArea.transform)
			{
				localChildren[i].transform.localRotation = rot2D;
			}

			localChildren[i].TacticsBackgroundGroup.alpha = alpha;
			localChildren[i].TacticsForegroundGroup.alpha = alpha;
		}

		for (int i = 0; i < remoteChildren.Count; i++)
		{
			if (remoteChildren[i].transform.parent == RemoteTeamPlayArea.transform)
			{
				remoteChildren[i].transform.localRotation = rot2D;
			}

			remoteChildren[i].TacticsBackgroundGroup.alpha = alpha;
			remoteChildren[i].TacticsForegroundGroup.alpha = alpha;
		}
	}
}
