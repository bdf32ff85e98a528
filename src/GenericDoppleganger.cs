/*
 * Places this object one playfield width from other, on the opposite side, swapping them when
 * other passes an edge; with limit 3, other at -1 puts this at 5. Deactivates itself once other is
 * null.
 */
using UnityEngine;

public class GenericDoppleganger : MonoBehaviour {
    public GameObject other;
	
	void LateUpdate () {
        if (other != null) {
            Vector3 currentPos = other.transform.position;
            transform.position = currentPos + Vector3.right * Control.limit * 2 * (currentPos.x < 0 ? 1 : -1);
            if (currentPos.x > Control.limit || currentPos.x < Control.limit * -1) {
                other.transform.position = transform.position;
                transform.position = currentPos;
            }
        } else {
            gameObject.SetActive(false);
        }
	}
}
