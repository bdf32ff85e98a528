using UnityEngine;

public class BannerUnity : MonoBehaviour {
	#region static
	public static BannerUnity instance;
	public static bool initialised = false;
	#endregion
	#region public variables
	public bool error;
	#endregion

	#region private variables
	private bool onVideo;

	private bool videoOK;
	#endregion


	public bool videoDisponible {
		get { return UnityEngine.Advertisements.Advertisement.isReady(); }
		set {}
	}


	void Awake () {
		instance = this;
	}
	// Use this for initialization
	void Start () {

		// UNITY ADS
		if (UnityEngine.Advertisements.Advertisement.isSupported) {
			UnityEngine.Advertisements.Advertisement.allowPrecache = true;
			#if UNITY_IOS
			UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_IOS_GAME_ID", false);
			#endif
			#if UNITY_ANDROID
			UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_ANDROID_GAME_ID", false);
			#endif
		} else {
			Debug.Log("UnityAds: Platform not supported");
		}
	}
	
	private void VideoOK() {
		videoOK = true;
	}
	
	#region callback
	public void VideoVisto() {
		VideoOK();
		FinVisto();
	}

	public void FinVisto(){
		if (videoOK) Publi.Return();
		videoOK = false;
		Time.timeScale = 1f;
		onVideo = false;
	}
	#endregion
	#region publi
	public void VerVideo() {
		videoOK = false;
		onVideo = true;
		videoDisponible = false;
		UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
		options.pause = false;
		options.resultCallback = (UnityEngine.Advertisements.ShowResult result) => {
			Debug.Log("Callback video Unity " + result.ToString());
			if (result == UnityEngine.Advertisements.ShowResult.Finished) {
				VideoVisto();
			} else {
				FinVisto();
			}
		};
		UnityEngine.Advertisements.Advertisement.Show(null, options);
	}
	#endregion

	
	public void OnGUI() {
		float py = 0.1f;
		
		float sqp = 3 * Screen.width / 5;

		#region DEBUG
		if (DebugMenu.mode == DebugMenu.Mode.Publi) {
			
			#if UNITY_IOS || UNITY_ANDROID
			GUI.Label(new Rect(sqp, Screen.height * py, Screen.width / 5, Screen.height * 0.025f), "UNITY");
			py += 0.025f;
			if (GUI.Button(new Rect(sqp, Screen.height * py, Screen.width / 5, Screen.width / 5), "Video Ready\n" + videoDisponible.ToString())) {
				if (UnityEngine.Advertisements.Advertisement.isSupported) {
					UnityEngine.Advertisements.Advertisement.allowPrecache = true;
					#if UNITY_IOS
					UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_DEBUG_GAME_ID", false);
					#endif
					#if UNITY_ANDROID
					UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_DEBUG_GAME_ID", false);
					#endif
				} else {
					Debug.Log("Platform not supported");
				}
			}
			#endif
		}
		#endregion
	}
}
