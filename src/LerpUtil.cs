using UnityEngine;

/// <summary>
/// Linear interpolation for whole-number counters (ratio clamped to 0..1, as Mathf.Lerp).
/// </summary>
public static class LerpUtil
{
	public static long Lerp(float ratio, long from, long to)
	{
		ratio = Mathf.Clamp01(ratio);
		return from + (long)((to - from) * (double)ratio);
	}
}
