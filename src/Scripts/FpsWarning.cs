/*
 * One-time frame-rate warning: Show marks it seen in stats and prefs, and Smooth saves the smooth
 * option before closing.
 */
using UnityEngine;

public class FpsWarning : Section
{
	public override void Show()
	{
		Stats.fpsWarned = true;
		SPlayerPrefs.SetInt("fpsWarned", 1);
		gameObject.SetActive(true);
	}

	public void Smooth()
	{
		Options.smooth = true;
		Options.Save();
		Continue();
	}

	public void Continue()
	{
		Audio.instance.Play(Audio.Clips.Button);
		Hide();
	}
}
