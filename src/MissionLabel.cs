/*
 * Animates one mission row. Poblate fills its texts, check mark and progress bar from a Mission.
 * DoEnter slides the row from x -621 to 0 after a delay. DoAnimation replays the bar growing from
 * the last progress to the current progress, blinks the check for a completed mission and slides a
 * completed row back out. Both animations advance in Update only while the StoreGeneral fade image
 * is disabled. Poblate must run before DoAnimation, because it sets the mission and the bar width.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionLabel : MonoBehaviour {

	/// <summary>
	/// Holds the full bar width, read once from the bar's offsetMax.x on the first Poblate; -1
	/// means it has not been read yet.
	/// </summary>
	float barSize = -1.0f;
	public const float animationMax = 4.5f;
	bool animate;
	float animationTime;
	Mission m;
	float goTime;
	bool sound;

	private const float enterAnimationMax = 0.5f;
	bool enter;
	float enterTime;
	float enterAnim;
	float enterAnimCD;

	public void DoAnimation(float _goTime){

		sound = false;
		animate = true;
		animationTime = 0.0f;
		goTime = _goTime;
		transform.Find ("bar").GetComponent<RectTransform>().offsetMax =  new Vector2 (Mathf.Lerp ( 0.0f, barSize, m.GetLastProgress())  ,0.0f) ;
		transform.Find ("check").GetComponent<Image>().enabled = false;
	}

	void Update(){
		if (enter && !StoreGeneral.instance.transform.Find("fade").GetComponent<Image>().enabled){
			
			// The delay from DoEnter counts down first. Because enterTime was reset to 0, the
			// slide then starts on the next frame and lasts enterAnimationMax (0.5 s).
			if (enterAnimCD > 0.0f){
				enterAnimCD -= Time.deltaTime;
			}
			else{
			
				enterTime -= Time.deltaTime;
				
				if (enterTime< 0.0f && enterAnim<=0.0f){
					enterAnim = enterAnimationMax;
				}
				
				
				if (enterAnim > 0.0f){
					
					enterAnim -= Time.deltaTime;
					
					
					Vector2 p = transform.GetComponent<RectTransform>().localPosition;
					p.x = Mathf.Lerp ( -621.0f, -0.0f, Mathf.SmoothStep( 0.0f, 1.0f, 1.0f - enterAnim / enterAnimationMax) );
					transform.GetComponent<RectTransform>().localPosition = p;
					
					
					if (enterAnim < 0.0f){
						enter = false;
					}
				}
			}
			
		}
		if (animate && !StoreGeneral.instance.transform.Find("fade").GetComponent<Image>().enabled){
			float[] numbers = new float[]{0.35f,0.55f,0.1f}; // up - check - down

			// The fractions split animationMax (4.5 s) into a rise of about 1.58 s, a check phase
			// of about 2.48 s and a slide-out of 0.45 s.
			float t = animationTime / animationMax;
			float tt = 0.0f;
			if (t< numbers[0]){ // going up
				tt = t/numbers[0];
				// Each frame lerps from the bar's current offset, not from a fixed start. The
				// SmoothStep weight therefore compounds, and the bar eases in before tt reaches 1.
				transform.Find ("bar").GetComponent<RectTransform>().offsetMax =  Vector2.Lerp ( transform.Find ("bar").GetComponent<RectTransform>().offsetMax, new Vector2 (Mathf.Lerp ( 0.0f, barSize, m.GetProgress())  ,0.0f) ,  Mathf.SmoothStep ( 0.0f, 1.0f, tt));
				animationTime+= Time.deltaTime;
			}
			else if ( t< numbers[1] + numbers[0]){ // check time

				if (m.completed){
					if (!sound){
						Audio.instance.Play( Audio.Clips.Mission, 1.0f , 0.0f);
						sound = true;
					}
					// The check blinks every 0.25 s: it is visible in the first half of each 0.5 s
					// period of level time.
					transform.Find ("check").GetComponent<Image>().enabled =  Time.timeSinceLevelLoad %0.5f < 0.25f;
				}
				animationTime+= Time.deltaTime;
			}
			else{
				transform.Find ("check").GetComponent<Image>().enabled = m.completed;

				// animationTime stops advancing while goTime runs down, so the slide-out starts
				// only after this hold ends.
				if (goTime>0.0f){
					goTime -= Time.deltaTime;
				}
				else{
					tt = (t- (numbers[0] + numbers[1]) ) / numbers[2];

					if (m.completed){
		
						Vector2 p = transform.GetComponent<RectTransform>().localPosition;
						p.x = Mathf.Lerp ( -0.0f, -621.0f, Mathf.SmoothStep( 0.0f, 1.0f, tt) );
						transform.GetComponent<RectTransform>().localPosition = p;
					
					}
					animationTime+= Time.deltaTime;
				}

			}

			if (animationTime > animationMax){
				animate = false;
				if (m.completed){
					gameObject.SetActive(false);
				}
			}



		}
	}

	public void DoEnter(float _offset){

		enterAnimCD = _offset;

		Vector2 p = transform.GetComponent<RectTransform>().localPosition;
		p.x = -621.0f;
		transform.GetComponent<RectTransform>().localPosition = p;

		enter = true;
		enterTime = 0.0f;

	}

	public void Poblate (Mission _m){
		sound = false;
		m = _m;

		if (barSize < 0.0f){
			barSize = transform.Find ("bar").GetComponent<RectTransform>().offsetMax.x;
		}

		transform.Find ("check").GetComponent<Image>().enabled = _m.completed;
		transform.Find ("description").GetComponent<Text>().text = _m.GetDescription();
		transform.Find ("name").GetComponent<Text>().text = _m.GetTitle();
		transform.Find ("bar").GetComponent<RectTransform>().offsetMax =  new Vector2 (Mathf.Lerp ( 0.0f, barSize, _m.GetProgress())  ,0.0f) ;

	}

}
