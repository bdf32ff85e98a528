/*
 * Runs an in-level pinata pickup. When touched by the player, a pet or a picker, it marks the
 * pinata as given in Flow, reports a mission event, adds one to the pinata stats and despawns with
 * the pick effect.
 */
using UnityEngine;

public class PinataIngame : Entity
{
	public void OnTriggerEnter2D(Collider2D _info)
    {
		if ((_info.gameObject.tag == "Player") 
			|| (_info.gameObject.tag == "Pet")
			|| (_info.gameObject.tag == "Picker")) {

			Audio.instance.Play(Audio.Clips.Pinata, 1f, transform.position.x / Control.limit);

			Flow.instance.pinataGiven = true;
			MissionManagement.MEvent(Session.Events.PickPinata, 1);
			Stats.AddPinata(1);

			PoolMaster.Spawn("Entities", Control.instance.pick.name, transform.position, Quaternion.identity);
			PoolMaster.Despawn(gameObject);
		}
	}	
}
