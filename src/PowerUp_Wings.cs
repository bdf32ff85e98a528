/*
 * Runs a wings power-up. When touched by the player, a pet or a picker, it reports a power-up
 * mission event, plays a sound, calls Control.PickWings, spawns the pick effect and despawns.
 */
using UnityEngine;

public class PowerUp_Wings : Entity
{	
	public void OnTriggerEnter2D(Collider2D _info)
    {
		if ((_info.gameObject.tag == "Player")
				|| (_info.gameObject.tag == "Pet")
				|| (_info.gameObject.tag == "Picker")) {
			
            MissionManagement.MEvent(Session.Events.PickPowerup, 1);

			Audio.instance.Play(Audio.Clips.Powerup, 1f, transform.position.x / Control.limit);
			Control.instance.PickWings();

			PoolMaster.Spawn("Entities", Control.instance.pick.name, transform.position, Quaternion.identity);
			PoolMaster.Despawn(gameObject);
		}
	}	
}
