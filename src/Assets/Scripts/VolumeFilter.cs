/*
 * Draws debug-menu GUI rows that change the three volume levels Audio multiplies together. Each
 * button press changes a level by 0.1, and the result is clamped between 0 and 1.
 */
using UnityEngine;

public static class VolumeFilter
{
	public static float master = 1f;
	public static float music = 1f;
	public static float sfx = 1f;

	public static void DoMenu()
	{
		master = Row(0, "Master", master);
		music = Row(1, "Music", music);
		sfx = Row(2, "Sfx", sfx);
	}

	static float Row(int _row, string _name, float _value)
	{
		float size = Screen.width / DebugMenu.sections;
		float y = Screen.height * (0.1f + 0.06f * _row);
		GUI.Label(new Rect(0, y, size * 2, Screen.height * 0.05f), _name + " " + Mathf.RoundToInt(_value * 100) + "%");
		if (GUI.Button(new Rect(size * 2, y, size, Screen.height * 0.05f), "-"))
		{
			_value -= 0.1f;
		}
		if (GUI.Button(new Rect(size * 3, y, size, Screen.height * 0.05f), "+"))
		{
			_value += 0.1f;
		}
		return Mathf.Clamp01(_value);
	}
}
