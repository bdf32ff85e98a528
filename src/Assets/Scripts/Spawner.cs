/*
 * Moves this object side to side between random points and, on a fixed timer, drops a soul or a
 * power from above and sometimes bricks beside it. Update drives everything: it advances the
 * shared timers, all scaled by Control.speedMult, moves the object, and calls PrepareMove when the
 * current leg ends. Every 0.8 scaled seconds it spawns a pickup at y 7.77 and then calls
 * PossibleBrick. The brick chance baseBrickSpawn starts at zero and keeps growing.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

	#region public fields

	public GameObject soulPrefab;
	public GameObject[] powersPrefab;
	public GameObject brickPrefab;

	#endregion
	
	#region private fields
	
	private float time;
	private float nextSpawn;
	private float targetPos;
	private float speed = 1f;
	private float limit = 2.8f;
	private float baseBrickSpawn;
	private float doubleBrickSpawn = 0.15f;
	private int coolDown;

	#endregion
	
	#region methods

	void Start () {
		PrepareMove();
	}

	void PrepareMove() {
		time = Random.Range (0.1f, 1f);
		targetPos = Random.Range(-1f * limit, limit);
		// The speed is set so the object covers the gap in exactly `time`. For example, x 0,
		// target 2 and time 0.5 give a speed of 4. The move and the countdown both use
		// Control.speedMult, so the arrival time still holds when that multiplier changes.
		speed = (targetPos - transform.position.x) / time;
	}

	void PossibleBrick() {
		// After a brick, coolDown 1 makes the next spawn tick skip the brick roll entirely.
		if (coolDown > 0) coolDown --;
		else {
			if (Random.Range (0f, 1f) < baseBrickSpawn) {
				float brickDistance = Random.Range (1.5f, 2.5f);
				bool rightSide = Random.Range(0f, 1f) < 0.5f;
				Instantiate (brickPrefab, transform.position + Vector3.right * brickDistance * (rightSide ? 1f : -1f), Quaternion.identity);
				coolDown = 1;

				if (Random.Range(0f, 1f) < doubleBrickSpawn) {
					float brickDistance2 = Random.Range (1.5f, 3f);
					// The optional second brick goes on the side opposite the first.
					Instantiate (brickPrefab, transform.position + Vector3.right * brickDistance2 * (!rightSide ? 1f : -1f), Quaternion.identity);
				}
				return;
			}

		}
	}
	
	void Update () {
		// This rises by 0.005 per scaled second, so after 100 scaled seconds a brick appears on
		// half of the eligible ticks.
		baseBrickSpawn += Time.deltaTime * 0.005f * Control.speedMult;
		nextSpawn -= Time.deltaTime * Control.speedMult;
		time -= Time.deltaTime * Control.speedMult;
		Vector3 newPos = transform.position + Vector3.right * speed * Time.deltaTime * Control.speedMult;
		transform.position = newPos;

		if (time <= 0f) {
			PrepareMove ();
		}

		if (nextSpawn <= 0f) {
			if (Random.Range (0f, 1f) < 0.05f) {
				Instantiate(powersPrefab[Random.Range(0, powersPrefab.Length)], new Vector3(transform.position.x, 7.77f, 0f), Quaternion.identity);
			} else {
				Instantiate(soulPrefab, new Vector3(transform.position.x, 7.77f, 0f), Quaternion.identity);
			}
			PossibleBrick();
			nextSpawn = 0.8f;
		}
	}

	#endregion
}
