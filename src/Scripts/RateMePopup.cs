using UnityEngine;

public class RateMePopup : Section {

	public override void Show()
	{
		int timesAsked = PlayerPrefs.GetInt("numRate", 0);
		if(timesAsked >= 0)
		{
			timesAsked++;
			PlayerPrefs.SetInt("numRate", timesAsked);
			if(timesAsked >= 3)
			{
				PlayerPrefs.SetInt("numRate", 0);
				gameObject.SetActive(true);
			}
		}
	}

	public void Later()
	{
		Hide();
	}

	public void Rate()
	{
		#if UNITY_IOS
		Application.OpenURL("itms-apps://itunes.apple.com/app/id1061332406");
		#endif
        #if UNITY_ANDROID
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sweetsins");
        #endif

		PlayerPrefs.SetInt("numRate", -1);
		Hide();
	}
}
