/*
 * Runs a collectible that takes a random sprite on each reuse. When the player, a pet or a picker
 * touches it, it gives a bonus of 75 and returns to the pool.
 */
using UnityEngine;

public class Pastelin : Entity
{
    public Sprite[] sprites;

    public override void OnEnable()
    {
        base.OnEnable();
        // The integer overload of Random.Range excludes its upper bound, so sprites must not be
        // empty.
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
    }

    public void OnTriggerEnter2D(Collider2D _info)
    {
        if ((_info.gameObject.tag == "Player")
		    || (_info.gameObject.tag == "Pet")
		    || (_info.gameObject.tag == "Picker")) {

			Audio.instance.Play(Audio.Clips.Prize, 1f,
			                    transform.position.x / Control.limit);

			Control.instance.GenericBonus(75, transform.position);
			PoolMaster.Despawn(gameObject);
		}
	}
}
