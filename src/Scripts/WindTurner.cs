/*
 * Every 3 to 10 seconds mirrors the local yaw by negating the Y Euler angle.
 */
using UnityEngine;

public class WindTurner : MonoBehaviour {
	float time;
	void Update () {
		time -= Time.deltaTime;
		if (time < 0) {
			time=Random.Range(3f,10f);

			Vector3 v = transform.localRotation.eulerAngles;
			v.y *=-1;
			transform.localRotation = Quaternion.Euler(v);
		}
	}
}
