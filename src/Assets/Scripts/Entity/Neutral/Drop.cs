/*
 * Moves a drop down at Rain.speed and sideways at a random 0.5 to 2.5 units per second toward the
 * centre, both scaled by globalMult. When it passes limit plus 0.5, or is lost, its first child
 * particle system stops looping and is unparented, so destroying the drop leaves the playing
 * particles alive.
 */
using UnityEngine;

public class Drop : Entity {
	private const float margin = 0.5f;
	public float deviation;
	void Start () {
		deviation = Random.Range (0.5f, 2.5f) * ((transform.position.x < 0) ? 1 : -1);
		onLost += Detach;
	}
	public override Vector3 MoveUpdate(){
		Vector3 ret = transform.position 
			+ Vector3.up * -1 * Rain.speed * Time.fixedDeltaTime * Control.globalMult
			+ Vector3.right * deviation * Time.fixedDeltaTime * Control.globalMult;
		
		if ((deviation >= 0 && ret.x < -1*(Control.limit + margin)) 
		    || (deviation <= 0 && ret.x > Control.limit + margin)){
			
			Detach();
			Destroy(gameObject);
		}
		return ret;
	}
	private void Detach(Entity _ent = null){
		transform.GetChild(0).GetComponent<ParticleSystem>().loop = false;
		transform.GetChild(0).parent = null;
	}
}
