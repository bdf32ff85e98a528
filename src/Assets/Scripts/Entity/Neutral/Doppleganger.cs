/*
 * After each frame's updates, copies the player's graph sprite onto its own and places itself 2 ×
 * limit away on the opposite side; with limit 3, a player at x −2.5 gets a copy at 3.5. Its
 * forward axis is turned along the line from the camera, and its sprite is hidden while
 * Control.dead is set.
 */
using UnityEngine;

public class Doppleganger : MonoBehaviour {
	public static Doppleganger instance;
	void Awake(){instance = this;}
	void LateUpdate () {
		if (transform.Find ("graph").GetComponent<SpriteRenderer>().sprite != 
		    Control.instance.player.transform.Find("graph").GetComponent<SpriteRenderer>().sprite) {
			transform.Find ("graph").GetComponent<SpriteRenderer>().sprite = 
				Control.instance.player.transform.Find ("graph").GetComponent<SpriteRenderer>().sprite;
		}
		transform.position = Control.instance.player.transform.position + Vector3.right*Control.limit*2*((Control.instance.player.transform.position.x < 0)?1:-1);
		transform.rotation = Quaternion.LookRotation (transform.position - Camera.main.transform.position);
		transform.Find("graph").GetComponent<SpriteRenderer>().enabled = !Control.dead;
		return;
	}
}
