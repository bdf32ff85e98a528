/*
 * Generates the stream of runner content across three lanes. Each fixed tick warms per-lane heat
 * counters, and every stepMax of speed-scaled time builds one row of names (walls, obstacles,
 * enemies, pinatas, feathers, powerups, souls) and spawns it from the pool. The heat array is the
 * shared gate: placing anything drops a lane below zero, and most placements need a minimum heat,
 * so lanes cool down between items. The soul trail follows the current lane, which DoChange moves
 * and GetPosChange interpolates. During a bonus, HandleBonus instead fills seven columns using the
 * pattern chosen by SelPattern.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flow : MonoBehaviour {
    public static Flow instance;

    /// <summary>
    /// Scaled time between rows; nextStep counts down from it and carries any overshoot into the
    /// next row.
    /// </summary>
    private const float stepMax = 0.15f;
    private const float spawnheight = 9f;
    /// <summary>
    /// Rows left before DoChange may move the soul lane again.
    /// </summary>
    public int change = 0;
    private float nextStep = 0;
    /// <summary>
    /// Rows a lane switch spends at intermediate x positions; GetPosChange splits the lane gap into
    /// maxChange + 1 parts.
    /// </summary>
    private const int maxChange = 2;
    private int currentChange = 0;
    /// <summary>
    /// streak counts souls left in the current streak, space counts gap rows before the next one.
    /// </summary>
    public int streak = 0;
    public int space = 0;
    /// <summary>
    /// Rows to wait before DoObstacle is rolled again.
    /// </summary>
    private int enemies = 0;
	private float difficulty {
		get {
			// Linear in distance: 2 at the start, 10 at 10000 metros; e.g. 2500 metros gives 4.
			// Spawn rates are lerped or clamped against it.
			return LevelSystem.instance.metros / 10000f * 8f + 2f;
		}
		set {
		}
	}

	private bool m_mode = false;
	private bool mode {
		get {
			return m_mode;
		}
		// Assigning either value zeroes the lane and streak counters and recentres the soul lane
		// on lane 1.
		set {
			change = 0;
			current = 1;
			prev = 1;
			nextStep = 0;
			currentChange = 0;
			streak = 0;
			space = 0;
			enemies = 0;
			m_mode = value;
		}
	}

	/// <summary>
	/// Returns all generation state to a fresh run, including pinata, powerup and wall distances
	/// and the soul bag; assigning mode false then resets the counters a second time.
	/// </summary>
	public void Restart() {
		change = 0;
		current = 1;
		prev = 1;
		nextStep = 0;
		currentChange = 0;
		streak = 0;
		space = 0;
		enemies = 0;
		lastWall = 0;
		lastPowerup = 0f;
		pinataGiven = false;
		pinataLocation = -1f;
		numPinata = 0;
		currentStreak = null;
		currentSouls = null;
		heat = new int[3]{0, 0, 0};
		startCD = 1.5f;
		streakSoul = "soul";
		mode = false;
		streaks.Clear();
	}


    // 0 left
    // 1 middle
    // 2 right
	public int current = 1;
	public int prev = 1;
	/// <summary>
	/// Per-lane cooldown, incremented every fixed tick rather than every row; placements set it to
	/// -2 or -3 and check thresholds from &gt;0 to &gt;2.
	/// </summary>
	private int[] heat;
	/// <summary>
	/// True for one row after a switch finishes, so that row still counts as changing.
	/// </summary>
	private bool lastChanged = false;
	/// <summary>
	/// Value of streak at the previous TutorialSouls call.
	/// </summary>
	private int lastStreak = 0;
	private float startCD = 1.5f;
	public bool pinataGiven;
	private int numPinata;
	/// <summary>
	/// Distance at which the next pinata may appear; negative means not yet rolled.
	/// </summary>
	private float pinataLocation = -1f;
	float lastPowerup = 0;
	List<GameObject> currentSouls;
	Streak currentStreak;
	bool delay = false;
	/// <summary>
	/// Soul prefab used for every soul of the current streak.
	/// </summary>
	string streakSoul = "soul";
	/// <summary>
	/// Bag of soul names drawn without replacement, refilled with ten entries when empty.
	/// </summary>
	List<string> streaks = new List<string>();

	/// <summary>
	/// Sets the singleton and builds heat, which FixedUpdate indexes on its first tick.
	/// </summary>
	void Awake() {
        heat = new int[3]{0,0,0};
        streaks = new List<string>();
	    streakSoul = "soul";
		instance = this;
	}

	void FixedUpdate() {
        // Nothing is generated while in limbo, the tutorial, after death or while a HUD message
        // shows, and nextStep does not run down.
        if (LevelSystem.instance.limbo || Tutorial.running || Control.dead || StoreGeneral.instance.hud.messageOn) return;
        // In level-end mode or during a bonus normal rows stop; bonus patterns run only once the
        // bonus is visible.
        if (mode || LevelSystem.instance.onBonusVisually || LevelSystem.instance.onBonus) {
			if (LevelSystem.instance.onBonusVisually) {
				HandleBonus();
			}
			return;
		}
		difficulty += Time.fixedDeltaTime / 300f;
		heat[0]++;
		heat[1]++;
		heat[2]++;
		nextStep-=Time.fixedDeltaTime * Control.globalMult * Control.speedProp * Control.speedMult;
		// The loop emits several rows in one tick if the scaled step exceeds stepMax, keeping row
		// spacing constant at high speed.
		while(nextStep <= 0) {
			// extra is the overshoot (zero or negative). Rows spawn extra * Control.speed lower,
			// where they would be had they spawned on time; e.g. nextStep -0.05 leaves 0.10 to the
			// next row and spawns this one 0.05 * speed low.
			float extra = nextStep;
			string[] wave = new string[] { "", "", "" };
			nextStep = stepMax + nextStep;
			
			bool changing = false;
			float posToUse = GetPos(current);
			if (lastChanged) {
				changing = true;
				lastChanged = false;
			}
			// While currentChange is positive the trail is mid-switch and takes its x from
			// GetPosChange.
			if (currentChange > 0) {
				changing = true;
				posToUse = GetPosChange();
				currentChange--;
				if (currentChange == 0) lastChanged = true;
			}
			// When the countdown hits zero a new lane is chosen, except while a streak has 1 to 6
			// souls left; then change stays zero and the check repeats next row. Both old and new
			// lanes get heat -2 so nothing lands on the trail's path.
			if (change == 0) {
				if (streak > 0 && streak < 7) {

				} else {
					if (DoChange()) {
						heat[current] = -2;
						heat[prev] = -2;
						changing = true;
					}
				}
			}
			else change--;
			// The lane the souls follow never keeps positive heat, so heat-gated items avoid it.
			heat[current] = Mathf.Min(heat[current], 0);
			if (startCD > 0) startCD -= Time.deltaTime;
			// Obstacles and items start after 100 metros, outside peace times, and not on a row
			// where HandleWalls placed a wall.
			if (LevelSystem.instance.metros > 100 && Control.instance.peaceTime <= 0 && !HandleWalls() && Control.instance.peaceGreenFireTime <= 0) {
                // An obstacle is rolled only when the countdown is out and the trail is not
                // switching during a streak. The gap is ceil(lerp(10, 3, difficulty / 7.5)):
                // difficulty 2 gives 8.13, so 9 rows; from difficulty 7.5 (6875 metros) it is 3.
                if ((!changing || streak <= 0) && enemies <= 0) {
                    int spawnEnemyEvery = Mathf.CeilToInt(Mathf.Lerp(10f, 3f, difficulty / 7.5f));
                    wave = DoObstacle(wave);
                    enemies = spawnEnemyEvery;
                }
                else
                {
                    enemies--;
                }
				wave = HandlePinata(wave);
				wave = HandleFeathers(wave);
				wave = HandlePowerups(wave);
			}
			// Souls come last so they take the current lane only if nothing else claimed it.
			wave = HandleSouls(wave, changing, posToUse, extra);
			for (int i = 0; i < wave.Length; i++) {
			    string name = wave[i];
                // "soul" entries only mark the lane as used, since HandleSouls spawns real souls
                // itself; while pufTime is positive every other entry spawns as "puf".
                if (name != "" && name != "soul") {
                    if (Control.instance.pufTime > 0) name = "puf";
				    PoolMaster.Spawn("Entities", name, new Vector3(GetPos(i), spawnheight + extra * Control.speed), Quaternion.identity);
                }
			}
		}
	}
	/// <summary>
	/// Spawns a given row by lane index at spawn height, skipping null or empty names; no heat or
	/// counters change.
	/// </summary>
	public void SpawnWave(string[] _wave) {
        for (int i = 0; i < _wave.Length; i++) {
             string name = _wave[i];
             if (name != null && name.Length > 0)
                PoolMaster.Spawn("Entities", name, new Vector3(GetPos(i), spawnheight), Quaternion.identity);
	    }
    }

	/// <summary>
	/// Runs the soul-trail logic alone, at most one row per call. If the change countdown is zero,
	/// a streak with 1 to 4 souls left is raised to 5 and DoChange runs. Returns true exactly on
	/// the call where a streak has just run out.
	/// </summary>
	public bool TutorialSouls() {
		bool endOfStreak = false;
		heat[0]++;
		heat[1]++;
		heat[2]++;
		nextStep-=Time.fixedDeltaTime * Control.globalMult * Control.speedProp * Control.speedMult;
		if (nextStep <= 0) {
			float extra = nextStep;
			string[] wave = new string[] { "", "", "" };
			nextStep = stepMax + nextStep;
			
			bool changing = false;
			float posToUse = GetPos(current);
			if (lastChanged) {
				changing = true;
				lastChanged = false;
			}
			if (currentChange > 0) {
				changing = true;
				posToUse = GetPosChange();
				currentChange--;
				if (currentChange == 0) lastChanged = true;
			}

			if (change == 0) {
				if (streak > 0 && streak < 5) {
					streak = 5;
				}
				if (DoChange()) {
					heat[current] = -2;
					heat[prev] = -2;
					changing = true;
				}
			}
			else change--;

			wave = HandleSouls(wave, changing, posToUse, extra);
		}
		endOfStreak = streak == 0 && lastStreak > 0;
		lastStreak = streak;
		return endOfStreak;
	}
    /// <summary>
    /// About a 0.033% chance per row to put a feather in a random free lane with non-negative heat.
    /// </summary>
    string[] HandleFeathers(string[] _wave) {
        if (Random.value < 0.00033f) {
            List<int> candidates = new List<int>();
            for (int i = 0; i < 3; i++) {
                if (heat[i] >= 0 && _wave[i] == "")
                    candidates.Add(i);
            }
            if (candidates.Count > 0) {
                int itemToUse = candidates[Random.Range(0, candidates.Count)];
                _wave[itemToUse] = "feather";
                heat[itemToUse] = -2;
            }
        }
        return _wave;
    }
    /// <summary>
    /// On the first call a coin flip decides whether pinataGiven starts true, which blocks pinatas,
    /// and the first location falls between 500 and 3000 metros. After each pinata the next
    /// location moves to the following 3000-metre band: 3000–6000 after the first, 6000–9000 after
    /// the second.
    /// </summary>
    string[] HandlePinata(string[] _wave) {
        if (pinataLocation < 0) {
            pinataGiven = Random.Range(0f, 1f) < 0.5f;
            pinataLocation = Random.Range(500f, 3000f);
        }
        if (!pinataGiven && LevelSystem.instance.metros > pinataLocation) {
            List<int> candidates = new List<int>();
            for (int i = 0; i < 3; i++) {
                if (_wave[i] == "" && heat[i] >= 0)
                    candidates.Add(i);
            }
            if (candidates.Count > 0) {
                numPinata++;
                pinataLocation = Random.Range(3000f * numPinata, 3000f * (numPinata + 1));
                int candIndex = candidates[Random.Range(0, candidates.Count)];
                _wave[candIndex] = "pinataingame";
                heat[candIndex] = -2;
            }
        }
        return _wave;
    }
    string[] HandlePowerups(string[] _wave) {
        // Once the distance since the last powerup reaches the skill distance, one random powerup
        // goes in a free lane with heat ≥ 2; if none qualifies, lastPowerup is unchanged and it
        // retries next row.
        if (LevelSystem.instance.metros - lastPowerup >= Skills.GetPowerupDistance()) {
            List<int> candidates = new List<int>();
            for (int i = 0; i < 3; i++) {
                if (_wave[i] == "" && heat[i] >= 2)
                    candidates.Add(i);
            }
            if (candidates.Count > 0) {
                int candIndex = candidates[Random.Range(0, candidates.Count)];
                lastPowerup = LevelSystem.instance.metros;
                string[] powerups = new string[]{ "magnet", "thunder", "wing", "box" };
                heat[candIndex] = -2;
                _wave[candIndex] = powerups[Random.Range(0, powerups.Length)];
            }
        }
        return _wave;
    }
	/// <summary>
	/// Moves the soul lane to a random other lane with non-negative heat and starts a two-row
	/// transition. The next change comes after ceil(lerp(20, 7, difficulty / 5)) rows, e.g.
	/// difficulty 2 gives 14.8, so 15. If no lane qualifies, change = 1 retries next row.
	/// </summary>
	bool DoChange(){
		List<int> candidates = new List<int>();
		int add = Mathf.CeilToInt(Mathf.Lerp(20f, 7f, difficulty / 5f));
		if (current != 0 && heat[0] >= 0) candidates.Add(0);
		if (current != 1 && heat[1] >= 0) candidates.Add(1); 
		if (current != 2 && heat[2] >= 0) candidates.Add(2); 
		if (candidates.Count > 0) {
			prev = current;
			current = candidates[Random.Range(0, candidates.Count)];
			currentChange = maxChange;
			change = add;
			return true;
		}
		change = 1;
		return false;
	}
	#region Waves
    /// <summary>
    /// Streak and space alternate: a streak counts down souls, then a gap of 10–19 rows, then a new
    /// streak of 5–9 souls (5–19 with 25% chance). A gap ending while changing is extended one row.
    /// delay, set when the current lane was taken, freezes both counters on the next call so the
    /// skipped soul is not lost from the count.
    /// </summary>
    string[] HandleSouls(string[] _wave, bool _changing, float _pos, float _correction) {
		if (currentSouls == null) currentSouls = new List<GameObject>();
		// Forces at least one gap row before the first streak.
		if (streak == 0 && space == 0) space = 1;
		if (!delay) {
			if (streak > 0) {
				streak--;
				if (streak == 0) {
					space = Random.Range(10, 20);
					currentSouls.Clear();
					currentStreak = null;
                    // Refill depends on distance against skill thresholds: past the third, 3
                    // soul3, 3 soul2 and 4 soul; past only the second, 3 soul2 and 7 soul;
                    // otherwise ten soul.
                    if (streaks.Count <= 0) {
                        for (int _i = 0; _i < 10; _i++) {
                            if (LevelSystem.instance.metros > 0 && Skills.GetValueDist3() > 0 && LevelSystem.instance.metros >= Skills.GetValueDist3()) {
                                if (_i >= 7) streaks.Add("soul3");
                                else if (_i >= 4) streaks.Add("soul2");
                                else streaks.Add("soul");
                            } else if (LevelSystem.instance.metros > 0 && Skills.GetValueDist2() > 0 && LevelSystem.instance.metros >= Skills.GetValueDist2()) {
                                if (_i >= 7) streaks.Add("soul2");
                                else streaks.Add("soul");
                            } else {
                                streaks.Add("soul");
                            }
                        }
                    }
					int toUse = Random.Range(0, streaks.Count);
					streakSoul = streaks[toUse];
					streaks.RemoveAt(toUse);
				}
			}

			if (space > 0) {
				space --;
				if (space == 0) {
					if (_changing) { space = 1; }
					else {
						streak = Random.Range(5, Random.value < 0.25f ? 20 : 10);
						currentStreak = new Streak(streak);
					}
				}
			}
		}
		// The lane is marked "soul" whenever free, but a real soul spawns at _pos (possibly
		// mid-switch) only during a streak, sharing the streak object.
		if (_wave[current] != "") {
			delay = true;
		} else {
			delay = false;
			_wave[current] = "soul";
			if (streak > 0) {
				string name = streakSoul;
				float extra = Random.value;
				GameObject newSoul = PoolMaster.SpawnReference("Entities", name, new Vector3(_pos, spawnheight + _correction * Control.speed), Quaternion.identity);
				newSoul.GetComponent<Soul>().streak = currentStreak;
				currentSouls.Add(newSoul);
			}
		}
		return _wave;
	}
	int lastWall = 0;
	/// <summary>
	/// lastWall counts rows. After more than 200, outside a streak, a wall goes up if each lane is
	/// current or has heat ≥ 2; all lanes drop to -3 and enemies becomes at least 1, delaying the
	/// next obstacle roll.
	/// </summary>
	bool HandleWalls(){
        bool spawned = false;
		if (lastWall > 200 && streak <= 0) {
			if (current == 0 || heat[0] >= 2) {
				if (current == 1 || heat[1] >= 2) {
					if (current == 2 || heat[2] >= 2) {
                        spawned = true;
						lastWall = 0;
						heat[0] = -3;
						heat[1] = -3;
						heat[2] = -3;
                        DoWall();
                        if (enemies == 0) enemies = 1;
					}
				}
			}
		}
		lastWall++;
        return spawned;
	}
    /// <summary>
    /// Spawns five bricks at quarter-width steps from -limit to +limit, e.g. limit 3 gives -3,
    /// -1.5, 0, 1.5, 3, grouped in a BrickHive unless they spawned as "puf".
    /// </summary>
    public void DoWall() {
        float y = spawnheight;

        float width = Control.limit * 2 / 4;
        string prefab = "brick";
        if (Control.instance.pufTime > 0) prefab = "puf";
        GameObject[] bricks = new GameObject[5];
        for (int i = 0; i < 5; i++) {
            float newx = Control.limit * -1f + width * i;
            Vector3 loc = new Vector3(newx, y, 0);
            bricks[i] = PoolMaster.SpawnReference("Entities", prefab, loc, Quaternion.identity);
        }
        if (enemies == 0) enemies = 1;
        if (Control.instance.pufTime <= 0) {
            new BrickHive(bricks);
        }
    }
	#endregion
	/// <summary>
	/// Picks one of the three bonus patterns and flags the next bonus row to initialise its state.
	/// </summary>
	public void SelPattern() {
		pattern = Random.Range(0, 3);
		first = true;
	}
	
	int pattern = 0;
	bool first = false;
	public bool PortalPresent() {
		return (currentPortal != null && currentPortal.activeSelf);
	}
    /// <summary>
    /// Assigning mode resets the row counters, and true halts normal rows. A portal is spawned
    /// unless one is active; with _makePortal false the transition starts instead.
    /// </summary>
    public void EndLevel(bool _mode, bool _makePortal = true){
		mode = _mode;
		LevelSystem.instance.EndLevel(_mode);
		Control.instance.danger = false;
        if (_makePortal && !PortalPresent()) MakePortal();
        else if(!_makePortal) Control.instance.Transition();

    }
    int b1_time = 0;
	bool b1_side = false;
	int b1_change = 3;
	int b3_change = 0;
	bool b3_dir = false;
	bool b2_dir = false;
    int b2_change = 3;
	int lastSoulIndex = 0;
	/// <summary>
	/// Same row timing as FixedUpdate but at most one row per tick, over seven columns; first is
	/// cleared after the first row.
	/// </summary>
	public void HandleBonus(){
		float deltaTime = Time.fixedDeltaTime;
		nextStep -= deltaTime * Control.globalMult * Control.speedProp * Control.speedMult;
		if (nextStep <= 0f) {
			float extra = nextStep;
			nextStep = stepMax + nextStep;
			string[] wave = new string[0];
			
			switch (pattern) {
			case 0: wave = Bonus1(first); break;
			case 1: wave = Bonus2(first); break;
			case 2: wave = Bonus3(first); break;
			}
			first = false;
			for (int i = 0; i < wave.Length; i++) {
                if (wave[i] != "")
				    PoolMaster.Spawn("Entities", wave[i], new Vector3(GetBonusLocation(i), spawnheight + extra * Control.speed), Quaternion.identity);
			}
		}
	}
	
	/// <summary>
	/// Two souls converge and diverge symmetrically. From init (b1_change 3) rows give a centre
	/// pastelin, columns 2/4, then 1/5, then 5–19 rows at 0/6 with a 5% centre pastelin; b1_change
	/// then becomes 5, running 1/5, 2/4, centre, 2/4, 1/5 before holding again.
	/// </summary>
	public string[] Bonus1(bool _initiate = false) {
		string[] wave = new string[] { "", "", "", "", "", "", "" };
		if (_initiate) {
			b1_change = 3;
			b1_time = 0;
			b1_side = Random.value > 0.5f;
		}
		int pos1 = 0;
		int pos2 = 0;
        float randValue = Random.value;
        // One column gets soul2 or soul3 evenly, the other goldensoul above 0.9, demonsoul from
        // 0.75 to 0.9, else soul; b1_side swaps sides.
        string soul2 = Random.value > 0.5f ? "soul2" : "soul3";
        string soul3 = randValue > 0.75f ? (randValue > 0.9f ? "goldensoul" : "demonsoul") : "soul";
		if (b1_time > 0) {
			b1_time--;
			if (b1_time == 0) {
				b1_change = 5;
			}
			pos1 = b1_side ? 0 : 6;
			pos2 = b1_side ? 6 : 0;
			if (Random.value > 0.95f) wave[3] = "pastelin";
		} else {
			b1_change--;
			if (b1_change == 2) {
				pos1 = pos2 = 3;
			} else {
				int left = b1_change == 1 || b1_change == 3 ? 2 : 1;
				int right = b1_change == 1 || b1_change == 3 ? 4 : 5;
				pos1 = b1_side ? left : right;
				pos2 = b1_side ? right : left;
			}
			if (b1_change == 0) {
				b1_time = Random.Range(5, 20);
			}
		}
		if (b1_change == 2) wave[pos1] = "pastelin";
		else {
			wave[pos1] = soul2;
			wave[pos2] = soul3;
		}
		return wave;
	}
	/// <summary>
	/// Two mirrored souls move between columns 0 and 6, golden at each turn, with one pastelin
	/// where they meet at column 3. Heading right from init, b3_change goes 2 → 3 on the first row,
	/// the pastelin.
	/// </summary>
	public string[] Bonus3(bool _initiate = false) {
		//for a in and out
		string[] wave = new string[] { "", "", "", "", "", "", "" };
		if (_initiate) {
            b3_dir = Random.value > 0.5f;
			b3_change = b3_dir ? 2 : 4;
		}
		string soul = GetRandomSoul();
        b3_change += b3_dir ? 1 : -1;
		if (b3_change == 0 || b3_change == wave.Length - 1) {
			b3_dir = !b3_dir;
			soul = "goldensoul";
		}
		int opPos = 6 - (b3_change);
		if (opPos == b3_change) soul = "pastelin";
		wave[b3_change] = soul;
		wave[opPos] = wave[b3_change];
		return wave;
	}
	/// <summary>
	/// One soul zigzags across seven columns; on reaching an edge it turns and a pastelin is placed
	/// at the opposite edge, e.g. reaching 6 puts one at 0.
	/// </summary>
	public string[] Bonus2(bool _initiate = false) {
        string[] wave = new string[] { "", "", "", "", "", "", "" };
		if (_initiate) {
			b2_dir = Random.value > 0.5f;
			b2_change = b2_dir ? 2 : 4;
		}
		b2_change += b2_dir ? 1 : -1;
        if (b2_change == 0 || b2_change == wave.Length - 1)
		{
			b2_dir = !b2_dir;
			wave[b2_dir ? 6 : 0] = "pastelin";
		}
		wave[b2_change] = GetRandomSoul();
		return wave;
	}
	/// <summary>
	/// Steps through a fixed 31-entry sequence shared by Bonus2 and Bonus3, wrapping by modulo; the
	/// first call returns index 1 since lastSoulIndex starts at 0.
	/// </summary>
	string GetRandomSoul() {
        string[] souls = new string[] { "soul", "soul", "soul", "soul", "soul", "soul2", "soul2", "soul2", "soul2", "soul2", "soul3", "soul3", "soul3", "soul3", "demonsoul", "demonsoul", "goldensoul", "demonsoul", "demonsoul", "soul3", "soul3", "soul3", "soul2", "soul2", "soul2", "soul2", "soul", "soul", "soul", "soul", "soul" };
		int index = (lastSoulIndex + 1) % souls.Length;
		lastSoulIndex = index;
		return souls[index];
	}
	/// <summary>
	/// Centre of a lane in three equal slices of [-limit, limit]; limit 3 gives -2, 0, 2.
	/// </summary>
	public static float GetPos(int _index) {
		float totalWidth = Control.limit * 2;
		float posWidth = totalWidth / 3;
		float startValue = totalWidth / -2;
		return startValue + posWidth * (_index + 0.5f);
	}
	public GameObject currentPortal = null;
	/// <summary>
	/// Currentchange 2 gives one third of the way, 1 gives two thirds; lanes 0→1 with limit 3 give
	/// -1.33 then -0.67. Outer-to-outer jumps wrap instead, with gap limit / 6: 0→2 goes -2.5 then
	/// 2.5 for limit 3, and 2→0 the reverse.
	/// </summary>
	float GetPosChange() {
		float pos0 = GetPos(prev);
		float pos1 = GetPos(current);
		float posDiff = (pos1 - pos0) / 3f;
		float final = pos0 + posDiff * (maxChange + 1 - currentChange);
		float gap = Control.limit / 3f * 0.5f;
		if (prev == 0 && current == 2) {
			if (currentChange == maxChange) {
				final = Control.limit * -1f + gap;
			} else if (currentChange == maxChange - 1) {
				final = Control.limit * 1f - gap;
			}
		}
		if (prev == 2 && current == 0) {
			if (currentChange == maxChange - 1) {
				final = Control.limit * -1f + gap;
			} else if (currentChange == maxChange) {
				final = Control.limit * 1f - gap;
			}
		}
		return final;
	}
	/// <summary>
	/// Seven evenly spaced columns from lane 0 to lane 2 centres; limit 3 gives steps of 4/6 with
	/// column 3 at 0.
	/// </summary>
	float GetBonusLocation(int _pos) {
		float left = GetPos(0);
		float right = GetPos(2);
		float diff = right - left;
		float posWidth = diff / (7 - 1);
		return left + posWidth * _pos;
	}
    /// <summary>
    /// Spawns a non-cinematic portal centred at height 15, tilted -10 degrees around x.
    /// </summary>
    void MakePortal() {
        float floorHeight = 9;
        Vector3 locationOfPortal = new Vector3(0f, floorHeight, 0);
        locationOfPortal += Vector3.up * 6;
        currentPortal = PoolMaster.SpawnReference("Entities", "portal", locationOfPortal, Quaternion.Euler(-10, 0, 0));
        currentPortal.GetComponent<Portal>().cinematic = false;
    }
    #region Obstacles
    /// <summary>
    /// Rolls one of four options until one succeeds; the three brick variants can fail their own
    /// checks, the fourth always ends the loop. That option puts an enemy in a random non-current
    /// lane half the time or when no other lane has positive heat, otherwise bricks; bricks are
    /// forced while greenFire or luci is set with its count below 3.
    /// </summary>
    string[] DoObstacle(string[] _wave) {
        bool done = false;
        while (!done) {
            switch (Random.Range(0, 4)) {
                case 0:
                    done = done || FireBrick(ref _wave);
                    break;
                case 1:
                    done = done || SpringBrick(ref _wave);
                    break;
                case 2:
                    done = done || MegaSpringBrick(ref _wave);
                    break;
                case 3:
					done = true;

                    List<int> mostHeatIndices = new List<int>();
                    List<int> allExceptCurrent = new List<int>();
	                for (int _i = 0; _i < 3; _i++) {
						if (_i != current) {
							if (heat[_i] > 0) mostHeatIndices.Add(_i);
							allExceptCurrent.Add(_i);
						}
					}
					bool doAny = Random.Range(0f, 1f) < 0.5f || mostHeatIndices.Count == 0;
                    if ((LevelSystem.instance.greenFire && LevelSystem.instance.greenFireCount < 3) || (LevelSystem.instance.luci && LevelSystem.instance.luciCount < 3)) doAny = false;
					if (doAny) {
						int lane = allExceptCurrent[Random.Range(0, allExceptCurrent.Count)];
						_wave[lane] = GetRandomEnemy(lane);
					} else {
						Brick(ref _wave);
					}
					break;
            }
        }
        return _wave;
    }
	
	/// <summary>
	/// No bricks before 200 metros. Past 1500 the current lane may get a brick with chance
	/// clamp(difficulty / 20, 0, 0.5). One or two lanes with heat &gt; 1 are then picked without
	/// repeat by swapping; past 500 metros each may be a megabrick. Three bricks in one row count
	/// as a wall and reset lastWall.
	/// </summary>
	string[] Brick(ref string[] _wave) {
		if (LevelSystem.instance.metros < 200) return _wave;

		List<int> candidates = new List<int>();
		for (int i = 0; i < 3; i++) {
			if (heat[i] > 1) candidates.Add(i);
		}
		int toAdd = 0;
		if (LevelSystem.instance.metros > 1500 && Random.value < Mathf.Clamp(difficulty / 20f, 0f, 0.5f)) {
			toAdd++;
			_wave[current] = "brick";
		}
		if (candidates.Count > 0) {
			if (LevelSystem.instance.metros > 500f) {
				int numToPlant = 1 + (Random.value < difficulty / 5f ? 1 : 0);
				for (int i = 0; i < Mathf.Min(numToPlant, candidates.Count); i++) {
					toAdd++;
					int pick = Random.Range(i, candidates.Count);
					int lane = candidates[pick];
					candidates[pick] = candidates[i];
					_wave[lane] = (Random.value < Mathf.Clamp(difficulty / 15f, 0f, 1f) ? "megabrick" : "brick");
					heat[lane] = -2;
				}
			} else {
				int numToPlant = 1 + (Random.value < difficulty / 5f ? 1 : 0);
				for (int i = 0; i < Mathf.Min(numToPlant, candidates.Count); i++) {
					toAdd++;
					int pick = Random.Range(i, candidates.Count);
					int lane = candidates[pick];
					candidates[pick] = candidates[i];
					_wave[lane] = "brick";
					heat[lane] = -2;
				}
			}
		}
		if (toAdd >= 3) lastWall = 0;
		return _wave;
	}
	
	/// <summary>
	/// Past 500 metros, with chance difficulty / 15, puts a megabrick in a lane with heat &gt; 2;
	/// from 3000 metros a second lane may get one with chance up to 0.8.
	/// </summary>
	bool MegaBrick(ref string[] _wave) {
		if (LevelSystem.instance.metros > 500f && Random.value < Mathf.Clamp(difficulty / 15f, 0f, 1f)) {
			List<int> candidates = new List<int>();
			for (int i = 0; i < 3; i++) {
				if (heat[i] > 2) candidates.Add(i);
			}
			if (candidates.Count > 0) {
				int pick = Random.Range(0, candidates.Count);
				_wave[candidates[pick]] = "megabrick";
				heat[candidates[pick]] = -2;
				if (LevelSystem.instance.metros >= 3000f) {
					candidates.RemoveAt(pick);
					if (Random.value < Mathf.Clamp(difficulty / 10f, 0f, 0.8f) && candidates.Count > 0) {
						int secondPick = Random.Range(0, candidates.Count);
						_wave[candidates[secondPick]] = "megabrick";
						heat[candidates[secondPick]] = -2;
					}
				}

				return true;
			}

		}
		
		return false;
	}
	/// <summary>
	/// Only past 1500 metros outside a streak, with chance difficulty / 35, in one lane with heat
	/// &gt; 2.
	/// </summary>
	bool MegaSpringBrick(ref string[] _wave) {
		if (LevelSystem.instance.metros > 1500 && streak == 0 && Random.value < Mathf.Clamp(difficulty / 35f, 0f, 1f)) {
			List<int> candidates = new List<int>();
			for (int i = 0; i < 3; i++) {
				if (heat[i] > 2) candidates.Add(i);
			}
			if (candidates.Count > 0) {
				int pick = Random.Range(0, candidates.Count);
				_wave[candidates[pick]] = "megaspringbrick";
				heat[candidates[pick]] = -2;
				
				return true;
			}
			
		}
		
		return false;
	}
	bool SpringBrick(ref string[] _wave) {
		if (LevelSystem.instance.metros > 500 && Random.value < Mathf.Clamp(difficulty / 25f, 0f, 0.5f)) {
			List<int> candidates = new List<int>();
			for (int i = 0; i < 3; i++) {
				if (heat[i] > 0) candidates.Add(i);
			}
			if (candidates.Count > 0) {
				int lane = candidates[Random.Range(0, candidates.Count)];
				_wave[lane] = "springbrick";
				heat[lane] = -2;
				
				return true;
			}
			
		}
		
		return false;
	}
	/// <summary>
	/// Blocked while greenFire or luci is set with its count at 1 or less; otherwise past 2500
	/// metros, chance difficulty / 40, one lane with heat &gt; 2, cooled to -3.
	/// </summary>
	bool FireBrick(ref string[] _wave) {
		if (!LevelSystem.instance.greenFire || LevelSystem.instance.greenFireCount > 1) {
			if (!LevelSystem.instance.luci || LevelSystem.instance.luciCount > 1) {
				if (LevelSystem.instance.metros > 2500 && Random.value < Mathf.Clamp(difficulty / 40f, 0f, 1f)) {
					List<int> candidates = new List<int>();
					for (int i = 0; i < 3; i++) {
						if (heat[i] > 2) candidates.Add(i);
					}
					if (candidates.Count > 0) {
						int lane = candidates[Random.Range(0, candidates.Count)];
						_wave[lane] = "firebrick";
						heat[lane] = -3;
						
						return true;
					}
				}
			}
		}
		
		return false;
    }
    /// <summary>
    /// Duplicates raise odds, and elementals never go in the middle lane; at 3000 metros in lane 0
    /// the pool has six entries, two elemental.
    /// </summary>
    string GetRandomEnemy(int _pos) {
		List<string> possible = new List<string>();
		possible.Add("mummy");
			
		if (LevelSystem.instance.metros > 500f)
			possible.Add("gargoyle");
		if (LevelSystem.instance.metros > 2000f && _pos != 1)
			possible.Add("elemental");
		if (LevelSystem.instance.metros > 2500) {
			possible.Add("succubus");
			if (_pos != 1) possible.Add("elemental");
			possible.Add("mummy");
		}
		if (LevelSystem.instance.metros > 5000 && _pos != 1)
			possible.Add("elemental");
		if (LevelSystem.instance.metros > 7500 && _pos != 1)
			possible.Add("elemental");
		if (LevelSystem.instance.metros > 10000) {
			if (_pos != 1) possible.Add("elemental");
			if (_pos != 1)
				possible.Add("elemental");
		}

		return possible[Random.Range(0, possible.Count)];
	}
	#endregion
}
