// Stands in for the spline asset's SplineUtilities.SplineUtils: wraps a spline parameter into
// start..end by UnityEngine.WrapMode (Loop repeats; Once and Clamp, the modes the game uses, clamp).
using UnityEngine;
using System;

namespace SplineUtilities
{
	public static class SplineUtils
	{
		public static float WrapValue(float v, float start, float end, WrapMode wMode)
		{
			if (wMode == WrapMode.Loop)
			{
				float len = end - start;
				return start + (v - start) - len * (float)Math.Floor((v - start) / len);
			}
			return Mathf.Clamp(v, start, end);
		}
	}
}
