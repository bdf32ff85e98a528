/*
 * Runs a pooled enemy that steers toward the player's x using a smoothed horizontal force instead
 * of patrolling. MoveUpdate moves by the current force and then eases the force toward a new
 * target, and GameUpdate handles dash kills and the walk animation. The trigger handlers choose
 * between killing it and hurting the player, and every kill goes through Die.
 */
using UnityEngine;

public class Enemy_Follower : Entity
{
    public Enemy.EnemyType type = Enemy.EnemyType.Succubus;
    public GameObject soul;

	private float horizontalSpeed = 3f;

	private bool direction;
	private float force = 0f;

    public Collider2D happyTrigger;

    private float range = 0.5f;

    public Sprite[] frames;

    private const float animTimeMax = .5f;
    private int lastFrame = 0;
    private float animTime = 0;

    public override void OnEnable()
    {
        alreadyMagnetized = false;
        // Force is reset so that a reused object starts at rest.
        force = 0f;
        transform.localScale = new Vector3(!direction ? 1 : -1, transform.localScale.y, transform.localScale.z);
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

    public void Die(bool drop = true)
    {
        // Passing drop as false, as hazard kills do, skips the soul. The tutorial step runs after
        // despawning.
        PoolMaster.Spawn("Entities", Control.instance.poof.name, transform.position, Quaternion.identity);

        if (drop)
        {
			GameObject s = PoolMaster.SpawnReference(
					"Entities", soul.name, transform.position, Quaternion.identity);

			Soul soul_comp = s.GetComponent<Soul>();
			soul_comp.Pick();
		}

        if (!Control.dead)
            Control.instance.enemiesKilled++;

        MissionManagement.MEvent(Session.Events.KillEnemy, (int)type);

		Audio.instance.Play(Audio.Clips.EnemyHit, 1f, transform.position.x / Control.limit);
        PoolMaster.Despawn(gameObject);

        if (Tutorial.running)
            StoreGeneral.instance.tutorial.Step3Enemy();
    }

    public override Vector3 MoveUpdate()
    {
		Vector3 pos = base.MoveUpdate();
		// During the tutorial it keeps only the base movement and does not follow the player.
		if (Tutorial.running)
            return pos;

        // The sprite is flipped when its facing disagrees with the sign of the force, and this
        // also resets the y and z scale to 1.
        if ((transform.localScale.x < 0f && force > 0)
            || (transform.localScale.x > 0f && force < 0))
            transform.localScale = new Vector3(force > 0 ? 1f : -1f, 1f, 1f);

        // The position uses the force from the previous step, so the update below only takes
        // effect on the next step.
        Vector3 newpos = pos + new Vector3(force, 0f, 0f) * Time.fixedDeltaTime;

        // Outside 0.5 units, the target force is three times the x gap, so a player 2 units to the
        // right gives a target of 6. With a blend of Time.deltaTime * 2 and a step of 0.02 s,
        // force moves 4% of the way toward it. Inside the range, or once the player is dead, force
        // decays toward 0.
        if (!Control.dead && (Mathf.Abs(Control.instance.player.transform.position.x - transform.position.x) > range))
            force = Mathf.Lerp(force, (Control.instance.player.transform.position.x - transform.position.x) * horizontalSpeed, Time.deltaTime * 2);
        else
            force = Mathf.Lerp(force, 0f, Time.fixedDeltaTime * 2);

        return newpos;
	}
	
	public override void GameUpdate()
    {
        happyTrigger.enabled = Control.instance.onSuperDash || Control.instance.wings;

        if ((Control.instance.levelDash)
            && (Vector3.SqrMagnitude(transform.position - Control.instance.player.transform.position) < 0.25f))
        {
            Die();
        }

        animTime += Time.fixedDeltaTime * Control.globalMult;
        if (animTime > animTimeMax)
            animTime = 0;

        // Step 3 maps back to 1, so the frames play 0, 1, 2, 1 over each 0.5 s cycle.
        int floor = Mathf.FloorToInt(animTime * 4 / animTimeMax);
        if (floor == 3)
            floor = 1;

        if (floor != lastFrame)
        {
            lastFrame = floor;
            GetComponent<SpriteRenderer>().sprite = frames[lastFrame];
        }
	}

	/// <summary>
	/// This repeats the checks on each physics step of an overlap.
	/// </summary>
	void OnTriggerStay2D(Collider2D _info) { OnTriggerEnter2D(_info); }

	public void OnTriggerEnter2D(Collider2D _info)
    {
		if (_info.gameObject.tag == "Hazard") {
			Die(false);
		}

        // Jumper kills are checked before the carry test, so they still happen while the enemy is
        // carried.
        if ((_info.gameObject.tag == "Jumper") && (Control.instance.onJump))
        {
            Die();
        }

        if (doCarry)
            return;

        if (_info.gameObject.tag == "Player")
        {
            if (Control.instance.onSuperDash || Control.instance.wings)
                Die();
            else if (transform.position.y > Control.instance.player.transform.position.y - 0.5f)
                Control.instance.HitEnemy();
        }
    }
}
