/*
 * Spins around local X and tracks the angle in rot (0 to 360). Its first two children are rolled
 * 180 degrees about Z while rot is at most 180, and 0 otherwise.
 */
using UnityEngine;

public class Thorus : MonoBehaviour
{
	public float speed = 40f;
	float rot;

	void LateUpdate ()
	{
		transform.localRotation = transform.localRotation*Quaternion.Euler(speed*Time.deltaTime,0,0);
		rot+=speed*Time.deltaTime;
		rot=rot%360f;
		transform.GetChild(0).localRotation = Quaternion.Euler(0,0,rot > 180 ? 0 : 180);
		transform.GetChild(1).localRotation = Quaternion.Euler(0,0,rot > 180 ? 0 : 180);
	}
}
