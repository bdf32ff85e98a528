/*
 * Runs an obstacle like MegaBrick that also slides sideways, reversing at ±Control.limit. It gives
 * a bonus of 250 when struck by thunder.
 */
using UnityEngine;

public class MegaBrickSpring : Entity
{
	private const float horizontalSpeed = 1.5f;
	private float m_horizontalSpeed = 1.5f;

    public GameObject destroy;

    private bool direction;

    public override void OnEnable()
    {
        base.OnEnable();
        // Each reuse picks a speed from 0.75 to 1.5 and a random direction.
        m_horizontalSpeed = Random.Range(0.5f, 1.0f) * horizontalSpeed;
        direction = Random.Range(0f, 1f) < 0.5f;
    }

	public override Vector3 MoveUpdate() {
		Vector3 pos = base.MoveUpdate();
		pos += Vector3.right * m_horizontalSpeed * Time.fixedDeltaTime
				* (direction ? 1 : -1) * Control.globalMult;

		// The turn only flips direction and does not push the obstacle back, so the returned
		// position can sit slightly past the limit for that step.
		if ((pos.x <= Control.limit * -1) || (pos.x >= Control.limit))
			direction = !direction;

		return pos;
	}
	

    public void OnTriggerEnter2D(Collider2D _info)
    {
        // Contact hurts the player unless a level dash is active, and hazards destroy the
        // obstacle.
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
        Control.instance.GenericBonus(250, transform.position);
        Die();
    }
    public void Die()
    {
		PoolMaster.Spawn("Entities", destroy.name, transform.position);
		PoolMaster.Despawn(gameObject);
    }
}
