/*
 * Enables the gyroscope and prints its attitude as Euler angles, as a raw quaternion, and relative
 * to an origin that any touch resets.
 */
using UnityEngine;

public class GyroscopeMonitor : MonoBehaviour {
	 Quaternion origin;

	void Start () {
		Input.gyro.enabled = true;

		this.origin = Input.gyro.attitude;
	}

	void Update() {
		if (Input.touchCount > 0 || this.origin == Quaternion.identity)
			this.origin = Input.gyro.attitude;

		GetComponent<UIText>().text = Input.gyro.attitude.eulerAngles.ToString() + "\n" +
			Input.gyro.attitude.ToString() + "\n" +
			(Quaternion.Inverse(this.origin) * Input.gyro.attitude).ToString();
	}
}
