/*
 * Runs a timed lightning power. Activate starts or extends the timer. While the power is active,
 * Update counts it down and, whenever an Enemy or Projectile is at or below y 2, fires DoWave,
 * which chains bolts between targets and sends each one "ThunderStruck". When the timer ends,
 * Deactivate fires a DoSummonWave from the player, while the player is alive, and gives at least 3
 * seconds of peace time. The hue of each wave comes from hsvalues, indexed by Home.character.
 */
using UnityEngine;
using System.Collections.Generic;

public class Thunder : MonoBehaviour {

	#region classes

	private const float limit = 2f;

	private const float minTaunt = 0.1f;
	private const float maxTaunt = 1f;

	#endregion

	#region non serialized

	/// <summary>
	/// This is set in Awake, so the last Thunder to wake is the one reached through it.
	/// </summary>
	public static Thunder instance;
	
	#endregion

	#region public fields

	public GameObject thunder;
	public GameObject[] thunderSummon;
	public Material mat;

	#endregion

	#region private fields

	private float time;

	private bool activated;


	private float timeTaunt;

	/// <summary>
	/// There is one hue-shift value per character index, so Home.character must fall in 0..6.
	/// </summary>
	private readonly float[] hsvalues = {0.500f,
	0.640f,
	0.819f,
	0.000f,
	0.100f,
	0.263f,
	0.435f}
	;

	#endregion

	#region methods

	public void Awake() {
		instance = this;
	}

	public void Activate() {
		Activate(Skills.GetThunderLength());
	}
	
	public void Activate(float _time) {
		// A shorter activation never cuts the time already left. However, activated is set on
		// every call.
		if (time < _time) {
			time = _time;
			timeTaunt = Random.Range(minTaunt, maxTaunt);
		}
		activated = true;
	}

	public void Deactivate() {

		// The summon wave runs only when the power was active. Calling Deactivate while it is
		// inactive just clears the timer and the flag.
		if (activated && !Control.dead) {
			DoSummonWave(Control.instance.player.transform.position);
			Control.instance.peaceTime = Mathf.Max(3f, Control.instance.peaceTime);
			Control.instance.DoPowerupFX_end();
		}

		time = 0f;
		activated = false;
	}

	/// <summary>
	/// Every 0.1 to 1 seconds, this spawns a decorative bolt at a random point on a circle of
	/// radius 7 around the world origin, aimed from this object.
	/// </summary>
	void DoTaunt() {
		timeTaunt -= Time.deltaTime;
		if (timeTaunt < 0f) {
			timeTaunt = Random.Range(minTaunt, maxTaunt);
			float angle = Random.Range(0f, 2f * Mathf.PI);
			Vector3 pos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * 7f;
			Vector3 origin = transform.position;
			var bolt = Instantiate(thunderSummon[(int)Home.character], pos, Quaternion.LookRotation(pos - origin)) as GameObject;
			ParticleSystem ps = bolt.GetComponent<ParticleSystem>();
			// The particle size is a quarter of the bolt's span: an 8-unit span gives size 2.
			ps.startSize = Vector3.Distance(pos, origin) / 4f;
		}
	}

	void Update () {
		if (!activated) {
			// While the power is inactive, both ground effects are silenced again on every frame.
			transform.Find("CFX_ElectricGround").GetComponent<ParticleSystem>().emissionRate = 0f;
			transform.Find("Sparkles").GetComponent<ParticleSystem>().emissionRate = 0f;
			return;
		}

		time -= Time.deltaTime;
		if (time < 0f) Deactivate();


		List<GameObject> targets;
		
		targets = new List<GameObject>();
		targets.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
		targets.AddRange(GameObject.FindGameObjectsWithTag("Projectile"));

		foreach (GameObject go in targets) {
			// At most one DoWave per frame. DoWave itself strikes every target in its band.
			if (go.transform.position.y <= limit) {
				DoWave();
				break;
			}
		}

		// When Options.smooth is set, the ground effects are not turned back up.
		if (Options.smooth) return;
		transform.Find("CFX_ElectricGround").GetComponent<ParticleSystem>().emissionRate = 200f;
		transform.Find("Sparkles").GetComponent<ParticleSystem>().emissionRate = 200f;
	}

