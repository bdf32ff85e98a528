/*
 * Runs a pooled walking enemy that patrols sideways inside x = ±3.1, flipping its sprite at each
 * turn and cycling a walk animation. OnEnable rerolls direction and speed on each reuse,
 * MoveUpdate adds the sideways step to the base movement, and GameUpdate handles dash kills and
 * animation frames. The trigger handlers choose between killing it and hurting the player, and
 * every kill goes through Die.
 */
using UnityEngine;

public class Enemy : Entity
{
    public enum EnemyType
    {
        Demon,
        Elemental,
        Succubus,
        Gargoyle
    }

    public Sprite[] frames;
    public GameObject soul;
    public Enemy.EnemyType type;
	
	private const float originalSpeed = 3f;
	private float horizontalSpeed = 3f;
	private const float limit = 3.1f;

	private bool direction;
	public Collider2D happyTrigger;

	private const float animTimeMax = .5f;
	private int lastFrame = 0;
	private float animTime = 0;

    /// <summary>
    /// Pooled objects keep their old values, so speed and animation state are reset here before
    /// rerolling.
    /// </summary>
    public override void OnEnable()
    {
        alreadyMagnetized = false;
        horizontalSpeed = originalSpeed;

        direction = Random.Range(0f, 1f) < 0.5f;
        transform.localScale = new Vector3(direction ? 1 : -1, transform.localScale.y, transform.localScale.z);

        // If difficulty / 500 comes to 0.4, the base speed of 3 becomes a random value from 1.8 to
        // 4.2.
        float diff = Mathf.Clamp(Spowner.difficulty / 500, 0f, 0.8f);
        horizontalSpeed *= 1f + Random.Range(0f, diff) * (Random.Range(0f, 1f) > 0.5f ? -1f : 1f);

        if (LevelSystem.instance.metros < 1000)
            horizontalSpeed = 0f;

        animTime = 0;
        lastFrame = 0;
        GetComponent<SpriteRenderer>().sprite = frames[0];

        if (Tutorial.running)
            horizontalSpeed = 0f;
    }

    public override void OnLost()
    {
        if (Tutorial.running)
            StoreGeneral.instance.tutorial.Step1EnemyVoid();
        else
            LevelSystem.instance.VanishEnemy();
    }

    public void ThunderStruck()
    {
        Die();
    }

    /// <summary>
    /// Passing drop as false, as hazard kills do, skips the soul. The tutorial step runs after the
    /// object is already despawned.
    /// </summary>
    public void Die(bool drop = true)
    {
		PoolMaster.Spawn("Entities", Control.instance.poof.name, transform.position, Quaternion.identity);

		if (drop) {
			GameObject s = PoolMaster.SpawnReference(
					"Entities", soul.name, transform.position, Quaternion.identity);

			Soul soul_comp = s.GetComponent<Soul>();
			soul_comp.Pick();
		}

        MissionManagement.MEvent(Session.Events.KillEnemy, (int)type);
        if (!Control.dead)
            Control.instance.enemiesKilled++;

		Audio.instance.Play(Audio.Clips.EnemyHit, 1f, transform.position.x / Control.limit);
        PoolMaster.Despawn(gameObject);

        if (Tutorial.running)
            StoreGeneral.instance.tutorial.Step3Enemy();
    }
	
	public override Vector3 MoveUpdate()
    {
		Vector3 pos = base.MoveUpdate();

		pos +=
			Vector3.right * horizontalSpeed * Time.fixedDeltaTime
				* (direction ? 1 : -1) * Control.globalMult;

		// Past the limit it turns and is pushed back by twice the gap between the limit and its
		// current x. Starting from x = 3.0 and heading right, the gap is 0.1, so the position
		// moves 0.2 to the left.
		if (Mathf.Abs(pos.x) > limit) {
			direction = !direction;
			transform.localScale = new Vector3(
				direction ? 1 : -1, transform.localScale.y, transform.localScale.z
			);

			float distanceOut = limit - Mathf.Abs(transform.position.x);
			pos += Vector3.right * 2 * distanceOut * (direction ? 1 : -1);
		}

		return pos;
	}
	
	public override void GameUpdate()
    {
        happyTrigger.enabled = Control.instance.onSuperDash || Control.instance.wings;

        // During a level dash the enemy dies once it is within 0.5 units of the player, which is a
        // squared distance of 0.25.
        if ((Control.instance.levelDash)
            && (Vector3.SqrMagnitude(transform.position - Control.instance.player.transform.position) < 0.25f))
        {
            Die();
        }

        animTime += Time.fixedDeltaTime * Control.globalMult;
        if (animTime > animTimeMax)
            animTime = 0;

        // Multiplying animTime by 8 splits the 0.5 s cycle into steps, and mapping step 3 back to
        // 1 plays frames 0, 1, 2, 1. At animTime 0.3 the step is 2.
        int floor = Mathf.FloorToInt(animTime * 4 / animTimeMax);
        if (floor == 3)
            floor = 1;

        if (floor != lastFrame)
        {
            lastFrame = floor;
            GetComponent<SpriteRenderer>().sprite = frames[lastFrame];
        }
	}

	void OnTriggerStay2D(Collider2D _info)
    {
        // Forwarding repeats the checks on every physics step of an overlap, not only on the first
        // contact.
        OnTriggerEnter2D(_info);
	}

	public void OnTriggerEnter2D (Collider2D _info)
    {
		if (_info.gameObject.tag == "Hazard") {
			Die(false);
		}

        // While the enemy is carried, player and jumper contact is ignored, but hazards still kill
        // it.
        if (doCarry)
            return;

        if (_info.gameObject.tag == "Player")
        {
            if (Control.instance.onSuperDash || Control.instance.wings)
                Die();
            else if (transform.position.y > Control.instance.player.transform.position.y - 0.5f)
                Control.instance.HitEnemy();
        }

        if ((_info.gameObject.tag == "Jumper") && (Control.instance.onJump))
        {
            Die();
        }
    }
}
