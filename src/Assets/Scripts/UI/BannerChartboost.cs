using UnityEngine;

#if UNITY_IOS || UNITY_ANDROID
using ChartboostSDK;
#endif

public class BannerChartboost : MonoBehaviour {
	#region static
	public static BannerChartboost instance;
	public static bool initialised = false;
	#endregion
	#region public variables
	public bool error;
	#endregion

	#region private variables
	private const float maxtime = 60f;
	private bool onVideo;
	private float time;
	private bool videoOK;
	#endregion

#if UNITY_IOS || UNITY_ANDROID
	public bool videoDisponible {
		get { return Chartboost.hasRewardedVideo(CBLocation.Default); }
		set {}
	}

	public bool interstitialDisponible {
		get { return Chartboost.hasInterstitial(CBLocation.Default); }
		set {}
	}

	private void Start () {
		instance = this;
		time = maxtime;

		Chartboost.cacheRewardedVideo(CBLocation.Default);
		Chartboost.cacheInterstitial(CBLocation.Default);
		SetListeners();
	}
	
	private void Update () {
		time -= Time.deltaTime;
		if (time <= 0) {
			time = maxtime;
			HandleError();
		}
	}

	private void HandleError() {
		if (!videoDisponible && !onVideo) {
		}
	}
	
	private void VideoOK() {
		videoOK = true;
	}

	// Listeners
	private void SetListeners() {
		Chartboost.didDismissRewardedVideo += VideoNoVisto;
		Chartboost.didCompleteRewardedVideo += VideoVisto; 
	}
	
	public void VideoVisto(CBLocation _location, int _reward){
		VideoOK();
	}

	public void VideoNoVisto(CBLocation _location){
		if (videoOK) Publi.Return();
		videoOK = false;
		Time.timeScale = 1f;
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		onVideo = false;
	}

	#region publi
	public void VerVideo() {
		videoOK = false;
		onVideo = true;
		videoDisponible = false;
		ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
	}
	
	public void VerInterstitial() {
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
	}
	#endregion
	#endif
	
	public void OnGUI() {
		float py = 0.1f;
		
		float px = 0f;
		float swp = Screen.width / 5;
		float sqp = 0 * Screen.width / 5;

		#region DEBUG
		if (DebugMenu.mode == DebugMenu.Mode.Publi) {

			#if UNITY_IOS || UNITY_ANDROID
			if (first) {
				first = false;
				rewardedReady = videoDisponible;
			}
			GUI.Label(new Rect(0, Screen.height * py, Screen.width / 5, Screen.height * 0.025f), "CHARTBOOST");
			py += 0.025f;
			if (GUI.Button(new Rect(0, Screen.height * py, Screen.width / 5, Screen.width / 5), "Cache video\n" + rewardedReady.ToString())) {
				Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
				rewardedReady = ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default);
			}
			
			px += 0.2f;
			if (GUI.Button(new Rect(sqp, py * Screen.height + px * Screen.width, swp, swp), "Interstitial\n" + interstitialDisponible.ToString())) {
				Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
			}
			#endif
		}
		#endregion
	}


private			bool first = true;

private			bool rewardedReady;
}
