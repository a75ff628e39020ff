using System.Collections.Generic;

public static class SelectFromDictionary<T>
{
	/// <summary>
	/// A key drawn at random with probability proportional to its weight; weights of 0 or less
	/// are never drawn. Default(T) when no weight is positive.
	/// </summary>
	public static T SelectRandomKey(Dictionary<T, float> weights)
	{
		float total = 0;
		foreach (float weight in weights.Values)
			if (weight > 0)
				total += weight;
		float roll = UnityEngine.Random.Range(0f, total);
		T last = default(T);
		foreach (KeyValuePair<T, float> entry in weights)
		{
			if (entry.Value <= 0)
				continue;
			last = entry.Key;
			if (roll < entry.Value)
				return entry.Key;
			roll -= entry.Value;
		}
		// Rounding may leave the roll just past the last weight.
		return last;
	}
}
