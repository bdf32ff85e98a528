/*
 * Runs the player side of an endless three-lane runner: lane changes from swipe, tap or tilt
 * input, speed tiers, short and distance-based dashes, power-up timers, hits, death, revive and
 * the fade transition between runs. Input handlers (InitializeDrag, EndDrag, Action) only change
 * currentTarget or start a dash, and FixedUpdate turns that into a position by animating along the
 * curve ac and wrapping past ±limit. Collision entry points (HitBrick, HitEnemy, HitMegaBrick) go
 * through SetShield or Die. Die leads either to Revive → Resurrect → RestRessurrect or to
 * FinallyDie → Transition, whose midpoint in FixedUpdate calls Restart. ControlAwake must run
 * first, because it assigns the static instance that the static speed getter dereferences.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class Control : MonoBehaviour
{
    /// <summary>
    /// Input schemes. In FixedUpdate only Tilt, Swipes and Tap have lane logic, so under Legacy the
    /// player's x just drifts with the accelerometer offset.
    /// </summary>
    public enum Scheme
    {
        Legacy,
        Swipes,
        Tilt,
        Tap
    }

    /// <summary>
    /// Assigned in ControlAwake. The static speed, points and basePoints getters read through it.
    /// </summary>
    public static Control instance;

    public GameObject player;
    public GameObject hit;
    public GameObject poof;
    public GameObject pick;
    public GameObject fire;
    public GameObject gfire;
    /// <summary>
    /// Both arrays are indexed by (int)Home.character in Choose. wingPositionsH gives a wing's x,
    /// mirrored for the second wing, and wingPositions gives its y.
    /// </summary>
    public float[] wingPositions;
    public float[] wingPositionsH;
    public Color[] wingColors;
    /// <summary>
    /// Lane-change easing curve. The time of its last key is the length of one lane move, and
    /// moveAnim is reset to that value on every lane change.
    /// </summary>
    public AnimationCurve ac;
    public GameObject pet;
    public GameObject miniCombo;
    public GameObject comboBonus;
    /// <summary>
    /// Per-character running frames, indexed by character, that DoAnimation cycles through.
    /// </summary>
    public Sprite[] frame0;
    public Sprite[] frame1;
    public Sprite[] frame2;
    public int enemiesKilled;
    public float[] shieldPositions;
    /// <summary>
    /// Tilt value smoothed in FixedUpdate at a rate of maxrecovery per second.
    /// </summary>
    public float lastIncl;
    /// <summary>
    /// Per-character body sprite and dash colour, applied in Choose.
    /// </summary>
    public Sprite[] states;
    public Color[] colors;
    public GameObject shieldObject;

    public static bool dead;
    public static bool shield;
    /// <summary>
    /// Mirrors magnetTime &gt; 0 and is updated by the magnetTime setter.
    /// </summary>
    public static bool magnetic;
    /// <summary>
    /// When set, Die resurrects in place instead of killing. RestRessurrect clears it again.
    /// </summary>
    public bool ankh;
    public bool summoning;
    public bool onTransition;
    public bool paused;

    /// <summary>
    /// Frame count and elapsed seconds used by Update to measure average FPS.
    /// </summary>
    int frames;
    float timeframes;
    /// <summary>
    /// Idle wobble of the "graph" child: a random target offset, a countdown to the next pick, and
    /// a smoothed velocity toward the target.
    /// </summary>
    Vector3 gOffset;
    float gOffsetTime;
    float gOffsetOTime;
    Vector3 gOffsetForce;
    /// <summary>
    /// Guards the midpoint work of a transition so it runs once per transition.
    /// </summary>
    bool doChange;
    GameObject portal;
    bool justUnpaused;
    /// <summary>
    /// Seconds left in the current lane-change animation. It counts down to 0 in FixedUpdate.
    /// </summary>
    float moveAnim;
    /// <summary>
    /// Screen position where the current drag started, compared against the pointer to measure
    /// swipes.
    /// </summary>
    Vector3 drag;
    bool onDrag;
    /// <summary>
    /// The transition counts down from transitionMaxTime. The first half fades to opaque and the
    /// second half fades back.
    /// </summary>
    float transitionTime = 0.75f;
    float transitionMaxTime = 1f;

    /// <summary>
    /// Movement multiplier picked every alive FixedUpdate: 2 in a tap dash, 1.5 with wings, 1
    /// otherwise, or an eased value during a level dash.
    /// </summary>
    public static float speedMult = 1;
    /// <summary>
    /// Scales gameplay timers. It drops to 0 at a transition midpoint and returns to 1, so
    /// countdowns freeze while the screen is black.
    /// </summary>
    public static float globalMult = 1;
    /// <summary>
    /// Half-width of the visible area on the z = 0 plane, recomputed by SetLimit. The three lanes
    /// span -limit to +limit.
    /// </summary>
    public static float limit = 3.5f;
    public static Scheme scheme = Scheme.Swipes;
    public static float hspeed = 30;

    /// <summary>
    /// True while a tap dash is running. The setter body is empty, so assignments change nothing.
    /// </summary>
    public bool onJump
    {
        get
        {
            return superDashTime > 0;
        }
        set
        {

        }
    }

    /// <summary>
    /// m_danger is a countdown. Setting true arms it at 15, and FixedUpdate decreases it by scaled
    /// fixed time, so danger lasts about 15 seconds. While danger is on, an unshielded brick hit
    /// kills and the fire rises.
    /// </summary>
    public bool danger
    {
        get
        {
            return m_danger > 0;
        }
        set
        {
            if (value)
            {
                m_danger = 15;
                // The first danger on this device shows a one-time message. The flag is persisted
                // in NotifFire.
                if (!notifFire)
                {
                    NotifFire();
                }
            }
            else
            {
                m_danger = -1;
            }
        }
    }

    /// <summary>
    /// Energy bar, expected to stay between 0 and 1. Each write updates the HUD. Reaching 1 outside
    /// the tutorial and outside a level dash calls Summon, which writes 0 back, and that write does
    /// not trigger again.
    /// </summary>
    public float dash
    {
        get
        {
            return m_dash;
        }
        set
        {
            m_dash = value;
            StoreGeneral.instance.hud.SetBarra(m_dash);
            if (value >= 1 && !Tutorial.running && !levelDash)
            {
                Summon();
            }
        }
    }

    /// <summary>
    /// Covers both the distance-based level dashes and the short tap dash. It is false once dead.
    /// </summary>
    public bool onSuperDash
    {
        get
        {
            return !dead && (levelDash || superDashTime > 0);
        }
    }

    public bool wings
    {
        get
        {
            return wingsTime > 0;
        }
        set
        {

        }
    }

    /// <summary>
    /// The setter reacts only to edges by comparing the old value with the new one before storing
    /// it. Going from 0 to positive starts the wing loop. Going from positive to 0 or below clears
    /// obstacles with DoPuf and plays the end effect. Any value of 0 or below fades the loop.
    /// </summary>
    float wingsTime
    {
        get
        {
            return m_wingsTime;
        }
        set
        {
            if (m_wingsTime <= 0 && value > 0)
            {
                Audio.instance.StartLoop(Audio.Clips.Wings);
            }
            if (m_wingsTime > 0 && value <= 0)
            {
                DoPuf();
                DoPowerupFX_end();
            };
            if (value <= 0)
            {
                Audio.instance.FadeLoop(Audio.Clips.Wings);
            }
            m_wingsTime = value;
        }
    }

    /// <summary>
    /// Souls fill the dash bar only when neither the logical nor the visual bonus stage is active.
    /// </summary>
    public bool gettingDash
    {
        get
        {
            return !LevelSystem.instance.onBonus && !LevelSystem.instance.onBonusVisually;
        }
        set
        {

        }
    }

    /// <summary>
    /// Rising to a higher tier sets speedIncr to 0, so the speed getter blends up from the previous
    /// tier while Update ramps speedIncr back to 1 over one second. Dropping sets speedIncr to 1,
    /// so the lower tier applies at once.
    /// </summary>
    int speedTier
    {
        get
        {
            return m_speedTier;
        }
        set
        {
            if (m_speedTier < value)
            {
                speedIncr = 0f;
            }
            else if (m_speedTier > value)
            {
                speedIncr = 1f;
            }
            m_speedTier = value;
        }
    }

    int m_speedTier;
    float speedIncr;
    /// <summary>
    /// Seconds left of post-revive recovery. Resurrect sets it to maxrecovery and Restart sets it
    /// to -1. While it is positive, speed is pulled back toward speedBase.
    /// </summary>
    static float recovery;

    public static float speedIncrement;
    public static float speedHit;

    /// <summary>
    /// Example: tier 2, speedIncr 0.5, no recovery, speedHit 0. step1 = 6 + 1·0.5 = 6.5 and step2 =
    /// 6 + 2·0.5 = 7, so the result is 6.75. With speedHit 2 it becomes 4.75, which is clamped up
    /// to 6. Tier 4 reaches step2 = 8, which is speedMax. A negative recovery gives a t above 1,
    /// and Lerp clamps it.
    /// </summary>
    public static float speed
    {
        get
        {
            float tierStep = 0.5f;
            float step1Speed = speedBase + Mathf.Clamp(instance.speedTier - 1, 0, tierMax) * tierStep;
            float step2Speed = speedBase + instance.speedTier * tierStep;
            float finalSpeed = Mathf.Lerp(step1Speed, step2Speed, instance.speedIncr);
            float recSpeed = Mathf.Lerp(speedBase, finalSpeed, 1 - recovery / maxrecovery);
            return Mathf.Clamp(recSpeed - speedHit, speedBase, speedMax);
        }
    }

    /// <summary>
    /// Speed relative to the base, from 1 at 6 up to about 1.33 at 8.
    /// </summary>
    public static float speedProp
    {
        get
        {
            return speed / speedBase;
        }
    }

    /// <summary>
    /// Returns 0 until both singletons exist, so it can be read safely before a run starts.
    /// </summary>
    public int points
    {
        get
        {
            if (instance == null || LevelSystem.instance == null)
                return 0;
            return Mathf.FloorToInt(basePoints + bonusPoints);
        }
    }

    /// <summary>
    /// Three points per soul plus one per distance unit. For example, 40 souls and 500 units give
    /// 620.
    /// </summary>
    public int basePoints
    {
        get
        {
            if (instance == null || LevelSystem.instance == null)
                return 0;
            return Mathf.FloorToInt(instance.total * 3 + LevelSystem.instance.metros);
        }
    }

    /// <summary>
    /// The skill progress moves the reach time from 3 toward maxrecovery (10). For example, a
    /// distance of 300 at progress 0 gives 300 / 3 / 20 = 5, which becomes the peak speedMult of
    /// the initial dash.
    /// </summary>
    public float iDashSpeed
    {
        get
        {
            float meters = Skills.GetInitialDashDistance();
            float maxSpeedTime = Mathf.Lerp(3, maxrecovery, Skills.SkillProgress(Skills.Skill.StartDash));
            return meters / maxSpeedTime / 20;
        }
    }

    /// <summary>
    /// Same formula as iDashSpeed, using the final-dash skill and distance.
    /// </summary>
    public float fDashSpeed
    {
        get
        {
            float meters = Skills.GetFinalDashDistance();
            float maxSpeedTime = Mathf.Lerp(3, maxrecovery, Skills.SkillProgress(Skills.Skill.FinalDash));
            return meters / maxSpeedTime / 20;
        }
    }

    /// <summary>
    /// Bonus points collected from bricks, generic combos and streaks. Both are added to the score
    /// on top of basePoints.
    /// </summary>
    int brickExtra = 0;
    int streakExtra = 0;
    public int bonusPoints
    {
        get
        {
            return brickExtra + streakExtra;
        }
    }

    /// <summary>
    /// Hits are ignored while the invulnerability timer runs, during a transition, or in debug
    /// immortal mode.
    /// </summary>
    bool phase
    {
        get
        {
            return invulneratility > 0 || onTransition || DebugMenu.inmortal;
        }
        set
        {

        }
    }

    /// <summary>
    /// Number of souls that fill the dash bar at a fill rate of 1: 46 in the tutorial and 150
    /// otherwise.
    /// </summary>
    public int jumpQty
    {
        get
        {
            return Tutorial.running ? 46 : 150;
        }
        set
        {

        }
    }

    /// <summary>
    /// FixedUpdate decreases this every tick, so it keeps going negative. The end effects fire only
    /// on the positive-to-non-positive crossing. The static magnetic flag is kept in sync on every
    /// write.
    /// </summary>
    float magnetTime
    {
        get
        {
            return m_magnetTime;
        }
        set
        {
            if (m_magnetTime <= 0 && value > 0)
            {
                Audio.instance.StartLoop(Audio.Clips.Magnetism);
            }
            if (value <= 0 && m_magnetTime > 0)
            {
                Audio.instance.FadeLoop(Audio.Clips.Magnetism);
                DoPowerupFX_end();
            };
            m_magnetTime = value;
            magnetic = value > 0;
        }
    }
    /// <summary>
    /// Seconds of hit immunity. FixedUpdate counts it down and makes the sprite blink while it is
    /// positive.
    /// </summary>
    float invulneratility;
    float m_magnetTime;
    float m_dash;
    float m_wingsTime;
    public const float speedBase = 6;
    public const float speedMax = 8;
    float startVel;
    float targetVel = 1000;
    /// <summary>
    /// Remaining distance of the initial and final dashes, decreased by DeltaMetros. A value of -1
    /// means the dash is off.
    /// </summary>
    public float iDash = -1;
    public float fDash = -1;
    public float m_danger;
    /// <summary>
    /// Baseline y of the player, captured in ControlAwake. FixedUpdate raises the target y by 2
    /// from it during dashes, wings or green fire.
    /// </summary>
    public static float originalY;

    /// <summary>
    /// Distance countdowns. While positive, every 500 units grant 50 souls (coinBonus) or one
    /// feather (featherBonus). A value of -1 disables them.
    /// </summary>
    public float coinBonus = -1;
    public float featherBonus = -1;

    /// <summary>
    /// Seconds until the shield comes back after being lost. A value of -1 means no regeneration is
    /// pending.
    /// </summary>
    public float shieldRegen = -1;

    public bool levelDash
    {
        get
        {
            return iDash > 0 || fDash > 0;
        }
    }

    /// <summary>
    /// Number of Summon calls this run, reset in Restart.
    /// </summary>
    public int fevers;
    /// <summary>
    /// Unscaled play time, which excludes pause, limbo and death.
    /// </summary>
    public float time;
    const int tierMax = 4;

    /// <summary>
    /// Converts pixels to centimetres through the screen DPI, using 96 when the DPI is unknown. For
    /// example, 96 px at 96 dpi is one inch, or 2.54 cm, and the 0.5 cm swipe threshold is about 19
    /// px at that density.
    /// </summary>
    public static float GetCm(float _pix)
    {
        float dpi = Screen.dpi;
        if (dpi <= 0)
            dpi = 96;
        float cm = _pix / dpi;
        cm *= 2.54f;
        return cm;
    }

    /// <summary>
    /// Unity does not call a method with this name by itself, so it has to be invoked before other
    /// members are used. It assigns instance, resets the per-run statics, and runs SetLimit, which
    /// needs Camera.main. It also records the player's starting height.
    /// </summary>
    public void ControlAwake()
    {
        MissionManagement.Initialize();
        MissionManagement.StartGame();

        instance = this;
        dead = false;
        speedHit = 0;
        speedIncrement = 0;
        speedTier = 0;
        total = 0;
        totalFeathers = 0;
        brickExtra = 0;
        streakExtra = 0;
        globalMult = 1;
        iDash = -1;
        fDash = -1;
        speedMult = 1;
        ClearPowerups();
        originalY = player.transform.position.y;
        SetLimit();
        targetVel = 1000;
        startVel = 0;
        StoreGeneral.instance.hud.Hide();
        noSavemeRecord = 0;
        noSavemePoints = 0;
    }

    /// <summary>
    /// Magnet and wings are cleared through their setters, so any active loop fades and the end
    /// effects run. Ending active wings also clears obstacles through DoPuf.
    /// </summary>
    void ClearPowerups()
    {
        shield = false;
        magnetTime = 0;
        player.transform.Find("thunder").GetComponent<Thunder>().Deactivate();
        wingsTime = 0;
    }

    /// <summary>
    /// Casts a ray through the bottom-left screen corner onto the z = 0 plane. The absolute x of
    /// the hit point is the half-width of the view at the depth where the player moves.
    /// </summary>
    void SetLimit()
    {
        Ray ray = Camera.main.ScreenPointToRay(Vector3.zero);
        var p = new Plane(Vector3.forward * -1, Vector3.zero);
        float dist = 0;
        p.Raycast(ray, out dist);
        limit = Mathf.Abs(ray.GetPoint(dist).x);
    }

    /// <summary>
    /// Starts the fade that FixedUpdate drives. The portal is remembered only when alive, and the
    /// dead flag at the midpoint decides between starting a level and resetting after death.
    /// </summary>
    public void Transition(GameObject _portal = null)
    {
        if (!dead)
        {
            portal = null;
            portal = _portal;
            GameObject.Find("fade").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        else
        {
            GameObject.Find("fade").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        transitionTime = transitionMaxTime;
        onTransition = true;
        doChange = false;
    }

    /// <summary>
    /// Restores the persisted one-time fire-message flag, applies character visuals and syncs the
    /// bar.
    /// </summary>
    void Start()
    {
        notifFire = PlayerPrefs.GetInt("notifFire", 0) > 0;
        Choose();
        StoreGeneral.instance.hud.SetBarra(dash);
    }

    void NotifFire()
    {
        notifFire = true;
        PlayerPrefs.SetInt("notifFire", 1);
        StoreGeneral.instance.hud.ShowMessage(Localization.GetCapitalized(131, 200, true), 3);
    }

    /// <summary>
    /// Gathers every object with the listed tags and returns each one to the pool, walking the list
    /// backwards.
    /// </summary>
    public void ClearScene()
    {
        List<GameObject> gos = new List<GameObject>();
        gos.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Projectile"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Brick"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Portal"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Soul"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Powerup"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Scenario"));
        for (int c = gos.Count - 1; c >= 0; c--)
        {
            PoolMaster.Despawn(gos[c]);
        }
    }

    /// <summary>
    /// Removes only enemies, projectiles and bricks. A revive therefore keeps souls, portals,
    /// power-ups and scenery.
    /// </summary>
    public void ClearSceneObstacles()
    {
        List<GameObject> gos = new List<GameObject>();
        gos.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Projectile"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Brick"));
        for (int c = gos.Count - 1; c >= 0; c--)
        {
            PoolMaster.Despawn(gos[c]);
        }
    }

    public void ClearTutorial()
    {
        brickExtra = 0;
        dash = 0;
        LevelSystem.instance.metros = 0;
        Flow.instance.Restart();
    }

    /// <summary>
    /// A pet value of -1 means none is equipped. Otherwise the pet prefab is spawned at the player.
    /// </summary>
    public void StartGame()
    {
        if (PetStats.pet != -1)
        {
            Instantiate(pet, player.transform.position, Quaternion.identity);
        }
        Choose();
    }

    /// <summary>
    /// Full reset run at the death midpoint of a transition. ClearPowerups comes before ClearScene,
    /// so anything DoPuf spawns is swept as well. Danger is switched off through its setter
    /// (m_danger = -1). recovery = -1 lets the speed getter use the full tier speed right away.
    /// </summary>
    public void Restart()
    {
        SetLimit();
        LevelSystem.instance.Restart();
        Flow.instance.Restart();
        StoreGeneral.instance.tutorial.Check();
        Pet.Restart();
        ClearPowerups();
        player.transform.Find("graph").GetComponent<SpriteRenderer>().enabled = true;
        ClearScene();
        dead = false;
        transform.Find("shockwave").transform.localScale = Vector3.zero;
        dash = 0;
        total = 0;
        totalFeathers = 0;
        shieldRegen = -1;
        enemiesKilled = 0;
        fevers = 0;
        recovery = -1;
        peaceGreenFireTime = 0;
        peaceTime = 0;
        speedTier = 0;
        brickExtra = 0;
        streakExtra = 0;
        danger = false;
        summoning = false;
        currentTarget = 1;
        prevTarget = 1;
        frames = 0;
        timeframes = 0;
        time = 0;
        iDash = -1;
        fDash = -1;
        featherBonus = -1;
        coinBonus = -1;
        targetVel = 1000;
        startVel = 0;
        speedHit = 0;
        speedIncrement = 0;
        noSavemeRecord = 0;
        noSavemePoints = 0;
        restarts = 0;
        queuedPrice = -1;
        free_restart = false;
        StoreGeneral.instance.hud.SetBarra(dash);
    }

    /// <summary>
    /// Unity calls this when the app loses or regains focus. It pauses only when going to
    /// background during a game and never unpauses on return.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(StoreGeneral.inGame && pauseStatus)
        {
            PauseToggle(true);
        }
    }

    /// <summary>
    /// Ignored while dead or in limbo, and while a tutorial text is showing. Setting timeScale to 0
    /// also stops FixedUpdate and every scaled timer here.
    /// </summary>
    public void PauseToggle(bool _pause)
    {
        if (!dead && !LevelSystem.instance.limbo)
        {
            if (!Tutorial.running || !StoreGeneral.instance.tutorial.text)
            {
                paused = _pause;
                Time.timeScale = _pause ? 0 : 1;
                if (_pause)
                    StoreGeneral.instance.pause.Show();
                else
                    StoreGeneral.instance.pause.Hide();
                StoreGeneral.instance.hud.transform.Find("pause_button").gameObject.SetActive(!paused);
                if (!_pause)
                {
                    justUnpaused = true;
                }
            }
        }
    }

    /// <summary>
    /// Home.character indexes every per-character array, so each array needs an entry for each
    /// character. Seven fx children named 0 to 6 sit under each wing, and only the one matching the
    /// character stays active.
    /// </summary>
    void Choose()
    {
        if (player)
        {
            player.transform.Find("graph").GetComponent<SpriteRenderer>().sprite =
                states[(int)Home.character];
            Color characterColor = colors[(int)Home.character];
            Color wingColor = wingColors[(int)Home.character];
            DashEffect.instance.color = characterColor;
            player.transform.Find("graph/wing1").GetComponent<SpriteRenderer>().color = wingColor;
            player.transform.Find("graph/wing2").GetComponent<SpriteRenderer>().color = wingColor;
            player.transform.Find("graph/wing1").localPosition = new Vector3(wingPositionsH[(int)Home.character], wingPositions[(int)Home.character]);
            player.transform.Find("graph/wing2").localPosition = new Vector3(wingPositionsH[(int)Home.character] * -1, wingPositions[(int)Home.character]);
            for (int c = 0; c < 7; c++)
            {
                player.transform.Find("graph/wing1/fx/" + c.ToString()).gameObject.SetActive(c == (int)Home.character);
                player.transform.Find("graph/wing2/fx/" + c.ToString()).gameObject.SetActive(c == (int)Home.character);
            }
            transform.Find("shockwave").GetComponent<Renderer>().material.SetColor("_TintColor", wingColors[(int)Home.character]);
        }
    }

    /// <summary>
    /// Duration shrinks with speed, from 0.2 s at speedBase to 0.1 s at speedMax. For example,
    /// speed 7 gives InverseLerp = 0.5 and a 0.15 s dash, and the slash is emitted at 75 %, about
    /// 0.11 s in. Invoke uses scaled time.
    /// </summary>
    public void DoSuperDash()
    {
        if (dead || wings || levelDash || onSuperDash)
        {
            return;
        }
        superDashTime = Mathf.Lerp(0.2f, 0.1f, Mathf.InverseLerp(speedBase, speedMax, speed));
        Invoke("EmitSlash", superDashTime * 0.75f);
        Audio.instance.Play(Audio.Clips.Jump);
        Audio.instance.Play(Audio.Clips.Swipe);
        if (Tutorial.running && StoreGeneral.instance.tutorial.step == 2)
        {
            StoreGeneral.instance.tutorial.Tap();
        }
    }

    void EmitSlash()
    {
        player.transform.Find("graph/slash").GetComponent<ParticleSystem>().Emit(1);
    }

    /// <summary>
    /// Records the press position. EndDrag and Update compare later pointer positions against it.
    /// </summary>
    public void InitializeDrag()
    {
        drag = Input.mousePosition;
        onDrag = true;
    }

    /// <summary>
    /// Lanes run 0, 1, 2 and wrap, so 2 goes to 0. On that wrap the doppelganger is shown to draw
    /// the player entering from the opposite edge. The swipe sound is panned by x / limit, which
    /// ranges from -1 to 1.
    /// </summary>
    void IncreaseTarget()
    {
        Audio.instance.Play(Audio.Clips.Swipe, 1, player.transform.position.x / limit);
        prevTarget = currentTarget;
        moveAnim = ac[ac.length - 1].time;
        currentTarget++;
        currentTarget %= 3;
        if (prevTarget == 2 && currentTarget == 0)
        {
            Doppleganger.instance.gameObject.SetActive(true);
        }
        if (Tutorial.running && StoreGeneral.instance.tutorial.step == 0)
        {
            StoreGeneral.instance.tutorial.Tap();
        }
    }

    /// <summary>
    /// Moves one lane toward _pos. For example, PickWings calls it with 1, so lane 0 increases to 1
    /// and lane 2 decreases to 1.
    /// </summary>
    void SetTarget(int _pos)
    {
        if (_pos > currentTarget || (currentTarget == 0 && _pos == 2))
        {
            IncreaseTarget();
        }
        else if (_pos < currentTarget || (currentTarget == 2 && _pos == 0))
        {
            DecreaseTarget();
        }
    }

    /// <summary>
    /// Mirror of IncreaseTarget: 0 wraps to 2, and that wrap shows the doppelganger.
    /// </summary>
    void DecreaseTarget()
    {
        Audio.instance.Play(Audio.Clips.Swipe, 1, player.transform.position.x / limit);
        prevTarget = currentTarget;
        moveAnim = ac[ac.length - 1].time;
        if (currentTarget == 0)
        {
            currentTarget = 2;
        }
        else
        {
            currentTarget--;
        }
        if (prevTarget == 0 && currentTarget == 2)
        {
            Doppleganger.instance.gameObject.SetActive(true);
        }
        if (Tutorial.running && StoreGeneral.instance.tutorial.step == 0)
        {
            StoreGeneral.instance.tutorial.Tap();
        }
    }

    /// <summary>
    /// onDrag is cleared before the other early returns, so a rejected gesture still ends the drag.
    /// Moves under 0.5 cm are ignored. A mostly vertical move acts as Action, and a horizontal one
    /// changes lane. dif is start minus current, so for example a drag from (100,200) to (300,220)
    /// gives dif (-200,-20), which is horizontal with a negative x and steps one lane right.
    /// </summary>
    public void EndDrag()
    {
        if (!onDrag)
        {
            return;
        }
        onDrag = false;
        if (paused)
        {
            return;
        }
        if (scheme != Scheme.Swipes)
        {
            return;
        }
        if (wings)
        {
            return;
        }
        if (GetCm((drag - Input.mousePosition).magnitude) < .5f)
        {
            return;
        }
        Vector3 dif = drag - Input.mousePosition;
        if (Mathf.Abs(dif.x) < Mathf.Abs(dif.y))
        {
            Action();
        }
        else
        {
            if (dif.x < 0)
            {
                IncreaseTarget();
            }
            if (dif.x > 0)
            {
                DecreaseTarget();
            }
        }
        // Resets the reference point, so movement after this is measured from here.
        drag = Input.mousePosition;
    }

    /// <summary>
    /// Adds to the brick bonus and floats an "x&lt;points&gt;" label near the player using style
    /// set 3.
    /// </summary>
    public void BrickBonus(int _points)
    {
        brickExtra += _points;
        Cartilito(_points.ToString(), 3, _prefix: "x");
        StoreGeneral.instance.hud.ShowBonus(_points);
    }

    /// <summary>
    /// Same bonus pool as BrickBonus, but the label spawns at the given world position with style
    /// set 2.
    /// </summary>
    public void GenericBonus(int _points, Vector3 _pos)
    {
        brickExtra += _points;
        GameObject newMC = PoolMaster.SpawnReference("Entities", miniCombo.name, _pos, Quaternion.identity);
        newMC.GetComponent<MiniCombo>().text = _points.ToString();
        newMC.GetComponent<MiniCombo>().prefix = "x";
        newMC.GetComponent<MiniCombo>().set = 2;
        StoreGeneral.instance.hud.ShowBonus(_points);
    }

    public void StreakBonus(int _points)
    {
        streakExtra += _points;
        Cartilito(_points.ToString(), 3, _prefix: "x");
        StoreGeneral.instance.hud.ShowBonus(_points);
    }

    /// <summary>
    /// Alternates the label side when the player is centred, and keeps a show-off countdown that
    /// raises the fire at the start of a run.
    /// </summary>
    bool alternateCartilito;
    float fireShowOff;

    /// <summary>
    /// Labels normally appear 1.5 units toward the screen centre from the player and 1 unit up.
    /// Within 0.1 of centre they alternate sides. During wings or a level dash they sit on a
    /// radius-2 circle, and angleWings steps through 150, 30, 120, 60, 90, 30, 120 and so on.
    /// _points picks the ComboBonus prefab instead of MiniCombo.
    /// </summary>
    public void Cartilito(string _texto, int _set, bool _points = false, string _prefix = "")
    {
        if (!dead)
        {
            float pos = player.transform.position.x;
            if (Mathf.Abs(pos) < .1f)
            {
                pos += (alternateCartilito ? 1 : -1) * 1.5f;
                alternateCartilito = !alternateCartilito;
            }
            else
            {
                pos += (pos < 0 ? 1 : -1) * 1.5f;
            }
            Vector3 cartilitoPosition = new Vector3(pos, player.transform.position.y + 1);
            if (instance.wings || levelDash)
            {
                cartilitoPosition = new Vector3(Mathf.Cos(angleWings * Mathf.Deg2Rad), Mathf.Sin(angleWings * Mathf.Deg2Rad)) * 2f;
                cartilitoPosition += player.transform.position;
                if (angleWings > 90)
                {

                }
                else
                {
                    angleWings += 30;
                    if (angleWings > 90)
                    {
                        angleWings = 150;
                    }
                }
                angleWings = 180 - angleWings;
            }
            if (!_points)
            {
                GameObject newMC = PoolMaster.SpawnReference("Entities", miniCombo.name, cartilitoPosition, Quaternion.identity);
                newMC.GetComponent<MiniCombo>().text = _texto;
                newMC.GetComponent<MiniCombo>().prefix = _prefix;
                newMC.GetComponent<MiniCombo>().set = _set;
            }
            else
            {
                GameObject newMC = PoolMaster.SpawnReference("Entities", comboBonus.name, cartilitoPosition, Quaternion.identity);
                newMC.GetComponent<ComboBonus>().text = _texto;
                newMC.GetComponent<ComboBonus>().prefix = _prefix;
            }
        }
    }

    /// <summary>
    /// Projects the player's screen point onto the z = 5 plane, so the shockwave sits behind the
    /// player at the same spot on screen.
    /// </summary>
    void SetShockwave()
    {
        Vector3 center = Camera.main.WorldToScreenPoint(player.transform.position);
        var ray = Camera.main.ScreenPointToRay(center);
        var plane = new Plane(Vector3.forward, new Vector3(0, 0, 5));
        var distance = 0f;
        plane.Raycast(ray, out distance);
        Vector3 target = ray.GetPoint(distance);
        transform.Find("shockwave").position = target;
    }

    float shockwaveT;

    /// <summary>
    /// While alive, the shockwave follows the player at zero scale with its collider off and its
    /// body kinematic. Once dead, the collider turns on and the scale grows from 0 to 100 as
    /// shockwaveT rises by half a unit per second, so it takes 2 seconds.
    /// </summary>
    void HandleShockwave()
    {
        if (!dead)
        {
            SetShockwave();
            shockwaveT = 0;
        }
        transform.Find("shockwave").GetComponent<CircleCollider2D>().enabled = dead;
        transform.Find("shockwave").GetComponent<Rigidbody2D>().isKinematic = !dead;
        if (!dead && transform.Find("shockwave").localScale != Vector3.zero)
        {
            transform.Find("shockwave").localScale = Vector3.zero;
        }
        if (Mathf.Abs(transform.Find("shockwave").localScale.x - (dead ? 100 : 0f)) > 0.1f)
        {
            transform.Find("shockwave").localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 100, shockwaveT);
            shockwaveT = Mathf.Clamp(shockwaveT + Time.fixedDeltaTime * (dead ? 1 : -1) / 2, 0, 1);
        }
    }

    /// <summary>
    /// A single fire-danger loop shared by the red and green fires, held so that it is started once
    /// and faded once.
    /// </summary>
    Audio.Loop fireLoop;

    /// <summary>
    /// Spends travelled distance on each countdown. The initial dash ending gives 2 seconds of
    /// invulnerability. The final dash ending calls Die, and since finalDash is false by then, that
    /// death is real. For bonuses, a remainder of 10 with a delta of 12 gives 50 souls, and the
    /// counter resets to 500 without carrying the overshoot.
    /// </summary>
    public void DeltaMetros(float _delta)
    {
        if (iDash > 0)
        {
            iDash -= _delta;
            if (iDash < 0)
            {
                invulneratility = 2;
                Audio.instance.FadeLoop(Audio.Clips.DashWind);
                DoPowerupFX_end();
            }
        }
        if (fDash > 0)
        {
            fDash -= _delta;
            if (fDash <= 0)
            {
                Die();
                Audio.instance.FadeLoop(Audio.Clips.DashWind);
            }
        }
        if (coinBonus > 0)
        {
            coinBonus -= _delta;
            if (coinBonus <= 0)
            {
                total += 50;
                coinBonus = 500;
            }
        }
        if (featherBonus > 0)
        {
            featherBonus -= _delta;
            if (featherBonus <= 0)
            {
                Stats.AddFeathers(1);
                featherBonus = 500;
            }
        }
    }

    public int m_total;
    public int totalFeathers;

    /// <summary>
    /// Writing through the property keeps the HUD soul count in sync. Writing m_total directly
    /// skips the HUD.
    /// </summary>
    public int total
    {
        get
        {
            return m_total;
        }
        set
        {
            m_total = value;
            StoreGeneral.instance.hud.SetSouls(m_total);
        }
    }

    /// <summary>
    /// Unscaled seconds left in a hit-stop, ended in Update.
    /// </summary>
    float miniSpasm;

    void FixedUpdate()
    {
        // The HUD is refreshed every physics tick, whether the player is alive or dead.
        StoreGeneral.instance.hud.SetPoints(basePoints, bonusPoints);
        StoreGeneral.instance.hud.SetBoosts();
        StoreGeneral.instance.hud.SetBarra(m_dash);
        HandleShockwave();
        if (invulneratility > 0)
        {
            invulneratility -= Time.fixedDeltaTime * globalMult;
        }
        if (!Tutorial.running)
        {
            // Each tick adds 40·dt·speedMult·globalMult / 1000, or / 500 past 1000 distance. At a
            // 0.02 s step with both multipliers at 1, that is 0.04 per second, reaching the cap of
            // 2 in 50 s, or twice as fast past 1000.
            speedIncrement = Mathf.Clamp(speedIncrement + 2 * Time.fixedDeltaTime * 20 * speedMult * globalMult / (LevelSystem.instance.metros > 1000 ? 500 : 1000), 0, 2);
        }
        else
        {
            speedIncrement = 0;
        }
        if (recovery > 0)
        {
            recovery -= Time.fixedDeltaTime * globalMult;
        }
        // speedHit decays by 0.4 per second at multipliers of 1, so a stumble's value of 2 is gone
        // after 5 seconds, and the speed getter subtracts it.
        speedHit = Mathf.Clamp(speedHit - 2 * Time.fixedDeltaTime * 20 * speedMult * globalMult / 100, 0, 2);
        if (!dead)
        {
            // Blinks while invulnerable, at half alpha in the second half of each 0.4 s period.
            Color color = invulneratility > 0 ? new Color(1f, 1f, 1f, 0.5f) : Color.white;
            if (invulneratility > 0)
            {
                color.a = (invulneratility % .4f > .2f) ? .5f : 1;
            }
            player.transform.Find("graph").GetComponent<SpriteRenderer>().color = color;
        }

        float maxSize = 1.33f;
        // Scales the player to 1.33 with wings and back to 1 without. The 2 % margins stop the
        // lerp once it is close. Inside FixedUpdate, Time.deltaTime returns the fixed step.
        if (wings && player.transform.localScale.x < maxSize * 0.98f || !wings && player.transform.localScale.x > 1.02f)
        {
            player.transform.localScale = Vector3.Lerp(player.transform.localScale, Vector3.one * (wings ? maxSize : 1f), Time.deltaTime * 5);
        }


        // Particle emission equals the remaining magnet seconds clamped to 0 through 3, so the
        // effect thins out over the last 3 seconds.
        magnetTime -= Time.fixedDeltaTime * globalMult;
        if (player)
            player.transform.Find("magnetic").GetComponent<ParticleSystem>().emissionRate = Mathf.Clamp(magnetTime, 0, 3);

        // Shield regeneration pauses during level dashes and while dead.
        if (shieldRegen > 0 && !dead && !levelDash)
        {
            shieldRegen -= Time.fixedDeltaTime * globalMult;
            if (shieldRegen <= 0)
            {
                SetShield(true);
            }
        }



        float incl = 0;

        // Accelerometer x times 2 times sensitivity, clamped to ±0.5. This feeds Legacy drift,
        // tilt lane choice and GetRotation's range.
        incl = Input.acceleration.x * 2 * Options.sensitivity;
        incl = Mathf.Clamp(incl, -0.5f, 0.5f);
        // With a 1 s transition, globalMult goes from 1 to 0 over the first 0.5 s and back to 1
        // over the second half. The fade alpha is 1 - globalMult, so the screen is fully covered
        // at the midpoint.
        if (onTransition)
        {
            float mid = transitionMaxTime / 2;
            transitionTime -= Time.fixedDeltaTime;
            if (transitionTime > mid)
            {
                globalMult = (transitionTime - mid) / mid;
            }
            else
            {
                globalMult = 1f - transitionTime / mid;
                // Midpoint work, run once. Alive means entering a level through a portal, dead
                // means resetting the run.
                if (!doChange)
                {
                    doChange = true;
                    if (Luci.instance != null)
                    {
                        if (!dead)
                        {
                            MissionManagement.MEvent(Session.Events.SurvivedLuci, 1);
                        }
                        Destroy(Luci.instance.gameObject);
                    }
                    if (!dead)
                    {
                        Pet.Portal();
                        if (portal == null || portal.activeSelf)
                        {
                            PoolMaster.Despawn(portal);
                        }
                        // First entry into play from outside the game hides the menus. Without an
                        // initial dash, the fire is shown for 8 seconds as a warning.
                        if (!StoreGeneral.inGame)
                        {
                            StoreGeneral.instance.GoPlayHide();
                            if (!Tutorial.running && !initialDash)
                            {
                                fireShowOff = 8;
                            }
                        }
                        if (StoreGeneral.instance.tutorial.resetBoosts)
                        {
                            BoostsStats.SetBonuses();
                            StoreGeneral.instance.tutorial.resetBoosts = false;
                        }
                        ClearScene();
                        LevelSystem.instance.Portal();
                        summoning = false;
                        StoreGeneral.instance.hud.Show();
                        if (!Audio.instance.IsPlayingLoop(Audio.Clips.InGame))
                            Audio.instance.StartLoop(Audio.Clips.InGame, 1, 0, false, false, true);
                        // A queued initial dash starts here, once the level is built, and is
                        // consumed.
                        if (initialDash)
                        {
                            initialDash = false;
                            iDash = Skills.GetInitialDashDistance();
                            Audio.instance.StartLoop(Audio.Clips.DashWind);
                        }
                    }
                    else
                    {
                        // Death path: hides the fire, despawns objects tagged Bar, ends the game
                        // interface and runs Restart.
                        fireShowOff = 0;
                        List<GameObject> bars = new List<GameObject>();
                        bars.AddRange(GameObject.FindGameObjectsWithTag("Bar"));
                        for (int c = bars.Count - 1; c >= 0; c--)
                        {
                            PoolMaster.Despawn(bars[c]);
                        }
                        SwitchInterface();
                        Restart();
                    }
                }
            }
            Color opaque = StoreGeneral.instance.transform.Find("fade").GetComponent<Image>().color;
            opaque.a = 1;
            Color transparent = opaque;
            transparent.a = 0;
            GameObject.Find("fade").GetComponent<Image>().color = Color.Lerp(opaque, transparent, globalMult);
            // The end of the countdown finishes the transition and restores normal timer speed.
            if (transitionTime <= 0)
            {
                onTransition = false;
                globalMult = 1;
            }
            GameObject.Find("fade").GetComponent<Image>().enabled = onTransition;
        }
        UpdateEffect();
        // The red fire eases toward -6.19 at a rate of 2.5 per second when in danger or during the
        // show-off, unless green fire is on. Otherwise it returns to -9.14.
        var firePos = fire.transform.position;
        if(fireShowOff > 0)
        {
            fireShowOff -= Time.deltaTime;
        }
        firePos.y = Mathf.Lerp(firePos.y, (danger || fireShowOff > 0) && !LevelSystem.instance.greenFire ? -6.19f : -9.14f, Time.deltaTime * 2.5f);
        // The danger timer is frozen while a tutorial text is shown.
        if (!Tutorial.running || !StoreGeneral.instance.tutorial.text)
        {
            m_danger -= Time.fixedDeltaTime * globalMult;
        }
        // Stays active while it is more than 0.1 above its resting height, so it stays visible
        // while it sinks.
        fire.SetActive(danger || firePos.y - (-9.14f) > (0.1f));
        fire.transform.position = firePos;

        // Green fire behaves the same way, with a raised height of -5.77 and a rest height of
        // -9.59.
        var gpos = gfire.transform.position;
        gpos.y = Mathf.Lerp(gpos.y, LevelSystem.instance.greenFire ? -5.77f : -9.59f, Time.deltaTime * 2.5f);
        gfire.transform.position = gpos;
        gfire.SetActive(LevelSystem.instance.greenFire || gpos.y - (-9.59f) > (0.1f));

        if ((gfire.activeSelf || fire.activeSelf))
        {
            if(fireLoop == null)
            {
                fireLoop = Audio.instance.StartLoop(Audio.Clips.FireDanger, 1, 0, true, false, false);
            }
        }
        else if(!gfire.activeSelf && !fire.activeSelf && fireLoop != null)
        {
            Audio.instance.FadeLoop(fireLoop);
            fireLoop = null;
        }
        if (!dead)
        {
            DoAnimation();
            // During a level dash, Clamp01 of the remaining distance stays at 1 until the last
            // unit, so speed holds at the dash peak and then eases to 1 for the initial dash or 0
            // for the final dash. For example, 0.25 left gives Lerp(peak, 1, 0.75).
            if (onSuperDash)
            {
                if (levelDash)
                {
                    float maxSpeed = iDash > 0 ? iDashSpeed : fDashSpeed;
                    speedMult = Mathf.Lerp(maxSpeed, iDash > 0 ? 1 : 0, 1 - Mathf.Clamp01(iDash > 0 ? iDash : fDash));
                }
                else
                {
                    speedMult = 2;
                }
            }
            else
            {
                if (wings)
                {
                    speedMult = 1.5f;
                }
                else
                {
                    speedMult = 1;
                }
            }
            if (superDashTime > 0)
            {
                superDashTime -= Time.deltaTime * globalMult;
            }
            // Wings running out gives 2 seconds of invulnerability.
            if (wingsTime > 0)
            {
                wingsTime -= Time.deltaTime * globalMult;
                if (wingsTime <= 0)
                {
                    invulneratility = 2;
                }
            }
            // While the flee animation is merging, tilt input is cancelled.
            if(FleeAnim.merge > 0)
            {
                incl = 0;
            }
            lastIncl = Mathf.Lerp(lastIncl, incl, Time.fixedDeltaTime * maxrecovery * globalMult);
            // Points the player away from a spot level with the camera's y and z at the player's
            // own x, so the facing has no sideways component.
            player.transform.rotation = Quaternion.LookRotation(player.transform.position - new Vector3(player.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z));

            Vector3 targetPosition = player.transform.position;

            // Tilt drift, slowed to 75 % with wings. This is the final x only under Legacy,
            // because the lane branches below overwrite it.
            targetPosition.x = player.transform.position.x + incl * hspeed * Time.fixedDeltaTime * (wings ? 0.75f : 1f);
            // Raised by 2 in a dash or with wings, and by another 2 in green fire without wings.
            // It rises at rate 10 during a super dash and 5 otherwise.
            float y = originalY + (onSuperDash || wings ? 2 : 0);
            if (LevelSystem.instance.greenFire && !wings)
            {
                y += 2;
            }
            targetPosition.y = Mathf.Lerp(targetPosition.y, y, Time.fixedDeltaTime * (onSuperDash ? maxrecovery : 5));
            // Outside a game, the player is pulled toward y = -10, below the view.
            if (dead || !StoreGeneral.inGame)
            {
                targetPosition.y = -10;
            }

            if (wings)
            {
                player.transform.Find("graph").localPosition = Vector3.Lerp(player.transform.Find("graph").localPosition, Vector3.zero, Time.deltaTime * 5);
                gOffsetForce = Vector3.zero;
            }
            else
            {
                // Every 2 to 4 seconds a new random offset within 0.25 is picked, and the graph is
                // springed toward it. With wings it is recentred instead.
                gOffsetTime -= Time.fixedDeltaTime;
                if (gOffsetTime <= 0)
                {
                    gOffset = Random.insideUnitCircle * .25f;
                    gOffsetOTime = Random.Range(2f, 4f);
                    gOffsetTime = gOffsetOTime;
                }
                gOffsetForce = Vector3.Lerp(gOffsetForce, gOffset - player.transform.Find("graph").localPosition, Time.fixedDeltaTime);
                player.transform.Find("graph").localPosition += gOffsetForce * Time.fixedDeltaTime;
            }
            // Three lane centres evenly split 2·limit. For example, limit 3 gives a lane width of
            // 2 and centres at -2, 0 and 2.
            float[] positions = new float[3];
            float laneWidth = (limit * 2f) / positions.Length;
            for (int c = 0; c < positions.Length; c++)
            {
                positions[c] = (limit * 2f / -2f) + laneWidth * (c + 0.5f);
            }
            if (scheme == Scheme.Tilt)
            {
                // The deadzone widens as sensitivity drops: 0.1 at sensitivity 1 and 0.2 at 0.5.
                // Tilt past it picks the side lane.
                float maxInc = 0.1f;
                maxInc += 0.2f * (1 - Options.sensitivity);
                if (incl < -1 * maxInc)
                {
                    currentTarget = 0;
                }
                else if (incl > maxInc)
                {
                    currentTarget = 2;
                }
                else
                {
                    currentTarget = 1;
                }
            }
            if (scheme == Scheme.Tilt)
            {
                targetPosition.x = Mathf.Lerp(player.transform.position.x, positions[currentTarget], Time.fixedDeltaTime * 20f);
            }
            else if (scheme == Scheme.Swipes || scheme == Scheme.Tap)
            {
                float pos = positions[currentTarget];

                // Wrapping from lane 2 to 0 while still on the right aims one lane past the right
                // edge, at limit plus half a lane, so the edge wrap below teleports the player.
                // With limit 3 the aim point is 4.
                if (currentTarget == 0 && prevTarget == 2)
                {
                    if (player.transform.position.x > 0)
                    {
                        pos = positions[2] + laneWidth;
                    }
                }
                if (currentTarget == 2 && prevTarget == 0)
                {
                    if (player.transform.position.x < 0)
                    {
                        pos = positions[0] - laneWidth;
                    }
                }
                // target0 is one lane back along the direction of travel. A 2 to 0 wrap counts as
                // moving right and a 0 to 2 wrap as moving left, matching the wrap aim points
                // above.
                float target0 = pos;
                if ((currentTarget > prevTarget && (prevTarget != 0 || currentTarget != 2)) || (prevTarget == 2 && currentTarget == 0))
                {
                    target0 = pos - (laneWidth);
                }
                else
                {
                    target0 = pos + laneWidth;
                }

                moveAnim = Mathf.Clamp(moveAnim - Time.fixedDeltaTime, 0, float.MaxValue);
                if (moveAnim > 0)
                {
                    // The curve maps elapsed time to 0 to 1 between target0 and pos. For example,
                    // moving from lane 1 to lane 2 with width 2 goes from 0 to 2, and a curve
                    // value of 0.5 gives x = 1.
                    targetPosition.x = (pos - target0) * ac.Evaluate(ac[ac.length - 1].time - moveAnim) + target0;
                    // The doppelganger is hidden once more than a third of the move has elapsed,
                    // or when no move is in progress.
                    if (moveAnim < ac[ac.length - 1].time * .66f && Doppleganger.instance.gameObject.activeSelf)
                    {
                        Doppleganger.instance.gameObject.SetActive(false);
                    }
                }
                else
                {
                    targetPosition.x = pos;
                    if (Doppleganger.instance.gameObject.activeSelf)
                    {
                        Doppleganger.instance.gameObject.SetActive(false);
                    }
                }
            }
            if(FleeAnim.merge > 0)
            {
                targetPosition = Vector3.Lerp(player.transform.position, FleeAnim.instance.transform.Find("Wrath").transform.position, Time.deltaTime * maxrecovery * FleeAnim.merge);
            }
            // Positions past ±limit teleport the player by 2·limit to the other side and leave the
            // doppelganger at the out-of-range spot. For example, limit 3 and a target of 3.5
            // place the player at -2.5 and the doppelganger at 3.5. Otherwise MovePosition moves
            // the body through physics.
            if (targetPosition.x < limit * -1 || targetPosition.x > limit)
            {
                Vector3 newPos = targetPosition + Vector3.right * (limit * 2) * (targetPosition.x < 0 ? 1 : -1);
                Doppleganger.instance.transform.position = targetPosition;
                player.transform.position = newPos;
            }
            else
            {
                player.GetComponent<Rigidbody2D>().MovePosition(targetPosition);
            }
        }
        else
        {
            // While dead, the player is parked at (0, -7) in the middle lane.
            player.transform.position = new Vector3(0, -7, 0);
            currentTarget = 1;
        }
    }

    /// <summary>
    /// incl -0.5 gives yaw 20 and roll 5, 0 gives no rotation, and 0.5 gives -20 and -5.
    /// </summary>
    public static Quaternion GetRotation(float _incl, Vector3 _position)
    {
        return Quaternion.Euler(0, Mathf.Lerp(20f, -20f, _incl + 0.5f), Mathf.Lerp(5f, -5f, _incl + 0.5f));
    }

    /// <summary>
    /// Each soul adds fillrate / jumpQty to the bar, for example 1/150 at a fill rate of 1, but not
    /// in bonus stages or during the final dash. A negative count skips the fill and still changes
    /// total.
    /// </summary>
    public void PickupSoul(int _total = 1)
    {
        if(_total >= 0)
        {
            if (gettingDash && fDash <= 0)
            {
                float dashPoint = 1;
                dash = Mathf.Clamp01(dash + (dashPoint / jumpQty) * Skills.GetEnergyBarFillrate());
            }
        }
        total += _total;
    }

    public void PickFreeRevive()
    {
        free_restart = true;
    }

    /// <summary>
    /// The effect plays only when the state actually changes and the player is above -5, which
    /// excludes the parked positions -7 and -10. Losing the shield starts regeneration, spawns the
    /// hit effect and gives 2 seconds of invulnerability.
    /// </summary>
    public void SetShield(bool _mode)
    {
        if(shield != _mode)
        {
            if(player.transform.position.y > -5)
            {
                DoPowerupFX();
            }
        }
        if (_mode)
        {
            shield = true;
        }
        else
        {
            shield = false;
            shieldRegen = Skills.GetShieldRegeneration();
            PoolMaster.Spawn("Entities", hit.name, player.transform.position, Quaternion.identity);
            invulneratility = 2;
        }
    }

    /// <summary>
    /// Ignored during dashes, wings, invulnerability or death. In danger or green fire, an
    /// unshielded hit kills. Otherwise a shield absorbs it, or the player stumbles: 15 s of danger,
    /// speed drops to base and recovers over about 5 s, the bar empties outside the tutorial, and
    /// there are 2 s of immunity.
    /// </summary>
    public void HitBrick()
    {
        if (!onSuperDash && !wings && !phase && !dead)
        {
            Spasm();
            if (!shield && (danger || LevelSystem.instance.greenFire))
            {
                Die();
            }
            else
            {
                if (shield)
                {
                    SetShield(false);
                }
                else
                {
                    MissionManagement.MEvent(Session.Events.Stumbled, 1);
                    danger = true;
                    speedHit = 2;
                    if (!Tutorial.running)
                    {
                        dash = 0;
                    }
                    invulneratility = 2;
                }
            }
        }
    }

    /// <summary>
    /// Unlike a normal brick, a tap dash does not protect here, and an unshielded hit always kills.
    /// </summary>
    public void HitMegaBrick()
    {
        if (!wings && !phase && !levelDash)
        {
            Spasm();
            if (!shield)
            {
                Die();
            }
            else
            {
                SetShield(false);
            }
        }
    }

    /// <summary>
    /// Each obstacle is replaced by a puf effect. pufTime is raised to at least 3 seconds and
    /// Update counts it down.
    /// </summary>
    public void DoPuf()
    {
        List<GameObject> gos = new List<GameObject>();
        gos.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Projectile"));
        gos.AddRange(GameObject.FindGameObjectsWithTag("Brick"));
        for (int c = gos.Count - 1; c >= 0; c--)
        {
            PoolMaster.Spawn("Entities", "puf", gos[c].transform.position);
            PoolMaster.Despawn(gos[c]);
        }
        pufTime = Mathf.Max(3, pufTime);
    }

    public float pufTime;
    public float peaceTime;
    public float peaceGreenFireTime;

    public void PickShield()
    {
        SetShield(true);
    }

    /// <summary>
    /// Takes the longer of the skill length and the time left instead of adding them. For example,
    /// 5 s left with a length of 8 gives 8.
    /// </summary>
    public void PickMagnet()
    {
        magnetTime = Mathf.Max(Skills.GetMagnetLength(), magnetTime);
        DoPowerupFX();
    }

    public void PickThunder()
    {
        player.transform.Find("thunder").GetComponent<Thunder>().Activate();
        DoPowerupFX();
    }

    public void PickFeather()
    {
        totalFeathers++;
        Stats.AddFeathers(1);
    }

    /// <summary>
    /// Hit-stop: game time freezes for 0.1 unscaled seconds, and Update restores timeScale
    /// afterwards.
    /// </summary>
    public void Spasm()
    {
        if (!dead)
        {
            miniSpasm = 0.1f;
            Time.timeScale = 0;
            Shake.instance.DoShake(0.1f);
        }
    }

    /// <summary>
    /// Steps one lane toward the centre before the wings start.
    /// </summary>
    public void PickWings()
    {
        SetTarget(1);
        DoPowerupFX();
        wingsTime = Mathf.Max(Skills.GetWingLength(), wingsTime);
    }

    /// <summary>
    /// Under Swipes it is ignored while a drag is still open, because EndDrag calls it after
    /// clearing onDrag. Under Tap, the outer thirds of the screen change lane and the middle
    /// dashes. For example, x = 300 on a 1080 px screen is 0.28, which moves one lane left.
    /// </summary>
    public void Action()
    {
        if (scheme == Scheme.Swipes && onDrag)
        {
            return;
        }
        if (wings)
        {
            return;
        }
        if (scheme == Scheme.Tap)
        {
            float mousePos = Input.mousePosition.x / Screen.width;
            if (mousePos < .33f)
            {
                DecreaseTarget();
                return;
            }
            if (mousePos > .66f)
            {
                IncreaseTarget();
                return;
            }
        }
        DoSuperDash();

    }

    void SwitchInterface()
    {
        StoreGeneral.instance.hud.Hide();
        StoreGeneral.instance.EndGame();
    }

    public bool showFPSW;

    /// <summary>
    /// Pauses through OnApplicationPause, which only pauses during a game, and then shows the FPS
    /// warning.
    /// </summary>
    void ShowFPSWarning()
    {
        showFPSW = true;
        OnApplicationPause(true);
        StoreGeneral.instance.fpswarning.Show();
    }

    void Update()
    {
        // Measures the running average over unpaused, non-transition play. Once more than 5
        // seconds have been sampled, an average below 15 fps shows the warning.
        if (!Tutorial.running && !onTransition && !paused && !Stats.fpsWarned && StoreGeneral.inGame)
        {
            timeframes += Time.deltaTime;
            frames++;
            if(timeframes > 5)
            {
                float avgfps = frames / timeframes;
                if(avgfps < 15)
                {
                    ShowFPSWarning();
                }
            }
        }
        // A swipe fires while the button is still held as soon as the pointer passes 0.5 cm from
        // the start.
        var dragCm = GetCm((drag - Input.mousePosition).magnitude);
        if (onDrag && Input.GetMouseButton(0) && dragCm > .5f)
        {
            EndDrag();
        }
        if (justUnpaused)
        {
            justUnpaused = false;
        }
        // Ramps from 0 to 1 over one scaled second, completing the blend that the speedTier setter
        // started.
        speedIncr = Mathf.Clamp01(speedIncr + Time.deltaTime);
        // Tier thresholds are 600, 1200, 10000 and 15000. The else-if chain raises at most one
        // tier per frame, so a run at 1300 from tier 0 reaches tier 2 on the second frame. Tiers
        // never rise during bonus stages or transitions.
        if (!LevelSystem.instance.onBonus && !LevelSystem.instance.onBonusVisually && !onTransition)
        {
            if (LevelSystem.instance.metros >= 600 && speedTier < 1)
            {
                speedTier = 1;
                StoreGeneral.instance.hud.SpeedUp();
            }
            else if (LevelSystem.instance.metros >= 1200 && speedTier < 2)
            {
                speedTier = 2;
                StoreGeneral.instance.hud.SpeedUp();
            }
            else if (LevelSystem.instance.metros >= 10000 && speedTier < 3)
            {
                speedTier = 3;
                StoreGeneral.instance.hud.SpeedUp();
            }
            else if (LevelSystem.instance.metros >= 15000 && speedTier < 4)
            {
                speedTier = 4;
                StoreGeneral.instance.hud.SpeedUp();
            }
        }
        // The fade overlay blocks input while dead or outside a game.
        StoreGeneral.instance.transform.Find("fade").GetComponent<CanvasGroup>().blocksRaycasts = dead || !StoreGeneral.inGame;
        if (miniSpasm > 0)
        {
            // Uses unscaled time because Spasm set timeScale to 0.
            miniSpasm -= Time.unscaledDeltaTime;
            if (miniSpasm <= 0)
            {
                Time.timeScale = 1f;
            }
        }
        // These timers keep counting down below zero.
        pufTime -= Time.deltaTime;
        peaceTime -= Time.deltaTime;
        peaceGreenFireTime -= Time.deltaTime;
        if (!paused && !LevelSystem.instance.limbo && !dead)
        {
            time += Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Unlike a brick, there is no stumble stage: any unshielded hit kills.
    /// </summary>
    public void HitEnemy()
    {
        if (!onSuperDash && !wings && !phase)
        {
            Spasm();
            if (!shield)
            {
                Die();
            }
            else
            {
                SetShield(false);
            }
        }
    }

    /// <summary>
    /// Outside the tutorial, it records stats and missions and fetches results. Transition(null)
    /// runs while dead, so its midpoint takes the Restart path.
    /// </summary>
    void FinallyDie()
    {
        Audio.instance.FadeLoop(Audio.Clips.Wings);
        Audio.instance.FadeLoop(Audio.Clips.DashWind);
        if (!Tutorial.running)
        {
            Stats.EndGame();
            LevelSystem.instance.UpdateData();
            MissionManagement.StopGame();
        }
        Transition(null);
        if (!Tutorial.running)
        {
            Analytics.EndGame();
            StoreGeneral.instance.results.GetValues();
        }
    }

    /// <summary>
    /// Recovery length in seconds after a revive, also used as a lerp rate in FixedUpdate.
    /// </summary>
    const float maxrecovery = 10;
    float superDashTime;
    /// <summary>
    /// initialDash is consumed at the next live transition midpoint. finalDash is consumed by the
    /// next death, which starts the final dash instead of killing.
    /// </summary>
    public bool initialDash;
    public bool finalDash;

    /// <summary>
    /// In the tutorial it only notifies the tutorial. Danger is cleared before the dead check. The
    /// distance and points at the first death of a run are stored once until Restart or
    /// ControlAwake resets them. The save-me screen opens after 1 scaled second.
    /// </summary>
    void Die()
    {
        if (Tutorial.running)
        {
            StoreGeneral.instance.tutorial.Died();
            return;
        }
        if (DebugMenu.inmortal)
        {
            return;
        }
        danger = false;
        if (dead)
        {
            return;
        }
        LevelSystem.instance.greenFire = false;
        if (Luci.instance)
        {
            Destroy(Luci.instance.gameObject);
        }
        if (!ankh)
        {
            if (!finalDash)
            {
                if (noSavemeRecord <= 0)
                {
                    noSavemeRecord = LevelSystem.instance.metros;
                    noSavemePoints = points;
                }
                Audio.instance.FadeLoop(Audio.Clips.InGame);
                LevelSystem.instance.greenFire = false;
                danger = false;
                Audio.instance.Play(Audio.Clips.PlayerDie);
                speedMult = 0;
                dash = 0;
                dead = true;
                ClearPowerups();
                PoolMaster.Spawn("Entities", hit.name, player.transform.position, Quaternion.identity);
                player.transform.Find("graph").GetComponent<SpriteRenderer>().enabled = false;
                Invoke("ShowSaveMe", 1f);
            }
            else
            {
                finalDash = false;
                fDash = Skills.GetFinalDashDistance();
                Audio.instance.StartLoop(Audio.Clips.DashWind);
            }
        }
        else
        {
            Resurrect(-1);
        }
    }

    void ShowSaveMe()
    {
        StoreGeneral.instance.saveme.Show();
    }

    /// <summary>
    /// Restarting recovery at maxrecovery makes speed start from base and return to tier speed over
    /// 10 seconds. The prize is queued and applied after the 1 second delay.
    /// </summary>
    void Resurrect(int _price = -1)
    {
        Audio.instance.StartLoop(Audio.Clips.InGame, 1, 0, false, false, true);
        recovery = maxrecovery;
        superDashTime = -1;
        Audio.instance.Play(Audio.Clips.Resurrect);
        if (!Options.smooth)
        {
            transform.Find("revive" + ((int)Home.character).ToString()).gameObject.SetActive(true);
            transform.Find("revive" + ((int)Home.character).ToString()).GetComponent<ParticleSystem>().Play();
        }
        queuedPrice = _price;
        danger = false;
        ClearSceneObstacles();
        StartCoroutine(YieldResurrect());
    }

    IEnumerator YieldResurrect()
    {
        yield return new WaitForSeconds(1f);
        RestRessurrect();
    }

    /// <summary>
    /// Runs 1 second after Resurrect. ApplyWheelPrice comes after ClearPowerups, so a queued wings,
    /// thunder or magnet prize is not wiped out by it. The shield returns if it was regenerating or
    /// the shield boost is equipped.
    /// </summary>
    void RestRessurrect()
    {
        speedHit = 2;
        player.transform.Find("graph").GetComponent<SpriteRenderer>().enabled = true;
        speedMult = 1;
        dead = false;
        invulneratility = 4;
        dash = 0;
        LevelSystem.instance.greenFire = false;
        ClearPowerups();
        EndResurrect();
        ankh = false;
        startVel = LevelSystem.instance.metros;
        targetVel = startVel + 500;
        speedHit = 0;
        speedIncrement = 0;
        if (shieldRegen > 0 || BoostsStats.equip.Contains(BoostsStats.Boost.Shield))
        {
            shieldRegen = -1;
            SetShield(true);
        };
        ApplyWheelPrice(queuedPrice);
    }

    void EndResurrect()
    {
        speedMult = 1;
        globalMult = speedMult;
        invulneratility = 2;
    }

    public int restarts;
    public bool free_restart;
    int queuedPrice = -1;

    /// <summary>
    /// Prizes 0, 1, 2 and 4 are paid at once. Every other value is queued, so wings, thunder and
    /// magnet start after the revive clears power-ups, and -1 applies nothing.
    /// </summary>
    public void Revive(int _price)
    {
        MissionManagement.MEvent(Session.Events.UsedSaveme, 1);
        restarts++;
        if (_price == 0 || _price == 1 || _price == 2 || _price == 4)
        {
            ApplyWheelPrice(_price);
            Resurrect();
        }
        else
        {
            Resurrect(_price);
        }
    }

    /// <summary>
    /// Writing 0 to the dash property does not retrigger Summon. The danger window is cleared when
    /// entering the bonus stage.
    /// </summary>
    public void Summon()
    {
        StoreGeneral.instance.hud.DoFever();
        dash = 0;
        summoning = true;
        Flow.instance.EndLevel(true, false);
        danger = false;
        fevers++;
        Stats.totalfevers++;
        MissionManagement.MEvent(Session.Events.OpenPortal, 1);
        Audio.instance.Play(Audio.Clips.EnterBonus);
    }

    /// <summary>
    /// Setting dead first makes the transition midpoint take the death branch.
    /// </summary>
    public void ForceQuit()
    {
        dead = true;
        FinallyDie();
    }

    /// <summary>
    /// Indexes 0, 2 and 4 add souls, 1 adds feathers and runes, 3 sets wings, 5 activates thunder
    /// and 6 sets magnet, each with the prize value plus 3 seconds. These timed prizes replace the
    /// current value instead of taking the longer one. The queue is always cleared at the end.
    /// </summary>
    public void ApplyWheelPrice(int _index)
    {
        if(_index == 0 || _index == 2 || _index == 4)
        {
            total += Skills.GetWheelPrizeValue(_index);
        }
        if (_index == 1)
        {
            int val = Skills.GetWheelPrizeValue(_index);
            Stats.AddFeathers(val);
            MissionManagement.extraRunes += val;
        }
        if (_index == 3)
        {
            wingsTime = Skills.GetWheelPrizeValue(_index) + 3f;
        }
        if (_index == 5)
        {
            player.transform.Find("thunder").GetComponent<Thunder>().Activate(Skills.GetWheelPrizeValue(_index) + 3f);
        }
        if (_index == 6)
        {
            magnetTime = Skills.GetWheelPrizeValue(_index) + 3f;
        }
        queuedPrice = -1;
    }

    public void Decline()
    {
        FinallyDie();
    }

    float animTime;
    const float animTimeMax = 0.5f;

    /// <summary>
    /// The 0.5 s cycle is split into quarters that show frames 0, 1, 2 and 1. For example, animTime
    /// 0.4 gives floor(3.2) = 3, which shows frame 1. The sprite is swapped only when the frame
    /// changes.
    /// </summary>
    void DoAnimation()
    {
        animTime += Time.fixedDeltaTime * globalMult;
        if (animTime > animTimeMax)
        {
            animTime = 0;
        }
        int targetFrame = Mathf.FloorToInt(animTime * 4 / animTimeMax);
        if (targetFrame == 3) { targetFrame = 1; }
        if (targetFrame != lastFrame)
        {
            lastFrame = targetFrame;
            Sprite newSprite = frame0[0];
            switch (targetFrame)
            {
                case 0:
                    newSprite = frame0[(int)Home.character];
                    break;
                case 1:
                    newSprite = frame1[(int)Home.character];
                    break;
                case 2:
                    newSprite = frame2[(int)Home.character];
                    break;
                default:
                    break;
            }
            player.transform.Find("graph").GetComponent<SpriteRenderer>().sprite = newSprite;
        }
    }

    /// <summary>
    /// Deactivating and reactivating the child in the same call re-triggers its enable behaviour,
    /// so the effect restarts even if it was already playing.
    /// </summary>
    void DoPowerupFX()
    {
        player.transform.Find("graph/powerupFX").gameObject.SetActive(false);
        player.transform.Find("graph/powerupFX").gameObject.SetActive(true);
        Audio.instance.Play(Audio.Clips.Shield);
    }

    public void DoPowerupFX_end()
    {
        player.transform.Find("graph/powerupFX").gameObject.SetActive(false);
        player.transform.Find("graph/powerupFX").gameObject.SetActive(true);
        Audio.instance.Play(Audio.Clips.Shield);
    }

    /// <summary>
    /// Wings blink during their last 2 seconds, visible in the second half of each 0.4 s period.
    /// The fx children and dash trail stay off under the smooth option.
    /// </summary>
    void UpdateEffect()
    {
        shieldObject.gameObject.SetActive(shield);
        bool wingsCond = wings && (wingsTime < 2 ? wingsTime % .4f > .2f : true);
        player.transform.Find("graph/wing1").gameObject.SetActive(wingsCond);
        player.transform.Find("graph/wing2").gameObject.SetActive(wingsCond);
        player.transform.Find("graph/wing1/fx").gameObject.SetActive(wingsCond && !Options.smooth);
        player.transform.Find("graph/wing2/fx").gameObject.SetActive(wingsCond && !Options.smooth);
        player.transform.Find("graph").GetComponent<DashEffect>().emit = onSuperDash && !Options.smooth;
    }

    void LateUpdate()
    {
        // Runs after movement, so the shield follows the graph's final position, including the
        // wobble.
        shieldObject.transform.position = player.transform.Find("graph").position;
    }

    float angleWings = 150;

    bool notifFire;

    /// <summary>
    /// Lane index: 0 is left, 1 is centre and 2 is right.
    /// </summary>
    public int currentTarget = 1;
    int prevTarget = 1;
    private int lastFrame;

    /// <summary>
    /// Distance and points at the first death of the run, stored once by Die.
    /// </summary>
    public float noSavemeRecord;
    public int noSavemePoints;
}
