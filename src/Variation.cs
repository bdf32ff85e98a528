/*
 * Returns evenly spaced values from `from` to `to` in a repeating cycle of param steps; with param
 * at most 1 it always returns from.
 */
using UnityEngine;

public class Variation
{
	public static Variation soul;

	float from;
	float to;
	int index;
	int param = 1;

	public Variation(float _from, float _to)
	{
		from = _from;
		to = _to;
	}

	public void SetIndex(int _index)
	{
		index = _index;
	}

	public void SetParam(int _param)
	{
		param = _param;
	}

	public float Next()
	{
		// Example: from 0, to 1, param 3 gives 0, 0.5, 1, then 0 again.
		float value = param > 1 ? Mathf.Lerp(from, to, index / (float)(param - 1)) : from;
		index = (index + 1) % Mathf.Max(param, 1);
		return value;
	}
}
