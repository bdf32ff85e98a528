using UnityEngine;

public class RateMePopup : Section {

	public override void Show()
	{
		int num = PlayerPrefs.GetInt("numRate", 0);
		if(num >= 0)
		{
			num++;
			PlayerPrefs.SetInt("numRate", num);
			if(num >= 3)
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
