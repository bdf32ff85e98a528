/*
 * Groups bricks so that one good break destroys them all. The constructor points each brick back
 * at the hive, Hit silently kills every brick still pointing at it under a single sound, and
 * Vanish unlinks them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrickHive {
	List<Brick> hive;
	public BrickHive(GameObject[] _bricks){
		hive = new List<Brick>();
		foreach (GameObject g in _bricks) {
			Brick b = g.GetComponent<Brick>();
			hive.Add(b);
			b.hive = this;
		}
	}
	public void VJump(Entity _e){
		if (Tutorial.running) {
			StoreGeneral.instance.tutorial.Step1EnemyVoid();
		}
		Vanish ();
	}
	public void Vanish(){
		foreach (Brick b in hive) {
			// The b.hive == this check skips bricks that already died, since Die clears their
			// link.
			if (b.hive == this) b.hive = null;
		}
		hive = null;
	}
	public void Hit(Brick _brick, bool _firstHit = false){
		Audio.instance.Play (Audio.Clips.BreakWall, 1.0f, 0.0f);
		foreach (Brick b in hive) {
			if (b.hive == this) b.Die (false);
		}
		Vanish ();
	}
}
