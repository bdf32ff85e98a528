/*
 * On enable, puts this renderer on sorting layer ID 2 at order 100.
 */
using UnityEngine;

public class SetLayer : MonoBehaviour
{

	void OnEnable () {
		GetComponent<Renderer>().sortingLayerID = 2;
		GetComponent<Renderer>().sortingOrder = 100;
	}
	string name = "FX";
}
