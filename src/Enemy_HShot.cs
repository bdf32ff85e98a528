/*
 * Runs a pooled enemy that fires fireballs toward the side of the screen opposite the one it
 * spawned on. OnEnable picks how many shots it gets and a random height threshold. GameUpdate
 * fires whenever its y drops below those thresholds and then handles dash kills and animation. The
 * trigger handlers choose between killing it and hurting the player.
 */
using UnityEngine;

public class Enemy_HShot : Entity
{
    public Enemy.EnemyType type = Enemy.EnemyType.Elemental;
    public GameObject soul;

    public GameObject ball;
    private bool direction;
    public float ratio = 0.25f;
    public float originalRatio = 0.15f;
    private float time;

    public Collider2D happyTrigger;

    private int shotnums = 0;
    private int maxShot = 1;
    private float rand;

    public Sprite[] frames;

    private const float animTimeMax = .5f;
    private int lastFrame = 0;
    private float animTime = 0;

    public override void OnEnable()
    {
        alreadyMagnetized = false;
        shotnums = 0;
        // Past 10000 metros it may fire twice, and rand is then drawn from 0 to 3 instead of 0 to
        // 6.
        maxShot = LevelSystem.instance.metros > 10000 ? 2 : 1;
        rand = Random.Range(0f, maxShot > 1 ? 3f : 6f);

        // Ratio is restored from originalRatio before the random scaling so that reuse from the
        // pool does not compound it. With difficulty / 500 at 0.4, diff is 0.2 and ratio ends up
        // within ±20%.
        ratio = originalRatio;

        // An enemy spawned left of centre gets direction true and faces right.
        direction = transform.position.x < 0;
        transform.localScale = new Vector3(direction ? 1 : -1, transform.localScale.y, transform.localScale.z);

        time = ratio * .3f;

        float diff = Mathf.Clamp01(Spowner.difficulty / 500) * 0.5f;
        ratio *= 1 + Random.Range(-1f * diff, diff);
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

    public override void GameUpdate()
    {
        // No shots fire once the player is dead. The first shot fires once y < rand + 9, and a
        // second one, when maxShot is 2, fires once y < rand. For example, with rand at 2 it fires
        // below y 11 and again below y 2.
        if (!Control.dead)
            if (((transform.position.y < rand) && (shotnums < maxShot))
                || ((transform.position.y < (rand + 9)) && (shotnums == 0)))
            {
                shotnums++;

                GameObject b = PoolMaster.SpawnReference("Entities",
                    ball.name, transform.position);
                // FireBall moves right when its direction is false, which is the case for an enemy
                // on the left, so the ball flies away from its spawn side.
                b.GetComponent<FireBall>().direction = !direction;

				Audio.instance.Play(Audio.Clips.Fireball, 1f, 0f);
            }

        happyTrigger.enabled = Control.instance.onSuperDash || Control.instance.wings;

        // During a level dash it dies within 0.5 units of the player.
        if ((Control.instance.levelDash)
            && (Vector3.SqrMagnitude(transform.position - Control.instance.player.transform.position) < 0.25f))
        {
            Die();
        }

        animTime += Time.fixedDeltaTime * Control.globalMult;
        if (animTime > animTimeMax)
            animTime = 0;

        // Step 3 maps back to 1, so the frames play 0, 1, 2, 1.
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
	void OnTriggerStay2D(Collider2D _info)
    {
        OnTriggerEnter2D(_info);
	}

	public void OnTriggerEnter2D (Collider2D _info)
    {
		if (_info.gameObject.tag == "Hazard") {
			Die(false);
		}

        // While carried, it ignores the player and jumpers.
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
