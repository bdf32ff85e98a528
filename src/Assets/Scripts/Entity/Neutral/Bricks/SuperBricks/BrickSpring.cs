/*
 * Drives a brick that drifts sideways while falling and bounces between the play limits. A
 * PlayerBrick touch or a plain Player touch with super dash or wings, or a Jumper touch during a
 * jump, breaks it for 150 points. A PlayerBrick touch without them counts as a hit on Control.
 * Hazard, thunder or a good break all end in Die.
 */
using UnityEngine;

public class BrickSpring : Entity {
	private const float horizontalSpeed = 1.5f;
	private const int points = 150;
	public GameObject destroy;
	public GameObject miniDestroy;
	private bool direction;
	public Sprite normal;
	public Sprite broken;
	private float m_horizontalSpeed = horizontalSpeed;
	public override void OnEnable () {
		// Speed is scaled by a random factor from 0.5 to 1, giving 0.75 to 1.5 units per second,
		// and the starting side is a coin flip.
		m_horizontalSpeed = Random.Range (0.5f, 1)*horizontalSpeed;
		base.OnEnable ();
		direction = Random.Range (0.0f, 1.0f) < 0.5f;
		GetComponent<SpriteRenderer>().sprite = normal;
	}
	public override Vector3 MoveUpdate(){
		Vector3 ret = base.MoveUpdate ();
		ret += Vector3.right * m_horizontalSpeed * Time.fixedDeltaTime * ((direction)? 1 : -1) * Control.globalMult;
		// The position is not clamped: direction flips once x reaches ±limit, so the brick can
		// step past the edge for one update before heading back.
		if (ret.x <= Control.limit*-1 || ret.x >= Control.limit) {
			direction = !direction;
		}
		return ret;
	}
	private void DoBroken(){
		GetComponent<SpriteRenderer>().sprite = broken;
		Audio.instance.Play(Audio.Clips.BreakWall, 1.0f, transform.position.x/Control.limit);
	}
	private void GoodBreak(){
		if (Tutorial.running && StoreGeneral.instance.tutorial.step == 1) {
			StoreGeneral.instance.tutorial.Step3Enemy();
		}
		MissionManagement.MEvent(Session.Events.KillBrick, 1);
		Control.instance.BrickBonus (points);
		Die ();
	}
	private void BadBreak(){
		// danger is read before HitBrick, so the cracked sprite and sound reflect the state before
		// this hit.
		bool doSound = !Control.instance.danger;
		Control.instance.HitBrick ();
		if (doSound) {
			DoBroken();
		}
	}
	// Colisions
	public void OnTriggerEnter2D(Collider2D _info){
		if (_info.gameObject.tag == "Hazard") {
			Die();
			return;
		}
		if (_info.gameObject.tag == "PlayerBrick") {
			if (Control.instance.onSuperDash || Control.instance.wings){
				GoodBreak();
			}else{
				BadBreak();
			}
		}else if(_info.gameObject.tag == "Player") {
			if (Control.instance.onSuperDash || Control.instance.wings) {
				GoodBreak();
			}
		}else if (_info.gameObject.tag == "Jumper" && Control.instance.onJump) {
			GoodBreak();
		}
	}
	public void ThunderStruck(){
		Control.instance.GenericBonus (points, transform.position);
		Die ();
	}
	public override void GameUpdate(){
	}
	//Normal Brick death. Spawns "destroyed bricks" and returns the normal brick to its pool.
	public void Die(){
		
		PoolMaster.Spawn("Entities", destroy.name, transform.position);
		
		PoolMaster.Despawn(gameObject);

		Audio.instance.Play (Audio.Clips.BreakWall, 1.0f, transform.position.x / Control.limit);
	}
}
