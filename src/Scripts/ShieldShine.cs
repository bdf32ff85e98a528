/*
 * Spins a shine sprite around Z at twice the parent Thorus speed and swaps its sorting order
 * between 10 and 15, so it passes in front of and behind its siblings.
 */
using UnityEngine;

public class ShieldShine : MonoBehaviour
{
	public float speed = 40f;


	public 	int ral;
	float rot;
	bool change = true;
	float lastRot;

	void Start () {
		GetComponent<Renderer>().sortingLayerID =	transform.parent.GetChild(0).GetComponent<Renderer>().sortingLayerID;
		speed = transform.parent.GetComponent<Thorus> ().speed*2;
		// rot is still 0 here, so the start order is always 10.
		GetComponent<Renderer> ().sortingOrder = rot < 180 ? 10 : 15;
	}


	void LateUpdate ()
	{
		transform.localRotation = transform.localRotation*Quaternion.Euler(0,0,speed*Time.deltaTime);
		rot+=speed*Time.deltaTime;
		rot=rot%360f;

		// Passing 180 and wrapping from near 360 to near 0 both count as crossings. change lets
		// only every other crossing swap the order, which at double speed is once per half turn of
		// the Thorus.
		if((rot > 180 && lastRot < 180) || (rot < 180 && lastRot > 180)){
			if(change){
				GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder == 15 ? 10 : 15;
				change=false;
			}else
				change=true;
		}

		ral = GetComponent<Renderer>().sortingOrder;

		lastRot = rot;
	}
}
