/*
 * Runs the first-play tutorial as a state machine on `step`. FixedUpdate keeps the panel catching
 * input while a message shows, auto-taps when textTime expires, and shows message "mes/<step>".
 * When the tutorial is running and not in limbo, it either plays the fade transition or runs the
 * logic for the current step. Each step's logic ends by setting text, incrementing step and
 * restarting textTime at 3 seconds, so the next message appears and a tap moves on. Died replays
 * through Transition. Finishing writes the "tutorial" preference that Check reads to decide
 * whether to run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : Section {

	#region classes

	private const int textOffset = 130;
	private const int titleOffset = 196;
	
	#endregion

	#region static

	/// <summary>
	/// This is read from PlayerPrefs in Check and cleared when the bonus phase ends.
	/// </summary>
	public static bool running = false;

	#endregion

	#region public fields

	public int step;
	public bool resetBoosts;
	public GameObject soul;
	public GameObject button;
	public bool doBonus;

	public bool onTransition;
	private bool doChange;

	#endregion

	#region private fields

	private float nextSpawn;
	private int step0_ministep;
	private int step1_ministep;
	private int step3_megastep;
	private bool step3_enemy_present;
	private int step4_megastep;

	public bool text = true;
	private float textTime = 3f;

	float transitionTime = 1f;
	float transitionMaxTime = 2f;

	float step4_time = 15f;

	#endregion

	#region methods

	public void Check() {
		running = PlayerPrefs.GetInt("tutorial", 0) == 0;
		if (running && LevelSystem.instance.limbo) {
			Show();
		}
		// This hides the current step's message whether or not it was shown.
		transform.Find("mes/" + step.ToString()).gameObject.SetActive(false);
	}

	public override void Show() {
		gameObject.SetActive(true);
	}


	public void Reset() {
		step0_ministep = 0;
		step1_ministep = 0;
		step3_enemy_present = false;
		step3_megastep = 0;
		step4_megastep = 0;
		step4_time = 15f;

		textTime = 3f;
		text = true;
		doBonus = false;

		resetBoosts = true;
		step = 0;
		doBonus = false;
	}

	public void Tap() {

		// Before step 4, a tap dismisses the message and clears text. This is what lets
		// FixedUpdate run that step's logic.
		if (step < 4) {
			text = false;
			transform.Find("mes/" + step.ToString()).gameObject.SetActive(false);
		}

		// From step 4 on, a tap closes the tutorial only when no portal is present.
		if (step >= 4 && ! Flow.instance.PortalPresent()) {
			doBonus = false;
			transform.Find("mes/4").gameObject.SetActive(false);
			StoreGeneral.instance.tutorial.Hide();
			Control.instance.ClearTutorial();
		}

		if (!running) return;
		if (LevelSystem.instance.limbo) return;
	}

	public void Portal() {
		// doBonus starts the 15-second bonus countdown in Update4.
		if (running && step == 3 && !doBonus) {
			doBonus = true;
		}

		if (step == 4) {
			doBonus = false;
			text = true;
			textTime = 3f;
		}
	}

	public void Transition() {
		GameObject.Find("fade").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		transitionTime = transitionMaxTime;
		onTransition = true;
		doChange = false;
	}

	public void FixedUpdate() {
		if (button == null) {
			button = transform.Find ("play_button").gameObject;
		}
		// The panel catches taps only while a message is up.
		GetComponent<CanvasGroup>().blocksRaycasts = text;
		GetComponent<CanvasGroup>().interactable = text;

		if (textTime > 0f) {
			textTime -= Time.fixedDeltaTime;
			// This can fire only once per countdown, because the outer check needs textTime above
			// zero.
			if (textTime < 0f) Tap();
		}

		if (text && step < 5 && StoreGeneral.inGame) {
			transform.Find("mes/" + step.ToString()).gameObject.SetActive(true);
		}

		if (LevelSystem.instance.limbo) return;
		if (!running) return;


		if (onTransition) {
			// TRANSITION
			float op = 1f;
			// The transition lasts 2 seconds. In the first half, op goes from 1 to 0, so the
			// fade's alpha rises to opaque. At the midpoint ClearScene runs once, guarded by
			// doChange. In the second half, alpha falls back to 0. For example, transitionTime 1.5
			// gives op 0.5 and alpha 0.5. globalMult stays 0 throughout and is restored at the
			// end.
			float time = transitionMaxTime / 2f;
			transitionTime -= Time.fixedDeltaTime;
			Control.globalMult = 0f;
			if (transitionTime > time) {
				op = (transitionTime - time) / time;
			} else {
				op = 1f - (transitionTime / time);
				if (!doChange) {
					Control.instance.ClearScene();
					doChange = true;
				}
			}
			Color c1 = GameObject.Find("fade").GetComponent<Image>().color;
			c1.a = 1f;
			Color c2 = c1;
			c2.a = 0f;
			
			GameObject.Find("fade").GetComponent<Image>().color = Color.Lerp(c1, c2, op);

			if (transitionTime <= 0f) {
				onTransition = false;
				Control.globalMult = 1f;
			}

			GameObject.Find("fade").GetComponent<Image>().enabled = onTransition;
		} else {

			if (!text) {
				// Steps 2 and 3 run Update3 and Update4. The method names are offset from the step
				// numbers.
				switch (step) {
				case 0:
					Update0 ();
					break;
				case 1:
					Update1 ();
					break;
				case 2:
					Update3 ();
					break;
				case 3:
					Update4 ();
					break;
				}
			}
		}
	}


	void Update0 () {
		nextSpawn -= Time.fixedDeltaTime * Control.speedMult * Control.speedProp;
		// Five scripted waves, at ministeps 0 to 4, are sent 3 scaled seconds apart.
		if (nextSpawn <= 0f && step0_ministep < 5) {
			nextSpawn = 3f;

			string[] waves = {"", "", ""};
			// targetPos stays -1 for waves without a target.
			int safePos = 0, targetPos =- 1;

			switch (step0_ministep) {
			case 0:
				waves = new string[]{"", "megabrick", ""};
				safePos = 0;
				targetPos = 2;
				break;
			case 1:
				waves = new string[]{"brick", "", ""};
				safePos = 1;
				targetPos = 2;
				break;
			case 2:
				waves = new string[]{"", "brick", "brick"};
				safePos = 0;
				break;
			case 3:
				waves = new string[]{"megabrick", "", ""};
				safePos = 1;
				targetPos = 2;
				break;
			default:
				waves = new string[]{"brick", "brick", ""};
				safePos = 2;
				break;
			}

			// safePos becomes the first argument of SideArrow, the lane the arrow points toward.
			// targetPos becomes the second.
			StartCoroutine(WaitSide(safePos, targetPos));

			Flow.instance.SpawnWave(waves);
			step0_ministep ++;
		}
		// The step ends only after all five waves are sent and no Brick remains.
		if (step0_ministep > 4 && GameObject.FindGameObjectsWithTag("Brick").Length == 0) {
			text = true;
			step ++;
			textTime = 3f;
		}
	}
	
	public void Step3Enemy() {
		if (step == 2) {
			step3_megastep++;
			step3_enemy_present = false;
		}
	}
	public void Step1EnemyVoid() {step3_enemy_present = false; }

	/// <summary>
	/// A death replays step 0's waves from the start, clears an enemy pending in step 2, and shows
	/// the message again, which auto-taps after 1.5 seconds.
	/// </summary>
	public void Died() {
		Transition();
		Control.instance.danger = false;
		if (step == 0) {
			step0_ministep = 0;
		}
		textTime = 1.5f;
		if (step == 2) {
			step3_enemy_present = false;
		}
		text = true;
		Flow.instance.current = 1;
	}

	void Update1 () {
		// Three true results from TutorialSouls are needed, then the step waits until no Soul
		// remains.
		if (step1_ministep < 3 && Flow.instance.TutorialSouls()) {
			step1_ministep ++;
		}
		if (step1_ministep >= 3 && GameObject.FindGameObjectsWithTag("Soul").Length == 0) {
			text = true;
			step ++;
			textTime = 3f;
		}
	}

	void Update3 () {
		// Only one enemy at a time. The flag is set here and cleared by Step3Enemy, which also
		// advances the megastep, or by a death. Megastep 0 is a wall with the arrow on lane 1.
		// Megasteps 1 to 3 spawn a mummy on lanes 1, 2 and 1, so only entries 1 to 3 of targets
		// are read.
		if (!step3_enemy_present && step3_megastep < 4) {
			step3_enemy_present = true;
			if (step3_megastep == 0) {
				Flow.instance.DoWall();
				StartCoroutine(WaitUp(1));
			} else {
				string[] waves = new string[3];
				int[] targets = {0, 1, 2, 1, 0, 1, 2, 0, 1, 2};
				int target = targets[step3_megastep];
				waves[target] = "mummy";
				StartCoroutine(WaitUp(target));
				Flow.instance.SpawnWave(waves);
			}
		}

		if (step3_megastep >= 4) {
			text = true;
			step ++;
			textTime = 3f;
		}
	}

	void Update4 () {

		// Phase 0 spawns random bricks until the dash meter reaches 1. Summon then moves to the
		// bonus phase.
		if (step4_megastep == 0) {

			Flow.instance.TutorialSouls();

			nextSpawn -= Time.fixedDeltaTime * Control.speedMult * Control.speedProp;
			if (nextSpawn <= 0f) {
				nextSpawn = Random.Range(2f, 4f);

				if (Flow.instance.streak == 0 && Flow.instance.space > 1 && Random.value < 0.25f) {
					Flow.instance.DoWall();
				} else {

					string[] waves = {"", "", ""};

					int target = Random.Range(0, 3);
					// The target is re-rolled until it is not the current lane and, when change is
					// nonzero, not the previous lane.
					while (target == Flow.instance.current || (Flow.instance.change != 0 && target == Flow.instance.prev)) {
						target = Random.Range(0, 3);
					}

					if (Random.value < 0.25f && Flow.instance.change == 0) {
						int first = Random.Range(0, 3);
						// Because target never equals current, this rerolls exactly while first is
						// the current lane. The extra brick may land on the target, leaving one
						// brick.
						while (first == Flow.instance.current && first != target) {
							first = Random.Range(0, 3);
						}
						waves[first] = "brick";
					}

					waves[target] = "brick";

					Flow.instance.SpawnWave(waves);
				}
			}
		
			if (Control.instance.dash >= 1f) {
				Control.instance.Summon();
				step4_megastep ++;
			}

		} else {

			if (doBonus) step4_time -= Time.fixedDeltaTime;


			Flow.instance.HandleBonus();
			// When the bonus time runs out, the tutorial is marked done, running is cleared and
			// the level ends.
			if (step4_time < 0f) {
				step ++;
				MissionManagement.StartGame();
				Audio.instance.FadeLoop(Audio.Clips.Menu);
				PlayerPrefs.SetInt("tutorial", 1);
				resetBoosts = true;
				running = false;
				Flow.instance.EndLevel(false);
			}
		}

	}

	#endregion

	System.Collections.IEnumerator WaitSide(int _target, int _safe) {
		yield return new WaitForSeconds(0.75f);
		SideArrow(_target, _safe);
	}

	System.Collections.IEnumerator WaitUp(int _pos) {
		yield return new WaitForSeconds(0.75f);
		UpArrow(_pos);
	}

	void UpArrow(int _pos) {
		Vector3 pos = transform.Find("mes/aUp").transform.position;
		pos.x = Flow.GetPos(_pos);
		transform.Find("mes/aUp").transform.position = pos;
		transform.Find("mes/aUp").gameObject.SetActive(false);
		transform.Find("mes/aUp").gameObject.SetActive(true);
	}

	void SideArrow(int _target, int _safe) {
		// No arrow is shown if the player already stands in either lane.
		if (_target == Control.instance.currentTarget || _safe == Control.instance.currentTarget) return;
		string arrow = "mes/aLeft";
		// For example, target 0 with current lane 2 gives aRight. Otherwise the arrow follows the
		// sign of target minus current.
		if (_target == 0 && Control.instance.currentTarget == 2) {
			arrow = "mes/aRight";
		} else if (_target == 2 && Control.instance.currentTarget == 0) {
			arrow = "mes/aLeft";
		} else {
			arrow = _target > Control.instance.currentTarget ? "mes/aRight" : "mes/aLeft";
		}

		// Toggling the arrow off then on re-enables it even when it was already active.
		transform.Find(arrow).gameObject.SetActive(false);
		transform.Find(arrow).gameObject.SetActive(true);
	}
}
