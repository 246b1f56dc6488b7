/*
 * Shifts the object's local position away from its start by up to ParallaxDistance. Without a
 * gyroscope the shift follows the mouse position; with one it follows the attitude's x and y
 * offset from a center that moves with the device.
 */
using UnityEngine;

public class GyroscopeParallax : MonoBehaviour {

	/// <summary>
	/// Vector2.x: Maximum tilt on the attitude's x component
	/// Vector2.y: Maximum tilt on the attitude's y component
	/// </summary>
	readonly Vector2 MaxTiltDistance = new Vector2(0.15f, 0.1f);

	readonly Vector2 ParallaxDistance = new Vector2(60, 20);

	Vector3 startPosition;
	Vector2 center;

	void Start()
	{
		startPosition = transform.localPosition;
		// Update does not run until other code re-enables this component.
		this.enabled = false;
	}

	void Update () {
		float top = 0;
		float left = 0;
		var r = GetComponent<RectTransform>();

		if (!SystemInfo.supportsGyroscope)
		{
			left = Input.mousePosition.x / Screen.width;
			top = Input.mousePosition.y / Screen.height;
		} else {
			Quaternion gyroAttitude = Input.gyro.attitude;
			Vector2 tilt = new Vector2(gyroAttitude.x, gyroAttitude.y);

			// Drag the center along when tilting past the maximum
			Vector2 diff = tilt - this.center;

			// Keeps the center within MaxTiltDistance of the tilt, e.g. center x 0 and tilt x 0.2
			// move the center to 0.05, while diff is clamped to the 0.15 limit.
			if (diff.x > MaxTiltDistance.x)
			{
				this.center.x += diff.x - MaxTiltDistance.x;
			}
			if (diff.y > MaxTiltDistance.y)
			{
				this.center.y += diff.y - MaxTiltDistance.y;
			}
			if (diff.x < -MaxTiltDistance.x)
			{
				this.center.x += diff.x + MaxTiltDistance.x;
			}
			if (diff.y < -MaxTiltDistance.y)
			{
				this.center.y += diff.y + MaxTiltDistance.y;
			}

			// clamp
			diff.x = Mathf.Clamp(diff.x, -MaxTiltDistance.x, MaxTiltDistance.x);
			diff.y = Mathf.Clamp(diff.y, -MaxTiltDistance.y, MaxTiltDistance.y);

			// Normalize
			top = diff.x / (MaxTiltDistance.x * 2);
			// Maps the clamped range to -0.5..0.5; centering then shifts it to 0..1, like the
			// mouse case.
			left = diff.y / (MaxTiltDistance.y * 2);

			// Centerize
			left += 0.5f;
			top += 0.5f;
		}

		// correct for pivot:
		left -= r.pivot.x;
		top -= r.pivot.y;

		left *= -ParallaxDistance.x;
		top *= -ParallaxDistance.y;

		Vector3 pos = startPosition;
		pos.x += left;
		pos.y += top;

		transform.localPosition = pos;
	}
}
