using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a cubic Bezier curve through each of its LineRenderers; Refresh after changing Bezier.
/// Tangents are relative to their end points.
/// </summary>
public class CubicBezierRenderer : MonoBehaviour
{
	[Serializable]
	public class Curve
	{
		public Vector3 Start;
		public Vector3 End;
		public Vector3 StartTangent;
		public Vector3 EndTangent;

		public Vector3 Evaluate(float t)
		{
			Vector3 p1 = Start + StartTangent;
			Vector3 p2 = End - EndTangent;
			float u = 1 - t;
			return u * u * u * Start + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * End;
		}
	}

	public Curve Bezier = new Curve();
	public List<LineRenderer> LineRenderers = new List<LineRenderer>();
	public bool WorldSpace;
	const int Segments = 20;

	public void Refresh()
	{
		Vector3[] points = new Vector3[Segments + 1];
		for (int i = 0; i <= Segments; i++)
			points[i] = Bezier.Evaluate((float)i / Segments);
		foreach (LineRenderer line in LineRenderers)
		{
			line.useWorldSpace = WorldSpace;
			line.positionCount = points.Length;
			line.SetPositions(points);
		}
	}
}
