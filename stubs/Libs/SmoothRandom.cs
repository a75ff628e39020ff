// Stand-in for the standard-assets SmoothRandom script: smooth noise over Time.time.
using UnityEngine;

public static class SmoothRandom
{
	/// <summary>A value in [0, 1] that changes smoothly with time, faster for a larger speed.</summary>
	public static float Get(float speed)
	{
		float t = Time.time * speed * 0.01f;
		float sum = 0f, weight = 0f, amplitude = 1f;
		for (int octave = 0; octave < 3; octave++)
		{
			sum += amplitude * noise(t + octave * 17.3f);
			weight += amplitude;
			t *= 2f;
			amplitude *= 0.5f;
		}
		return sum / weight;
	}

	/// <summary>Value noise: lattice values eased into each other.</summary>
	private static float noise(float t)
	{
		int i = Mathf.FloorToInt(t);
		float f = t - i;
		float eased = f * f * (3f - 2f * f);
		return lattice(i) + (lattice(i + 1) - lattice(i)) * eased;
	}

	private static float lattice(int n)
	{
		unchecked
		{
			n = (n << 13) ^ n;
			return ((n * (n * n * 15731 + 789221) + 1376312589) & 0x7fffffff) / 2147483647f;
		}
	}
}
