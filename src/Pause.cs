/*
 * Pause screen. Show refreshes the mission rows, restores the buttons, places the sliding missions
 * panel for the screen aspect, and pauses all audio. Unpause starts a count of 3 that Update runs
 * down at twice unscaled speed, lasting about 1.5 real seconds, then resumes play and audio.
 * Whenever the panel is not being dragged, Update eases the missions ScrollRect toward fully open
 * or fully closed. DropMissions picks the direction from how far the panel was dragged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : Section {

	/// <summary>
	/// Countdown value. A negative value means no countdown is running, so calling Unpause again
	/// does not restart one.
	/// </summary>
	float time = -1.0f;
	public Sprite leftArrow;
	public Sprite rightArrow;

	bool missionsOn;

	bool onDrag;

	void Start(){

	}

	public override void Show(){
		base.Show();

		RefreshMissions();

		transform.Find ("share_button").gameObject.SetActive(true);

		missionsOn = false;

		transform.Find ("missionsC").gameObject.SetActive(!Tutorial.running);

		transform.Find ("missionsC/missions/missions/arrowLeft1").GetComponent<Image>().sprite = missionsOn ? rightArrow : leftArrow;
		transform.Find ("missionsC/missions/missions/arrowLeft2").GetComponent<Image>().sprite = missionsOn ? rightArrow : leftArrow;

		transform.Find ("missionsC").GetComponent<ScrollRect>().normalizedPosition = new Vector2 ( 0.0f,0.0f);

		// InverseLerp clamps to 0..1. An aspect of 0.5625 or less uses the first value, 0.75 or
		// more uses the second, and 0.65625 gives the midpoint.
		Vector3 pos = new Vector3 ( Mathf.Lerp (3.024329f, 3.945729f, Mathf.InverseLerp( 0.5625f, 0.75f, Camera.main.aspect)) , transform.Find ("missionsC").transform.position.y , transform.Find ("missionsC").transform.position.z);
		transform.Find ("missionsC").transform.position = pos;
		Vector2 pos2 = new Vector2 (  Mathf.Lerp (481.4187f,568.3228f , Mathf.InverseLerp( 0.5625f, 0.75f, Camera.main.aspect)), transform.Find ("missionsC/missions").GetComponent<RectTransform>().offsetMax.y);
		transform.Find ("missionsC/missions").GetComponent<RectTransform>().offsetMax = pos2;
		
		transform.Find ("missionsC/missions").gameObject.SetActive(MissionManagement.sessionMissions.Length > 0);



		transform.Find ("quit_button").gameObject.SetActive(true);
		transform.Find ("resume_button").gameObject.SetActive(true);



		Audio.instance.PauseAll();
	}

	public void SetInterfaceVisible(bool _mode){
		gameObject.SetActive(_mode);
	}

	public void Share (){
		Audio.instance.Play( Audio.Clips.Button , 1.0f , 0.0f);
		StoreGeneral.instance.pause.SetInterfaceVisible(false);
		SocialSins.instance.PausePic();
	}

	public void RefreshMissions(){
		// Slots mission0..2 are filled from the session missions after MClone and ProcessSafe with
		// the current session, and unused slots are hidden.
		Mission[] missions = new Mission[ MissionManagement.sessionMissions.Length];
		int i = 0;
		for ( i = 0 ; i <missions.Length ; i++){
			missions[i] = MissionManagement.sessionMissions[i].MClone();
			missions[i].ProcessSafe( MissionManagement.currentSession );
			transform.Find ("missionsC/missions/mission" + i.ToString()).gameObject.SetActive(true);
			transform.Find ("missionsC/missions/mission" + i.ToString()).GetComponent<MissionLabel>().Poblate( missions[i]) ;
		}

		for ( ; i < 3 ; i++){
			transform.Find ("missionsC/missions/mission" + i.ToString()).gameObject.SetActive(false);
		}

	}

	public void ToggleMissions(){
		Audio.instance.Play( Audio.Clips.Button , 1.0f , 0.0f);
		missionsOn = !missionsOn;

		transform.Find ("missionsC/missions/missions/arrowLeft1").GetComponent<Image>().sprite = missionsOn ? rightArrow : leftArrow;
		transform.Find ("missionsC/missions/missions/arrowLeft2").GetComponent<Image>().sprite = missionsOn ? rightArrow : leftArrow;
	}

	public void DragMissions(){
		onDrag = true;
	}

	public void DropMissions(){
		onDrag = false;

		if (missionsOn){
			// A drag of more than 5% away from the resting edge flips the state. For example, a
			// closed panel dragged to 0.1 becomes open, while one dragged only to 0.03 snaps back.
			if ( transform.Find ("missionsC").GetComponent<ScrollRect>().normalizedPosition.x < 0.95f ){
				missionsOn = false;
			}
		}
		else{
			if ( transform.Find ("missionsC").GetComponent<ScrollRect>().normalizedPosition.x > 0.05f ){
				missionsOn = true;
			}
		}

		transform.Find ("missionsC/missions/missions/arrowLeft1").GetComponent<Image>().sprite = missionsOn ? rightArrow : leftArrow;
		transform.Find ("missionsC/missions/missions/arrowLeft2").GetComponent<Image>().sprite = missionsOn ? rightArrow : leftArrow;
	}

	public void Unpause(){
		Audio.instance.Play( Audio.Clips.Button , 1.0f , 0.0f);
		if (time<0.0f){
			time = 3.0f;
		}
		transform.Find ("share_button").gameObject.SetActive(false);

		transform.Find ("missionsC/missions").gameObject.SetActive(false);
		transform.Find ("quit_button").gameObject.SetActive(false);
		transform.Find ("resume_button").gameObject.SetActive(false);

	}

	public void Quit(){

		// During the tutorial, quitting resets and hides the tutorial first.
		if (Tutorial.running){
			StoreGeneral.instance.tutorial.Reset();
			Tutorial.running = false;
			StoreGeneral.instance.tutorial.Hide();
		}

		Audio.instance.Play( Audio.Clips.Button , 1.0f , 0.0f);
		Audio.instance.Play ( Audio.Clips.PlayerDie ,1.0f , 0.0f);
		Control.instance.PauseToggle(false);
		Control.instance.ForceQuit();
	}

	public void Update(){
		
		if (!onDrag){
			Vector2 x = transform.Find ("missionsC").GetComponent<ScrollRect>().normalizedPosition;
			float f = x.x;
			// Moves 4 normalized units per unscaled second, so a full open or close takes 0.25 s
			// regardless of Time.timeScale.
			f = Mathf.Clamp ( f+ (missionsOn? 1.0f : -1.0f ) * 4.0f * Time.unscaledDeltaTime, 0.0f,1.0f);
			x.x = f;
			transform.Find ("missionsC").GetComponent<ScrollRect>().normalizedPosition = x;
		}

		if (time>=0.0f){
			// Counting down from 3, the text shows 3, 2, 1 as CeilToInt of the value left, and the
			// count drops below 0 after 1.5 real seconds.
			time -= Time.unscaledDeltaTime * 2.0f;
			if (time < 0.0f) {
				Control.instance.PauseToggle(false);
				Audio.instance.UnPauseAll();
			}else{
				transform.Find ("pause").GetComponent<Text>().text = Mathf.CeilToInt( time) .ToString();
			}
		}else{
			
			transform.Find ("pause").GetComponent<Text>().text = string.Empty;
		}
	}

}
