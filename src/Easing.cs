/*
 * Maps progress k from 0 to 1 onto an eased value that starts at 0 and ends at 1, with in, out and
 * in-out forms.
 */
using UnityEngine;

/// <summary>
/// The easing curves of the animations, over 0 to 1; each ends at exactly 1.
/// </summary>
public static class Easing
{
	public static class Back
	{
		public static float InOut(float k)
		{
			// The back overshoot scaled by 1.525, so the curve dips below 0 early and passes 1
			// late; at k = 1 it gives 0.5 × (0 + 2) = 1.
			float s = 1.70158f * 1.525f;
			if ((k *= 2f) < 1f) return 0.5f * (k * k * ((s + 1f) * k - s));
			return 0.5f * ((k -= 2f) * k * ((s + 1f) * k + s) + 2f);
		}
	}

	public static class Cubic
	{
		public static float In(float k) { return k * k * k; }
		public static float Out(float k) { return 1f + ((k -= 1f) * k * k); }

		public static float InOut(float k)
		{
			// k is doubled. At k = 0.5 the second branch gives 0.5 × ((−1)³ + 2) = 0.5, which
			// meets the first half.
			if ((k *= 2f) < 1f) return 0.5f * k * k * k;
			return 0.5f * ((k -= 2f) * k * k + 2f);
		}
	}

	public static class Quartic
	{
		public static float In(float k) { return k * k * k * k; }
		public static float Out(float k) { return 1f - ((k -= 1f) * k * k * k); }
	}

	public static class Quintic
	{
		public static float In(float k) { return k * k * k * k * k; }
		public static float Out(float k) { return 1f + ((k -= 1f) * k * k * k * k); }
	}

	public static class Exponential
	{
		/// <summary>
		/// Without the guard, 1024^−1 would return about 0.001 at k = 0.
		/// </summary>
		public static float In(float k) { return k == 0f ? 0f : Mathf.Pow(1024f, k - 1f); }
		/// <summary>
		/// The guard returns exactly 1, where 2^−10 would leave about 0.999.
		/// </summary>
		public static float Out(float k) { return k == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * k); }
	}
}
