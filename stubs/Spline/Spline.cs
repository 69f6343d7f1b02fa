// Stands in for the spline asset (SplineUtilities): a Spline's child transforms, in order, are the
// nodes of a closed loop, passed through by a Catmull-Rom curve; parameter 0..1 runs once round.
using UnityEngine;
using System;
using System.Collections.Generic;

public class Spline : MonoBehaviour
{
	List<Transform> Nodes()
	{
		List<Transform> lis = new List<Transform>();
		foreach (Transform t in transform)
			lis.Add(t);
		return lis;
	}

	// Segment i runs from node i to node i+1; u is the place within it.
	static void Segment(List<Transform> nodes, float param, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3, out float u)
	{
		int n = nodes.Count;
		float s = (param - (float)Math.Floor(param)) * n;
		int i = (int)Math.Floor(s);
		u = s - i;
		p0 = nodes[(i + n - 1) % n].position;
		p1 = nodes[i % n].position;
		p2 = nodes[(i + 1) % n].position;
		p3 = nodes[(i + 2) % n].position;
	}

	static Vector3 Position(List<Transform> nodes, float param)
	{
		Vector3 p0, p1, p2, p3;
		float u;
		Segment(nodes, param, out p0, out p1, out p2, out p3, out u);
		return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
	}

	public Vector3 GetPositionOnSpline(float param)
	{
		return Position(Nodes(), param);
	}

	// Faces along the curve, its up turned from one node's up to the next.
	public Quaternion GetOrientationOnSpline(float param)
	{
		List<Transform> nodes = Nodes();
		Vector3 p0, p1, p2, p3;
		float u;
		Segment(nodes, param, out p0, out p1, out p2, out p3, out u);
		Vector3 tangent = (p2 - p0) + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (2f * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (3f * u * u);
		int n = nodes.Count;
		int i = (int)Math.Floor((param - (float)Math.Floor(param)) * n);
		Vector3 up = Vector3.Lerp(nodes[i % n].up, nodes[(i + 1) % n].up, u);
		return Quaternion.LookRotation(tangent, up);
	}

	// Samples the loop, then halves the step round the nearest sample once per iteration.
	public float GetClosestPointParam(Vector3 point, int iterations)
	{
		List<Transform> nodes = Nodes();
		int samples = nodes.Count * 10;
		float step = 1f / samples;
		float best = 0f;
		float bestDist = float.MaxValue;
		for (int k = 0; k < samples; k++)
		{
			float d = (Position(nodes, k * step) - point).magnitude;
			if (d < bestDist)
			{
				bestDist = d;
				best = k * step;
			}
		}
		for (int k = 0; k < iterations; k++)
		{
			step *= 0.5f;
			float fBase = best;
			foreach (float t in new float[] { fBase - step, fBase + step })
			{
				float w = t - (float)Math.Floor(t);
				float d = (Position(nodes, w) - point).magnitude;
				if (d < bestDist)
				{
					bestDist = d;
					best = w;
				}
			}
		}
		return best;
	}
}
