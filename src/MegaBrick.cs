/*
 * Runs an obstacle that hurts the player on contact outside a level dash and is destroyed by
 * hazards. It gives a bonus of 200 when struck by thunder, and Die leaves a destroy effect behind.
 */
using UnityEngine;

public class MegaBrick : Entity
{
    public GameObject destroy;

    public void OnTriggerEnter2D(Collider2D _info)
    {
        if ((_info.gameObject.tag == "PlayerBrick") && (!Control.instance.levelDash))
        {
            Control.instance.HitMegaBrick();
        }
        if (_info.gameObject.tag == "Hazard")
        {
            Die();
        }
    }
	
	public override void GameUpdate() {}

    public void ThunderStruck()
    {
        Control.instance.GenericBonus(200, transform.position);
        Die();
    }
    public void Die()
    {
		PoolMaster.Spawn("Entities", destroy.name, transform.position, Quaternion.identity);
		PoolMaster.Despawn(gameObject);
    }
}
