/*
 * Builds a spinning ring of fireball children each time it is enabled, and rotates them in
 * GameUpdate. OnEnable picks a ball count and a gap index, then places the active children named
 * "1" onward along one line, or in a plus shape of eight for the full variant. It deactivates the
 * remaining children up to "18". Contact with a PlayerBrick collider reports a mega-brick hit
 * unless wings are on.
 */
using UnityEngine;

public class BrickRotate : Entity {
	private const float originalRotSpeed = 100f;
	public GameObject destroy;
	float rotSpeed = originalRotSpeed;
	int balls;
	bool sound;
	Audio.Loop audio;

	public void OnDisable(){
	}
	public override void OnEnable () {
		base.OnEnable();
		sound = false;
		rotSpeed = originalRotSpeed;
		bool phalfBall = Random.Range (0.0f, 1.0f) < 0.5f;
		// Past 10000 metres the ball range rises from 3–5 to 4–6, and a quarter of spawns use the
		// fixed full layout.
		int maxBalls = (LevelSystem.instance.metros > 10000)? 6 : 5;
		int minBalls = (LevelSystem.instance.metros > 10000)? 4 : 3;
		bool full = (LevelSystem.instance.metros > 10000 && Random.value < 0.25f);
		
		balls = Random.Range(minBalls, maxBalls + 1);
		int hole = Random.Range(0, balls);
		
		// Near the centre, the gap is kept within the first three slots.
		if (Mathf.Abs (transform.position.x) < 0.2f) {
			hole = Mathf.Clamp(hole, 0, 2);
		}
		if (full) {
			balls = 4;
			hole = 2;
		}

		float spacing = 0.74f;
		float lone = 0.15f;
		float pos = lone*hole*(phalfBall?-1:1);

		int ballCounter = 0;
		for (int c = 0; c < balls+1; c++) {	
			float offset = 0f;
			if (c != hole) {

				ballCounter++ ;
				// Slots run from 0 to balls, with the gap skipped and offsets measured from it,
				// scaled by aspect / 0.625. In the full layout (balls 4, hole 2), slots 0 and 1
				// sit at −1.48 and −0.74 units times that scale and slots 3 and 4 on the vertical
				// axis. Each is mirrored by child ballCounter+balls, giving active children 1 to
				// 8.
				offset = (c - hole) *spacing * Camera.main.aspect / 0.625f;
				if (full){
					Transform t = transform.Find (ballCounter.ToString ());
					t.gameObject.SetActive (true);
					Vector3 newpos = Vector3.right * offset;
					if (c > hole){
						newpos = Vector3.up * offset;
					}
					t.position = transform.position + newpos;
					t.localScale = Vector3.one * Camera.main.aspect / 0.625f;
					t.localRotation = Quaternion.Euler (0, 0, Random.Range (0f, 360f));

					Transform t2 = transform.Find ((ballCounter+balls).ToString ());
					t2.gameObject.SetActive (true);
					t2.position = transform.position - newpos;
					t2.localScale = Vector3.one * Camera.main.aspect / 0.625f;
					t2.localRotation = Quaternion.Euler (0, 0, Random.Range (0f, 360f));
				}
				else{
					Transform t = transform.Find (ballCounter.ToString ());
					t.gameObject.SetActive (true);
					t.position = transform.position + Vector3.right * offset;
					t.localScale = Vector3.one * Camera.main.aspect / 0.625f;
					t.localRotation = Quaternion.Euler (0, 0, Random.Range (0f, 360f));
				}
			}
		}
		if (full) {
			ballCounter += balls;
		}
		ballCounter ++ ;
		// ballCounter now names the child after the last one used, so every child from it up to 18
		// is turned off.
		for (int c = ballCounter; c <= 18; c++) {
			transform.Find (c.ToString ()).gameObject.SetActive (false);
		}
		
		if (phalfBall) {
			rotSpeed *= -1;
		}
		rotSpeed *= Control.speedProp;
		transform.rotation = Quaternion.Euler (0,0,Random.Range (0f, 360f));
	}
	public void OnTriggerEnter2D(Collider2D _info){
		if (_info.gameObject.tag == "PlayerBrick" && !Control.instance.wings) {
			Control.instance.HitMegaBrick();
		}
		if (_info.gameObject.tag == "Hazard") {
			Die();
		}
	}
	public void ThunderStruck(){
		Control.instance.GenericBonus (300, transform.position);
		Die ();
	}
	public override void GameUpdate (){
		float newz = transform.rotation.eulerAngles.z;
		// The ring turns by rotSpeed × fixedDeltaTime degrees each call, where rotSpeed is 100 ×
		// speedProp, negated when phalfBall was drawn. The Fireball sound plays once, the first
		// time y goes below 0.
		newz += rotSpeed * Time.fixedDeltaTime;
		transform.rotation = Quaternion.Euler (0, 0, newz);

		if (transform.position.y < 0 && !sound) {
			sound = true;
			Audio.instance.Play(Audio.Clips.Fireball, 1.0f, transform.position.x/Control.limit);
		}

		for (int c = 0; c < balls + 1; c++) {
			Transform t = transform.Find ((c + 1).ToString());
			if (t.localScale.x != ((rotSpeed < 0)?-1:1)) {
				t.localScale = new Vector3((rotSpeed < 0)?-1:1,1,1);
			}
			t.localRotation = Quaternion.Euler(0,0,t.localRotation.eulerAngles.z - 300*Time.fixedDeltaTime*t.localScale.x);
		}
		return;
	}
	public void Die(){
		
		PoolMaster.Spawn ("Entities", destroy.name, transform.position, Quaternion.identity);
		
		PoolMaster.Despawn(gameObject);

	}
}
