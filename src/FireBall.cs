/*
 * Runs a pooled projectile that flies horizontally while spinning. It hurts the player on contact
 * only after a short grace period and despawns when it hits or leaves the screen.
 */
using UnityEngine;

public class FireBall : Entity
{
    public float speed = 4f;

    /// <summary>
    /// This is the grace time in seconds. MoveUpdate counts it down, and contact only hurts once it
    /// reaches 0.
    /// </summary>
    private float time = 0.5f;
    public bool direction = true;

    public override void OnEnable()
    {
        base.OnEnable();
        time = 0.5f;
    }


    public override Vector3 MoveUpdate()
    {
        if (time > 0)
            time -= Time.fixedDeltaTime;

        Vector3 pos = base.MoveUpdate();
        transform.localScale = new Vector3(direction ? -1 : 1, 1, 1);

        // When direction is true the ball moves left at speed units per second.
        pos += Time.deltaTime * speed * Vector3.right * (direction ? -1 : 1);

        return pos;
    }

	public override void GameUpdate() 
    {
		transform.rotation = Quaternion.Euler(
				transform.rotation.eulerAngles
				+ new Vector3(0f, 0f, Time.fixedDeltaTime * -500 * (direction ? -1f : 1.0f))
		);

		// The ball despawns one unit beyond Control.limit.
		if (Mathf.Abs(transform.position.x) > Control.limit + 1f) {
			PoolMaster.Despawn(gameObject);
		}
    }

    public void ThunderStruck()
    {
        Control.instance.GenericBonus(100, transform.position);

        Die();
    }

	public void Die() {
        PoolMaster.Despawn(gameObject);
    }

    public void OnTriggerEnter2D(Collider2D _info)
    {
        if ((_info.gameObject.tag == "Player") && (time <= 0))
        {
            // With wings the player takes no damage, but the ball is still consumed.
            if (!Control.instance.wings)
                Control.instance.HitMegaBrick();

            PoolMaster.Despawn(gameObject);
        }
    }
}
