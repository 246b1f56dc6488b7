using System;
using UnityEngine;

/// <summary>
/// Moves current toward target under constant acceleration, arriving with zero speed, and hands
/// each new value to setValueDelegate (mode Custom) or to this transform's local position.
/// </summary>
public class UtilsVelocityEase : MonoBehaviour
{
	public enum Modes
	{
		LocalPosition,
		Custom
	}

	public Modes mode = Modes.LocalPosition;
	public float accelerate = 1000;
	public float maxSpeed = 5000;
	public Vector2 current;
	public Vector2 velocity;
	public Vector2 target;
	public object userObject;
	public Action<Vector2, object> setValueDelegate;

	public void Begin(Vector2 target, Vector2 velocity)
	{
		this.target = target;
		this.velocity = velocity;
		enabled = true;
	}

	void Update()
	{
		bool x = EaseTo(Time.deltaTime, accelerate, target.x, ref current.x, ref velocity.x);
		bool y = EaseTo(Time.deltaTime, accelerate, target.y, ref current.y, ref velocity.y);
		if (velocity.magnitude > maxSpeed)
			velocity = velocity.normalized * maxSpeed;
		if (mode == Modes.Custom)
		{
			if (setValueDelegate != null)
				setValueDelegate(current, userObject);
		}
		else
		{
			transform.localPosition = new Vector3(current.x, current.y, transform.localPosition.z);
		}
		if (x && y)
			enabled = false;
	}

	/// <summary>
	/// One step of dt: speeds toward target at acc, and brakes at acc once the stopping distance
	/// v²/2a reaches the distance left. Returns true once current has arrived.
	/// </summary>
	public static bool EaseTo(float dt, float acc, float target, ref float current, ref float velocity)
	{
		float distance = target - current;
		float dir = Mathf.Sign(distance);
		float stopping = velocity * velocity / (2 * acc);
		if (velocity * dir > 0 && stopping >= Mathf.Abs(distance))
			velocity -= dir * acc * dt;
		else
			velocity += dir * acc * dt;
		float step = velocity * dt;
		if (Mathf.Abs(distance) <= Mathf.Abs(step) || Mathf.Abs(distance) < 0.01f)
		{
			current = target;
			velocity = 0;
			return true;
		}
		current += step;
		return false;
	}
}
