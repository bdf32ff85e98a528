/*
 * Handles a breakable brick that may belong to a BrickHive. A collision leads either to a good
 * break, which scores and kills the brick, or a bad break, which reports a hit to Control and
 * shows the cracked sprite. For hive members a good break kills the whole hive through
 * BrickHive.Hit. Die spawns the debris prefab from the pool and despawns the brick.
 */
using UnityEngine;

public class Brick : Entity {
	public GameObject destroy;
	public GameObject miniDestroy;
	public BrickHive hive;
	public Sprite normal;
	public Sprite broken;

	public override void OnEnable(){
		base.OnEnable();
		// Pooled objects are reused, so the intact sprite is restored on each enable.
		GetComponent<SpriteRenderer>().sprite = normal;

	}
	private void DoBroken(){
		GetComponent<SpriteRenderer>().sprite = broken;
		Audio.instance.Play(Audio.Clips.BreakWall, 1.0f, transform.position.x/Control.limit);
	}
	private void HiveGoodBreak(){
		// Hit kills every brick still linked to the hive, this one included, so no Die call
		// follows here; the bonus is 200, against 100 for a lone brick.
		hive.Hit (this, false);
		if (Tutorial.running) {
			StoreGeneral.instance.tutorial.Step3Enemy();
		}
		MissionManagement.MEvent(Session.Events.KillBrick, 1);
		Control.instance.BrickBonus (200);
	}
	private void GoodBreak(){
		if (Tutorial.running && StoreGeneral.instance.tutorial.step == 1) {
			StoreGeneral.instance.tutorial.Step3Enemy();
		}
		MissionManagement.MEvent(Session.Events.KillBrick, 1);
		Control.instance.BrickBonus (100);
		Die ();
	}
	private void BadBreak(){
		// danger is read before HitBrick, so the cracked sprite and sound depend on the state
		// before this hit.
		bool doSound = !Control.instance.danger;
		Control.instance.HitBrick ();
		if (doSound) {
			DoBroken();
		}
	}
	public override void OnLost(){
		if (hive != null) {
			hive.VJump(this);
		}
	}
	// Colisions
	public void OnTriggerEnter2D(Collider2D _info){
		if (_info.gameObject.tag == "Hazard") {
			Die();
			return;
		}

		if (hive != null) {
			// For hive members, a plain Player touch without super dash or wings is a bad break; a
			// lone brick ignores that touch.
			if (_info.gameObject.tag == "PlayerBrick" || _info.gameObject.tag == "Player") {
				if (Control.instance.onSuperDash || Control.instance.wings) {
					HiveGoodBreak();
				} else {
					BadBreak();
				}
			} else if (_info.gameObject.tag == "Jumper" && Control.instance.onJump) {
				HiveGoodBreak();
			}
		} else {
			if (_info.gameObject.tag == "PlayerBrick") {
				if (Control.instance.onSuperDash || Control.instance.wings) {
					GoodBreak();
				} else {
					BadBreak();
				}
			}else if (_info.gameObject.tag == "Player"){
				if (Control.instance.onSuperDash || Control.instance.wings){
					GoodBreak();
				}
			} else if (_info.gameObject.tag == "Jumper" && Control.instance.onJump){
				GoodBreak();
			}
		}
	}
	public override void GameUpdate(){
	}

	public void ThunderStruck(){
		if (hive == null) {
			Control.instance.GenericBonus(100, transform.position);
			Die();
		} else {
			Control.instance.GenericBonus(40, transform.position);
			Die();
		}
	}

	public void Die(bool _doSound = true){
		hive = null;
		if (_doSound) {
			Audio.instance.Play (Audio.Clips.BreakWall, 1.0f, transform.position.x / Control.limit);
		}

		PoolMaster.Spawn ("Entities", destroy.name, transform.position);
		
		PoolMaster.Despawn(gameObject);
	}
}
