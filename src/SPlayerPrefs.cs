/*
 * Forwards int and float reads and writes, plus key checks, to Unity's PlayerPrefs with the same
 * keys and defaults, so stored values behave just as PlayerPrefs keeps them.
 */
using UnityEngine;

public static class SPlayerPrefs
{
	public static int GetInt(string _key, int _default = 0)
	{
		return PlayerPrefs.GetInt(_key, _default);
	}

	public static void SetInt(string _key, int _value)
	{
		PlayerPrefs.SetInt(_key, _value);
	}

	public static float GetFloat(string _key, float _default = 0f)
	{
		return PlayerPrefs.GetFloat(_key, _default);
	}

	public static void SetFloat(string _key, float _value)
	{
		PlayerPrefs.SetFloat(_key, _value);
	}

	public static bool HasKey(string _key)
	{
		return PlayerPrefs.HasKey(_key);
	}
}
