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
	static void Segment(List<Transform> nodes, float param, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3, out float u, out int i)
	{
		int n = nodes.Count;
		float s = (param - (float)Math.Floor(param)) * n;
		i = (int)Math.Floor(s);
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
		int i;
		Segment(nodes, param, out p0, out p1, out p2, out p3, out u, out i);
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
		int i;
		Segment(nodes, param, out p0, out p1, out p2, out p3, out u, out i);
		Vector3 tangent = (p2 - p0) + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (2f * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (3f * u * u);
		int n = nodes.Count;
		Vector3 up = Vector3.Lerp(nodes[i % n].up, nodes[(i + 1) % n].up, u);
		return Quaternion.LookRotation(tangent, up);
	}

	// Samples the loop, then, once per iteration, samples a fifth as finely round the nearest.
	public float GetClosestPointParam(Vector3 point, int iterations)
	{
		List<Transform> nodes = Nodes();
		float step = 1f / (nodes.Count * 10);
		float best = 0f;
		float bestDist = float.MaxValue;
		Nearest(nodes, point, 0f, step, nodes.Count * 10, ref best, ref bestDist);
		for (int k = 0; k < iterations; k++)
		{
			Nearest(nodes, point, best - step, step / 5f, 11, ref best, ref bestDist);
			step /= 5f;
		}
		return best;
	}

	static void Nearest(List<Transform> nodes, Vector3 point, float from, float step, int count, ref float best, ref float bestDist)
	{
		for (int k = 0; k < count; k++)
		{
			float t = from + k * step;
			t -= (float)Math.Floor(t);
			float d = (Position(nodes, t) - point).magnitude;
			if (d < bestDist)
			{
				bestDist = d;
				best = t;
			}
		}
	}
}
