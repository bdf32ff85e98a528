/*
 * Drifts toward random targets within ±Control.limit in x and -3 to 5 in y, easing its velocity
 * toward the remaining offset.
 */
using UnityEngine;

public class WindzoneChispas : MonoBehaviour {
	float time;
	Vector3 target;
	Vector3 force = Vector3.zero;

	void Update () {
		time -= Time.deltaTime;
		if (time < 0) {
			// A negative wait from this range makes the next frame pick a new target at once.
			time=Random.Range(-3f,6f);

			target = new Vector3(Random.Range(-1 * Control.limit,Control.limit),Random.Range(-3f,5f),0);
		}

		force = Vector3.Lerp(force,target - transform.position,Time.deltaTime/2);
		transform.position+=force*Time.deltaTime;
	}
}
