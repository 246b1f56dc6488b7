/*
 * Scales camera framing with the screen aspect, in the editor as well as at runtime. Update
 * notices an aspect change. Calculate clamps the aspect into the minAspect to maxAspect range and
 * interpolates a scale from it. That scale sets the orthographic size and multiplies the
 * perspective camera's reference z distance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MatchCameraSize : MonoBehaviour
{
	public Camera orthoCamera;
	public float orthoRef;
	public Camera perspCamera;
	public Vector3 perspRef;

	//  Assume graphics designed for 4:3 (iPad2) but most modern ratios 5:3 to 19.5:9
	public float minAspect = 4.0f/3.0f;
	public float minAspectsScale = 1.0f;
	public float maxAspect = 3.0f/2.0f;
	public float maxAspectsScale = 1.0f;

	// internals
	private float scale = 1.0f;
	private float lastAspect = 4.0f/3.0f;

	private void Update()
	{
		float aspect = 4.0f/3.0f;
		if (perspCamera)
		{
			aspect = perspCamera.aspect;
		}
		else if (orthoCamera)
		{
			aspect = orthoCamera.aspect;
		}
		if (aspect != lastAspect)
		{
			lastAspect = aspect;
			Calculate();
		}
	}

	void Start()
	{
		// Calculate is called directly because Update skips it when the aspect still equals the
		// starting 4:3.
		Update();
		Calculate();
	}

	void OnValidate()
	{
		Update();
		Calculate();
	}

	void Calculate()
	{
		float aspect = lastAspect;
		if (aspect < minAspect)
		{
			aspect = minAspect;
		}
		else if (aspect > maxAspect)
		{
			aspect = maxAspect;
		}

		// With the default 4:3 to 3:2 range, an aspect of 1.4 gives (1.4 - 1.333) / 0.167, about
		// 0.4 of the way between the two scales.
		float normAspect = (aspect - minAspect) / (maxAspect - minAspect);
		scale = Mathf.Lerp(minAspectsScale, maxAspectsScale, normAspect);

		if (orthoCamera)
		{
			orthoCamera.orthographicSize = orthoRef * scale;
		}

		if (perspCamera)
		{
			Vector3 newPos = perspRef;
			newPos.z = newPos.z * scale;
			perspCamera.transform.localPosition = newPos;
		}
	}
}
