/*
 * Popup section where Open hides it and home, then shows pinata; Later only closes it, and Show
 * only activates the object.
 */
using UnityEngine;

public class NoPetsPopup : Section {

	public void Open(){
		Hide();
		StoreGeneral.instance.home.Hide();
		StoreGeneral.instance.pinata.Show();
		Audio.instance.Play( Audio.Clips.Button, 1.0f , 0.0f); // BUTTON SOUND.
	}


	public void Later(){
		Audio.instance.Play( Audio.Clips.Button, 1.0f , 0.0f); // BUTTON SOUND.
		Hide();
	}

	public override void Show (){
		gameObject.SetActive(true);
	}

}
