/*
 * Takes photos of the whole screen or of a framed region and passes the image with a localized
 * caption to an Android share intent; it also opens the game's social pages and shows a reward on
 * return. One instance registers itself in Awake. The static capture coroutines set its fotofade
 * after each shot, and Update counts that down while fading a white overlay; until it reaches
 * zero, new photo requests are ignored. Opening a page tries the app link first, waits a second,
 * and falls back to the web address unless OnApplicationPause has seen the app go to the
 * background; the later resume call shows the reward if the matching Stats flag was false before
 * the attempt.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Social sins.
/// 
/// Social stuff and image taking.
/// </summary>
public class SocialSins : MonoBehaviour {

    #region VARIABLES

    /// <summary>
    /// Set in Awake. The static coroutines reach fotofade only through this field, so it must be
    /// set before any capture runs.
    /// </summary>
    public static SocialSins instance;
    /// <summary>
    /// Seconds left on the post-capture flash. Each capture sets it to fotofadeMax, and any value
    /// above zero makes the Pic methods ignore the request.
    /// </summary>
    public float fotofade;
    private const float fotofadeMax = 2;

    /// <summary>
    /// Copies of Stats.doneTwitter and Stats.doneFacebook taken before each attempt; a reward is
    /// shown only when the copy was false. They start true, so no reward appears before a Try call.
    /// </summary>
    private bool preTwitter = true;
    private bool preFacebook = true;

    /// <summary>
    /// Lets only one page-opening flow run at a time. Each flag stays set after its coroutine ends,
    /// until the next resume clears it.
    /// </summary>
    private bool tryingFB = false;
    private bool tryingTW = false;

    /// <summary>
    /// Set by OnApplicationPause(true). The open coroutines read it one second after trying the app
    /// link to tell whether the app took over.
    /// </summary>
    private bool leftApp = false;

    #endregion VARIABLES

    #region GAMEFLOW

    private void Awake ()
	{
		instance = this;
	}

    #endregion GAMEFLOW

    #region TAKE_SCREEN

    /// <summary>
    /// Home pic.
    /// </summary>
    public void HomePic()
    {
        // The home interface is hidden so that it is left out of the shot; CaptureScreenHome shows
        // it again after reading the pixels.
        if (fotofade <= 0)
        {
            StoreGeneral.instance.home.SetInterfaceVisible(false);
            StartCoroutine(CaptureScreenHome());
        }
    }

    private void Update()
    {
        // Uses unscaled time so the flash still fades when the game's time scale is zero. Alpha is
        // fotofade over 2, so with 1 second left the overlay is at half opacity.
        if (fotofade > 0)
        {
            fotofade -= Time.unscaledDeltaTime;
            StoreGeneral.instance.transform.Find("fotofade" ).GetComponent<Image>().color = new Color(1, 1, 1, fotofade / fotofadeMax);
        }
    }

    /// <summary>
    /// Pauses the pic.
    /// </summary>
    public void PausePic()
    {
        // Captures the whole screen with the same caption as the home photo.
        if (fotofade <= 0)
            StartCoroutine(CaptureScreenPause());
    }

    /// <summary>
    /// Resultses the pic.
    /// </summary>
    public void ResultsPic(int _points)
    {
        // _points is written into the share caption.
        if (fotofade <= 0)
            StartCoroutine(CaptureScreenResults(_points));
    }

    /// <summary>
    /// Stats the pic.
    /// </summary>
    public void StatsPic()
    {
        if (fotofade <= 0)
            StartCoroutine(CaptureScreenStats());
    }

    /// <summary>
    /// Pets the pic.
    /// </summary>
    public void PetPic()
    {
        if (fotofade <= 0)
            StartCoroutine(CaptureScreenMeemo());
    }

    public void ShareText(string _text)
    {
        // Shares text only, with no image; the text fills both of the first two arguments.
        AndroidSocialGate.StartShareIntent(_text, _text, string.Empty);
    }

    /// <summary>
    /// Normals the pic.
    /// </summary>
    public void NormalPic()
    {
        if (fotofade <= 0)
            StartCoroutine(CaptureScreen());
    }

    #endregion TAKE_SCREEN

    #region ANDROID_METHODS

    /// <summary>
    /// Opens the twitter page.
    /// </summary>
    public void TryTwitter()
    {
        // The old flag is read before Stats.GiveTwitter runs, so OnApplicationPause can tell
        // whether the flag was already set before this attempt.
        preTwitter = Stats.doneTwitter;
        Stats.GiveTwitter ();

        StartCoroutine (OpenTwitterPage ());
    }

    /// <summary>
    /// Opens the facebook page.
    /// </summary>
    public void TryFacebook()
    {
        // Same ordering as TryTwitter, for the Facebook flag.
        preFacebook = Stats.doneFacebook;
        Stats.GiveFacebook ();

        StartCoroutine(OpenFacebookPage ());
    }

    /// <summary>
    /// Opens the facebook page and gets the social coroutine.
    /// </summary>
    /// <returns>The facebook page.</returns>
    IEnumerator OpenFacebookPage()
    {
        // If any open flow is running, the coroutine ends at once; by then, the Stats call in
        // TryFacebook has already run.
        if(tryingFB || tryingTW)
            yield break;
        
        tryingFB = true;
        leftApp = false;

		// After trying the app link, the coroutine gives the system one second to switch away. If
		// leftApp is still false after that, the app did not take the link, so the web page is
		// opened instead.
		Application.OpenURL ("fb://page/000000000000000");
		yield return new WaitForSeconds(1);
		
		if(!leftApp) {
			Application.OpenURL ("https://www.facebook.com/ExampleGame/");
		}
		leftApp = false;
    }

    /// <summary>
    /// Opens the twitter page.
    /// </summary>
    /// <returns>The twitter page.</returns>
    IEnumerator OpenTwitterPage()
    {
        if(tryingFB || tryingTW)
            yield break;
        
        tryingTW = true;
        leftApp = false;

		// Same fallback as the Facebook flow: app link first, then the web page if the app did not
		// go to the background within one second.
		Application.OpenURL ("twitter:///user?screen_name=ExampleGame");
		yield return new WaitForSeconds(1);
		
		if(!leftApp) {
			Application.OpenURL ("https://twitter.com/ExampleGame");
		}
		leftApp = false;
    }

    #endregion ANDROID_METHODS

    #region APPLICATION_PAUSE_EVENT

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="status">If set to <c>true</c> status.</param>
    private void OnApplicationPause(bool status)
    {
        // status is true when the app goes to the background and false when it returns. On return,
        // a reward popup appears for the attempt in progress if its earlier flag was false and the
        // network is reachable. Only one try flag can be set at a time, because each open
        // coroutine exits when either flag is set. Both flags are then cleared so the next attempt
        // can start.
        if (status)
        {
            leftApp = true;
        }else{
            if( tryingFB && !preFacebook && Application.internetReachability != NetworkReachability.NotReachable)
                StoreGeneral.instance.getGenericReward.Show(Constants.CRYSTALS_SOCIAL, GenericRewardPopup.RewardType.Stars);

            if( tryingTW && !preTwitter && Application.internetReachability != NetworkReachability.NotReachable)
                StoreGeneral.instance.getGenericReward.Show(Constants.CRYSTALS_SOCIAL, GenericRewardPopup.RewardType.Stars);

            tryingFB = false;
            tryingTW = false;
        }
    }

    #endregion APPLICATION_PAUSE_EVENT
   
    #region CAPTURE_BUTTONS_IN_SCREEN

    /// <summary>
    /// Captures the screen home.
    /// </summary>
    static IEnumerator CaptureScreenHome()
    {
        Debug.Log("CAPTURING SCREEN...");
		// The frame object holds the markers b1 and b2. It is shown, and the coroutine waits for
		// the end of the frame so the frame is drawn before ReadPixels copies from the screen.
		StoreGeneral.instance.transform.Find("fotoframe_home" ).gameObject.SetActive(true);

		yield return new WaitForEndOfFrame();

		// b1 marks the top-left corner and b2 the bottom-right; screen y grows upward, so the read
		// rectangle starts at (sc1.x, sc2.y). For example, markers at (100, 900) and (600, 400)
		// give a 500 × 500 capture starting at (100, 400).
		Vector3 sc1 = Camera.main.WorldToScreenPoint(StoreGeneral.instance.transform.Find("fotoframe_home/b1").position );
		Vector3 sc2 = Camera.main.WorldToScreenPoint(StoreGeneral.instance.transform.Find("fotoframe_home/b2").position );
		
		int width = Mathf.RoundToInt( sc2.x - sc1.x );
		int height = Mathf.RoundToInt( sc1.y - sc2.y );

		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.filterMode = FilterMode.Point;
		tex.ReadPixels(new Rect(sc1.x, sc2.y, width, height), 0, 0);
		tex.Apply();

		// Starting the flash here makes every Pic method ignore new requests for the next two
		// seconds.
		instance.fotofade = fotofadeMax;
		byte[] png = tex.EncodeToPNG( );

		string bytesString = System.Convert.ToBase64String(png);

        StoreGeneral.instance.home.SetInterfaceVisible(true);

        // {0} takes the current character's name. {1} takes a phrase with the pet's name, or
        // nothing when PetStats.pet is -1.
        string caption = Localization.GetText(L.HOMEFOTOFACE, false);
        caption = caption.Replace("{0}", Localization.GetText(L.CHARACTER + (int)Home.character, false));

        string petCaption = string.Empty;
        if(PetStats.pet != -1) {
            petCaption = " " + Localization.GetText(L.MEEMOSHASMEEMO, false) + " " + PetStats.GetName(PetStats.pet);
        }

        caption = caption.Replace("{1}", petCaption);
		// The frame is hidden again after the pixels are read, so it appears only in the shot.
		StoreGeneral.instance.transform.Find("fotoframe_home" ).gameObject.SetActive(false);

		Audio.instance.Play (Audio.Clips.Photo, 1, 0);
        AndroidSocialGate.StartShareIntent(caption, caption, tex, string.Empty);
    }

    /// <summary>
    /// Captures the screen meemo.
    /// </summary>
    /// <returns>The screen meemo.</returns>
    static IEnumerator CaptureScreenMeemo()
    {
        Debug.Log("CAPTURING SCREEN...");
        // Two frames are shown: one on the meemos camera's canvas and one under StoreGeneral. The
        // region is measured from the second, and both are hidden after the capture.
        StoreGeneral.instance.meemos.camera.transform.Find("Canvas/fotoframe_meemo").gameObject.SetActive(true);

        StoreGeneral.instance.transform.Find("fotoframe_meemo" ).gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();

        Vector3 sc1 = Camera.main.WorldToScreenPoint(StoreGeneral.instance.transform.Find("fotoframe_meemo/b1").position );
        Vector3 sc2 = Camera.main.WorldToScreenPoint(StoreGeneral.instance.transform.Find("fotoframe_meemo/b2").position );

        int width = Mathf.RoundToInt( sc2.x - sc1.x );
        int height = Mathf.RoundToInt( sc1.y - sc2.y );

        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.filterMode = FilterMode.Point;
        tex.ReadPixels(new Rect(sc1.x, sc2.y, width, height), 0, 0);
        tex.Apply();

        instance.fotofade = fotofadeMax;

        string caption = Localization.GetText(L.PETFOTOFACE, false);

        StoreGeneral.instance.transform.Find("fotoframe_meemo" ).gameObject.SetActive(false);
        StoreGeneral.instance.meemos.camera.transform.Find("Canvas/fotoframe_meemo").gameObject.SetActive(false);

        Audio.instance.Play (Audio.Clips.Photo, 1, 0);
        AndroidSocialGate.StartShareIntent(caption, caption, tex, string.Empty);
    }

    /// <summary>
    /// Captures the screen stats.
    /// </summary>
    static IEnumerator CaptureScreenStats()
    {
        Debug.Log("CAPTURING SCREEN...");
        // Same framed capture as the home photo, but with no interface hiding, no point filtering
        // and a fixed caption.
        StoreGeneral.instance.transform.Find("fotoframe_stats" ).gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();

        Vector3 sc1 = Camera.main.WorldToScreenPoint(StoreGeneral.instance.transform.Find("fotoframe_stats/b1").position );
        Vector3 sc2 = Camera.main.WorldToScreenPoint(StoreGeneral.instance.transform.Find("fotoframe_stats/b2").position );

        int width = Mathf.RoundToInt( sc2.x - sc1.x );
        int height = Mathf.RoundToInt( sc1.y - sc2.y );

        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(sc1.x, sc2.y, width, height), 0, 0);
        tex.Apply();

        instance.fotofade = fotofadeMax;

        string caption = Localization.GetText(L.STATSFOTOFACE, false);

        StoreGeneral.instance.transform.Find("fotoframe_stats" ).gameObject.SetActive(false);

        Audio.instance.Play (Audio.Clips.Photo, 1, 0);
        AndroidSocialGate.StartShareIntent(caption, caption, tex, string.Empty);
    }

    /// <summary>
    /// Captures the screen results.
    /// </summary>
    /// <returns>The screen results.</returns>
    static IEnumerator CaptureScreenResults(int _points)
    {
        Debug.Log("CAPTURING SCREEN...");
        // Same framed capture, measured from the results frame; the results screen's UnShare is
        // called once the frame is hidden.
        StoreGeneral.instance.transform.Find("fotoframe_results" ).gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();

        Vector3 sc1 = Camera.main.WorldToScreenPoint(StoreGeneral.instance.transform.Find("fotoframe_results/b1").position );
        Vector3 sc2 = Camera.main.WorldToScreenPoint(StoreGeneral.instance.transform.Find("fotoframe_results/b2").position );

        int width = Mathf.RoundToInt( sc2.x - sc1.x );
        int height = Mathf.RoundToInt( sc1.y - sc2.y );

        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(sc1.x, sc2.y, width, height), 0, 0);
        tex.Apply();

        instance.fotofade = fotofadeMax;
        // {0} in the localized text is replaced by the score passed to ResultsPic.
        string caption = Localization.GetText(267, false).Replace("{0}", _points.ToString());
        StoreGeneral.instance.transform.Find("fotoframe_results" ).gameObject.SetActive(false);
        StoreGeneral.instance.results.UnShare();

        Audio.instance.Play (Audio.Clips.Photo, 1, 0);
        AndroidSocialGate.StartShareIntent(caption, caption, tex, string.Empty);
    }

    #endregion CAPTURE_BUTTONS_IN_SCREEN

    #region CAPTURE_SCREEN

    /// <summary>
    /// Captures the screen pause.
    /// </summary>
    static IEnumerator CaptureScreenPause()
    {
        Debug.Log("CAPTURING SCREEN...");
        // No frame is shown; the whole screen is read once the frame has finished drawing, and the
        // caption is built as for the home photo.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0,0, width, height), 0, 0);
        tex.Apply();

        instance.fotofade = fotofadeMax;

        string caption = Localization.GetText(L.HOMEFOTOFACE, false);
        caption = caption.Replace("{0}", Localization.GetText(L.CHARACTER + (int)Home.character, false));

        string petCaption = string.Empty;
        if(PetStats.pet != -1) {
            petCaption = " " + Localization.GetText(L.MEEMOSHASMEEMO, false) + " " + PetStats.GetName(PetStats.pet);
        }

        caption = caption.Replace("{1}", petCaption);


        // The pause interface is made visible again after the shot; PausePic itself does not hide
        // it.
        StoreGeneral.instance.pause.SetInterfaceVisible(true);

        Audio.instance.Play (Audio.Clips.Photo, 1, 0);
        AndroidSocialGate.StartShareIntent(caption, caption, tex, string.Empty);
    }

    /// <summary>
    /// Captures the screen.
    /// </summary>
    static IEnumerator CaptureScreen()
    {
        Debug.Log("CAPTURING SCREEN...");
        // Whole-screen capture, shared with an empty caption and empty text.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0,0, width, height), 0, 0);
        tex.Apply();

        Audio.instance.Play (Audio.Clips.Photo, 1, 0);
        instance.fotofade = fotofadeMax;
        AndroidSocialGate.StartShareIntent(string.Empty, string.Empty, tex, string.Empty);
    }

    #endregion CAPTURE_SCREEN
}
