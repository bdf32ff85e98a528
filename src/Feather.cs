/*
 * When touched by the player, a pet or a picker, the feather plays a sound, calls
 * Control.PickFeather, spawns the pick effect and returns itself to the pool.
 */
using UnityEngine;

public class Feather : Entity
{
    public void OnTriggerEnter2D(Collider2D _info)
    {
        if ((_info.gameObject.tag == "Player")
			|| (_info.gameObject.tag == "Pet")
			|| (_info.gameObject.tag == "Picker")) {

			Audio.instance.Play(Audio.Clips.Rune, 1f, transform.position.x / Control.limit);

            Control.instance.PickFeather();
			PoolMaster.Spawn("Entities", Control.instance.pick.name, transform.position, Quaternion.identity);

			PoolMaster.Despawn(gameObject);
		}
	}	
}
