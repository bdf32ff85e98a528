/*
 * Popup that opens on Show and closes with a button sound.
 */
using UnityEngine;

public class DevMessage : Section
{
	public override void Show()
	{
		gameObject.SetActive(true);
	}

	public void Continue()
	{
		Audio.instance.Play(Audio.Clips.Button);
		Hide();
	}
}