	void DoWave() {
		mat.SetFloat ("_HueShift", hsvalues[(int)Home.character]);
		float minDistance = 4f;

		Vector3 lastPos = transform.position;
		
		List<GameObject> targets;
		targets = new List<GameObject>();
		targets.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
		targets.AddRange(GameObject.FindGameObjectsWithTag("Projectile"));

		foreach (GameObject go in targets) {
			if (go.transform.position.y < 5f) {
				if (go.transform.position.y > -5f) {
					float dist = Vector3.Distance(go.transform.position, lastPos);
					// A target farther than 4 from the chain's last point gets a kinked path. A
					// bolt goes to the halfway point, rotated up to ±45° around lastPos, and the
					// chain continues from there. For example, from (0,0) toward (0,6), the half
					// vector (0,3) is turned by a random angle.
					if (dist > minDistance) {
						Vector3 mid = lastPos + Quaternion.Euler(0f, 0f, Random.Range(-45f, 45f)) *  ((go.transform.position - lastPos) / 2f);
						var bolt = Instantiate(thunder, mid, Quaternion.LookRotation(mid - lastPos)) as GameObject;
						ParticleSystem ps = bolt.GetComponent<ParticleSystem>();
						ps.startSize = Vector3.Distance(mid, lastPos) / 4f;
						lastPos = mid;
					}

					Audio.instance.Play(Audio.Clips.Thunder);
					var bolt3 = Instantiate(thunder, go.transform.position, Quaternion.LookRotation(go.transform.position - lastPos)) as GameObject;
					ParticleSystem ps3 = bolt3.GetComponent<ParticleSystem>();
					ps3.startSize = Vector3.Distance(go.transform.position, lastPos) / 4f;
					// The chain continues from each struck target, so the bolts link targets in
					// the order the tag searches return them.
					lastPos = go.transform.position;
					go.SendMessage("ThunderStruck", true);
				}
			}
		}
	}

	public void DoSummonWave(Vector3 _origin) {
		mat.SetFloat ("_HueShift", hsvalues[(int)Home.character]);
		List<GameObject> targets = new List<GameObject>();
		float minDistance = 4f;
		Vector3 lastPos = _origin;
		
		targets.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
		targets.AddRange(GameObject.FindGameObjectsWithTag("Brick"));
		targets.AddRange(GameObject.FindGameObjectsWithTag("Projectile"));

		Audio.instance.Play(Audio.Clips.Thunder);

		foreach (GameObject go in targets) {
			// Unlike DoWave, this has no upper y limit and includes bricks. Every bolt starts from
			// the same origin.
			if (go.transform.position.y > -5f) {
				var bolt = Instantiate(thunderSummon[(int)Home.character], go.transform.position, Quaternion.LookRotation(go.transform.position - lastPos)) as GameObject;
				ParticleSystem ps = bolt.GetComponent<ParticleSystem>();
				ps.startSize = Vector3.Distance(go.transform.position, lastPos) / 4f;
				go.SendMessage("ThunderStruck", true);
			}
		}

		for (int i = 0; i < 3; i ++) {
			// The angles are 45°, 90° and 135°, giving three bolts at radius 7 across the upper
			// half.
			float angle = 2f * (i + 1) * Mathf.PI / 8f;
			Vector3 pos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * 7f;
			var bolt = Instantiate(thunderSummon[(int)Home.character], pos, Quaternion.LookRotation(pos - lastPos)) as GameObject;
			ParticleSystem ps = bolt.GetComponent<ParticleSystem>();
			ps.startSize = Vector3.Distance(pos, lastPos) / 4f;
		}
	}

	#endregion

}
