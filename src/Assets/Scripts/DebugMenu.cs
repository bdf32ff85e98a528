/*
 * Draws an immediate-mode debug overlay whose tabs are chosen by the static mode field, and turns
 * off the scene's EventSystem while any tab is open so the game's own UI stops taking input. OnGUI
 * draws the tab bar and then calls every column method. Each column method returns at once unless
 * mode matches its tab, so Cheats shows four columns and Publi shows two. All columns share one
 * layout: a label at 10% of screen height, then square buttons a fifth of the screen wide, stacked
 * downward.
 */
using UnityEngine;
using System.Collections;

public class DebugMenu : MonoBehaviour {
	/// <summary>
	/// Values 0 to 4 match the indices of the tab captions in OnGUI, so a clicked index is cast
	/// straight to a Mode, and index 4, "Close", becomes Disabled.
	/// </summary>
	public enum Mode {
		Audio		= 0,
		Publi		= 1,
		Console		= 2,
		Cheats		= 3,
		Disabled	= 4
	}
	/// <summary>
	/// Number of columns the screen width is split into; every button and label is Screen.width /
	/// sections wide.
	/// </summary>
	public const int sections = 5;
	public static DebugMenu instance;
	public static Mode mode = Mode.Disabled;
	private GameObject eventSystem;
	/// <summary>
	/// Arms the two-step Clean All button: the first click sets it, and the second wipes data and
	/// clears it.
	/// </summary>
	private bool sure;
	public static bool inmortal;
	void Awake(){
		instance = this;

	}
	void Update () {
		// The EventSystem is looked up once and cached; SetActive is called only when its state
		// differs from mode == Disabled, so it is active exactly while the menu is closed.
		if (eventSystem == null) {
			eventSystem = GameObject.Find ("EventSystem");
		}
		if(eventSystem.activeSelf != (mode == Mode.Disabled)){
			eventSystem.SetActive(mode == Mode.Disabled);
		}
	
	}
	void OnGUI(){

		if (mode == Mode.Disabled) {
			// When closed, only a square button in the top-right corner, 5% of the width on each
			// side, is drawn, and clicking it opens the Audio tab.
			if (GUI.Button (new Rect (Screen.width * 0.95f, 0, Screen.width * 0.05f, Screen.width * 0.05f), string.Empty)) {
				mode = Mode.Audio;
			}
		} else {
		
			GUI.Label(new Rect(0,0,Screen.width, Screen.height*0.05f), LevelSystem.instance.greenFireEnemies.ToString ());
		
			string[] options = new string[]{"Audio","Publi","Console","Cheats","Close"};
			// Tab bar of five buttons side by side at 2.5% of screen height; on a 1080-pixel-wide
			// screen each one is 216 pixels wide.
			for(int c = 0; c < options.Length; c++) {
				if (GUI.Button (new Rect (c*Screen.width / sections, Screen.height*0.025f, Screen.width / sections, Screen.height*0.05f), options[c])) {
					mode = (Mode)c;
				}
			}
		}

		// Each menu method checks mode itself, so all of them are called on every OnGUI pass and
		// only the matching ones draw.
		ResourcesMenu ();
		CleanMenu ();
		GeneralPubli ();
		SocialMenu ();
		TweakMenu ();
		UberMenu ();

		if (mode == Mode.Audio) {
			VolumeFilter.DoMenu();
		}

	}
	private void GeneralPubli(){
		if (mode == Mode.Publi) {

			float pos = 0.1f;
			float offset = 0.0f;
			float size = Screen.width / sections;
			
			// Publi tab, column 3: the same x as UberMenu, which draws only under Cheats, so the
			// two never overlap.
			float xpos = 3 * Screen.width / sections;
			GUI.Label(new Rect(xpos,Screen.height*pos,Screen.width / sections, Screen.height*0.025f), "General");
			pos += 0.025f;

			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "PlaceHolder")) {

			}
		}
	}
	private void SocialMenu(){
		if (mode == Mode.Publi) {
			
			float pos = 0.1f;
			float offset = 0.0f;
			float size = Screen.width / sections;
			
			float xpos = 4 * Screen.width / sections;
			GUI.Label(new Rect(xpos,Screen.height*pos,Screen.width / sections, Screen.height*0.025f), "SOCIAL");
			pos += 0.025f;
			
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Share Text")) {

				// Starts a text share through AndroidSocialGate with a fixed placeholder title and
				// description.
				AndroidSocialGate.StartShareIntent("title", "desc", string.Empty);

			}
		}
	}
	private void ResourcesMenu(){
		if (mode == Mode.Cheats) {
		
			// pos is a fraction of screen height and offset a fraction of screen width. Because
			// size is also width / 5, each 0.2 step of offset moves the next button down exactly
			// one button height, for example 216 pixels on a 1080-wide screen.
			float pos = 0.1f;
			float offset = 0.0f;
			float size = Screen.width / sections;
			
			float xpos = 0 * Screen.width / sections;
			GUI.Label(new Rect(xpos,Screen.height*pos,Screen.width / sections, Screen.height*0.025f), "RESOURCES");
			pos += 0.025f;
			
			// Captions show the current count on a second line, read fresh on every OnGUI pass.
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "+100 Souls\n"+Stats.souls.ToString())){
				Stats.AddSouls(100);

			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "+1000 Souls\n"+Stats.souls.ToString())){
				Stats.AddSouls(1000);
				
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "+10000 Souls\n"+Stats.souls.ToString())){
				Stats.AddSouls(10000);
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "+1 Feather\n"+Stats.feathers.ToString())){
				Stats.AddFeathers(1);
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "+10 Feathers\n"+Stats.feathers.ToString())){
				Stats.AddFeathers(10);
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "+1 Piñata\n"+Stats.pinatas.ToString())){
				Stats.AddPinata(1);
			}
		}
	}

	private void CleanMenu(){
		if (mode == Mode.Cheats) {

			float pos = 0.1f;
			float offset = 0.0f;
			float size = Screen.width / sections;

			float xpos = 1 * Screen.width / sections;
			GUI.Label(new Rect(xpos,Screen.height*pos,Screen.width / sections, Screen.height*0.025f), "CLEAN");
			pos += 0.025f;
			
			// The caption reads True while the "tutorial" key is 0, which is also the default when
			// the key is absent; a click flips the key between 0 and 1.
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Tutorial\n"+(PlayerPrefs.GetInt("tutorial",0)==0).ToString())){
				if(PlayerPrefs.GetInt("tutorial",0) == 0){
					PlayerPrefs.SetInt("tutorial",1);
				}else{
					PlayerPrefs.SetInt("tutorial",0);
				}
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "0 Souls\n"+Stats.souls.ToString())){
				// Clears a resource by adding its negated current value, so it ends at 0 through
				// the normal Add path.
				Stats.AddSouls(-1*Stats.souls);
				
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "0 Feathers\n"+ Stats.feathers.ToString())){
				Stats.AddFeathers(-1*Stats.feathers);
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "0 Piñatas\n"+ Stats.pinatas.ToString())){
				Stats.AddPinata(-1*Stats.pinatas);
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Erase Pets\n"+ PetStats.GetAvailablePets().Length.ToString())){

				// Resets the keys "pet0" to "pet{petNum-1}" in SPlayerPrefs, then re-runs
				// PetStats.Initialize so the stats reflect them, and restarts the pet list only if
				// one is present.
				for(int c = 0; c < PetStats.petNum; c++){
					SPlayerPrefs.SetInt("pet" + c.ToString(), 0);
				}
				PetStats.Initialize();
				
				if(PetList.instance){
					PetList.instance.Restart();
				}
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "0 Pet Times")){
				for(int c = 0; c < PetStats.petNum; c++){
					SPlayerPrefs.SetInt("petT" + c.ToString(), 0);
				}
				
				if(PetList.instance){
					PetList.instance.Restart();
				}
			}
			offset += 0.2f;
			// Two-click confirm: the first click only swaps the caption to "Sure?!", and the
			// second deletes every PlayerPrefs key and reloads Stats from the emptied store.
			if (!sure){
				if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Clean All")){
					sure = true;
				}
			}else{
				if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Sure?!")){
					sure = false;
					PlayerPrefs.DeleteAll();
					Stats.Load();
				}
			}
		}
	}
	/// <summary>
	/// Waits for the end of the frame because ReadPixels copies from the current render target,
	/// which is complete only once the frame is rendered. Apply then uploads the pixels before the
	/// texture is handed to the share request.
	/// </summary>
	private  static  IEnumerator CaptureScreen() {
		Debug.Log ("CAPTURING SCREEN...");

		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();

		AndroidSocialGate.StartShareIntent("He encontrado un bug!", "Te mando un bug con cariño :)", tex, string.Empty);
		
	}
	private void TweakMenu(){
		if (mode == Mode.Cheats) {
			
			float pos = 0.1f;
			float offset = 0.0f;
			float size = Screen.width / sections;
			
			float xpos = 2 * Screen.width / sections;
			GUI.Label(new Rect(xpos,Screen.height*pos,Screen.width / sections, Screen.height*0.025f), "TWEAK");
			pos += 0.025f;
			
			// The caption shows whether the "Entities" pool has loaded; a click preloads it.
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Pool\n"+ PoolMaster.GetPool("Entities").hasLoaded)){
				PoolMaster.Preload("Entities");
			}
			offset += 0.2f;

			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Missions C")){
				// Completes the missions at indices 0 to 49 of MissionManagement.missions, then
				// refreshes the store's challenge view so it shows the new state.
				for(int c = 0; c < 50;c++){
					Mission mission = MissionManagement.missions[c];
					mission.Complete();
				}
				StoreGeneral.instance.challenges.Refresh();
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Magnetism")){
				Control.instance.PickMagnet();
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Wings")){
				Control.instance.PickWings();
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Thunder")){
				Control.instance.PickThunder();
			}
		}
	}
	private void UberMenu(){
		if (mode == Mode.Cheats) {
			
			float pos = 0.1f;
			float offset = 0.0f;
			float size = Screen.width / sections;
			
			float xpos = 3 * Screen.width / sections;
			GUI.Label(new Rect(xpos,Screen.height*pos,Screen.width / sections, Screen.height*0.025f), "UBERCHEATS");
			pos += 0.025f;
			
			// The first slot is split: a half-height reset button on top, and + and - buttons
			// below, each half a button wide. + doubles Time.timeScale and - halves it, so 1.0
			// becomes 2.0 then 4.0, or 0.5 then 0.25; the caption shows one decimal.
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size/2), "DeLorean:\n"+Time.timeScale.ToString("0.0"))){
				Time.timeScale = 1.0f;
			}
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width + size/2, size/2, size/2), "+")){
				Time.timeScale *= 2.0f;
			}
			if (GUI.Button (new Rect (xpos + size/2, pos * Screen.height + offset * Screen.width + size/2, size/2, size/2), "-")){
				Time.timeScale /= 2.0f;
			}
			offset += 0.2f;
			// Toggles the static inmortal flag; this class only flips it and displays it.
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), "Inmortal\n"+inmortal.ToString())){
				inmortal = !inmortal;
			}
			offset += 0.2f;
			if (GUI.Button (new Rect (xpos, pos * Screen.height + offset * Screen.width, size, size), " Daily\n"+DailyRewardStats.doStreak)){
				// Stores one less than GetToday() under "days" in SPlayerPrefs, then shows the
				// daily panel.
				SPlayerPrefs.SetInt("days", DailyRewardStats.GetToday() - 1);
				StoreGeneral.instance.daily.Show();
			}
		}
	}
}
