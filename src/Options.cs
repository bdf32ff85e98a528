/*
 * Keeps player settings in static fields, read from and written to PlayerPrefs, with booleans
 * stored as 1 or 0.
 */
using UnityEngine;

public static class Options {

	public const int maxLanguages = 8;
	public static bool music;
	public static bool sound;
	public static bool smooth;
	public static float sensitivity;
	public static int language;

	public static void Load(){
		music = PlayerPrefs.GetInt("music", 1) == 0 ? false : true;
		sound = PlayerPrefs.GetInt("sound", 1) == 0 ? false : true;
		smooth = PlayerPrefs.GetInt("smooth", 0) == 0 ? false : true;
		// A language of -1 means none has been saved. The control scheme is loaded here but not
		// written by Save; OptionsSection.ToggleMode stores it directly.
		language = PlayerPrefs.GetInt("language", -1);
		sensitivity = PlayerPrefs.GetFloat("sensitivity", 0.5f);
		Control.scheme = (Control.Scheme) PlayerPrefs.GetInt("scheme", (int) Control.scheme);
	}
	public static void Save(){
		PlayerPrefs.SetInt ("music", music ? 1 : 0);
		PlayerPrefs.SetInt("sound", sound ? 1 : 0 );
		PlayerPrefs.SetInt("smooth", smooth ? 1 : 0 );
		PlayerPrefs.SetInt("language", language);
		PlayerPrefs.SetFloat ("sensitivity", sensitivity);
	}

}
