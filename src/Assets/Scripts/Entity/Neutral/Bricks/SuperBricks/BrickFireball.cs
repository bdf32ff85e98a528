/*
 * Reports a mega-brick hit to Control when a PlayerBrick collider touches it, unless wings are
 * active.
 */
using UnityEngine;

public class BrickFireball : MonoBehaviour {
	
	public void OnTriggerEnter2D(Collider2D _info){
		if (_info.gameObject.tag == "PlayerBrick") {
			if (!Control.instance.wings){
				Control.instance.HitMegaBrick ();
			}
		}
	}
	private void Die(){
	}
	void OnDisable() {

	}
}
