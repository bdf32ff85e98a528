/*
 * Holds a fixed upgrade table of twelve skills with seven levels each, the player's saved level
 * for every skill, and the formulas that turn a skill's current level into gameplay numbers.
 * Initialize must run first: it builds skillChart and then calls Load, which fills levels from
 * SPlayerPrefs keys "sklevel" plus the skill index. Every other method indexes both arrays by
 * casting a Skill to int. Buy spends souls or feathers, writes the new level back and reloads.
 * GetInfo packages the next (or last) level for display, and the Get... methods read the current
 * level to adjust a base value.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Skills {
	/// <summary>
	/// Must equal the number of Skill members and of rows added to skillChart, since Load and
	/// GetTotalUpgradeCount loop over exactly this many indices.
	/// </summary>
	public const int skillNum = 12;

	/// <summary>
	/// Each member's int value is its row in skillChart, its slot in levels and the suffix of its
	/// saved "sklevel" key, so reordering members changes which saved level and which table row
	/// each skill uses.
	/// </summary>
	public enum Skill {
		Thunder,
		StartDash,
		SoulValue,
		Magnet,
		Wings,
		Shield,
		FinalDash,
		PowerupFrequency,
		ComboBonus,
		Wheel,
		Energy,
		FeverTime,
	}

	/// <summary>
	/// One row of the upgrade table. title and text are localization ids passed to
	/// Localization.GetText, and value and secondaryValue feed the Get... methods and the
	/// description placeholders. cost is charged in feathers when currencyFeather is set and in
	/// souls otherwise. skill and level are left unset in the table and are filled in by GetLevel.
	/// </summary>
	public struct Level {
		public int title;
		public int text;
		public int discount;
		public float value;
		public int cost;
		public int visualValue;
		public float secondaryValue;
		public bool currencyFeather;

		public Skill skill;
		public int level;
	}

	/// <summary>
	/// Display data built by GetInfo. lvl, cost and feathers describe the level being offered, or
	/// the last level once maxed is true, and available is always the inverse of maxed.
	/// </summary>
	public struct VisualInfo {
		public string title;
		public string description;
		public string unlockDescription;
		public int lvl;
		public int cost;
		public bool feathers;
		public bool unlocked;
		public bool available;
		public bool maxed;
	}

	/// <summary>
	/// A skill with no character (SkillCharacter returns -1) counts as unlocked; every other skill
	/// follows Stats.CharacterUnlocked for its character index.
	/// </summary>
	public static bool Unlocked(Skill _skill) {
		bool unlocked = false;
		int charIndex = SkillCharacter( _skill );
		if( charIndex != -1 ) {
			unlocked = Stats.CharacterUnlocked( charIndex );
		} else {
			unlocked = true;
		}
		return unlocked;
	}

	/// <summary>
	/// Maps the seven character-bound skills to a character index. PowerupFrequency, ComboBonus,
	/// Wheel, Energy and FeverTime match no case and return -1. GetUnlockString also uses this
	/// index, adding it to L.CHARACTER to pick the character's name.
	/// </summary>
	public static int SkillCharacter(Skill _skill) {
		int c = -1;
		switch (_skill) {
		case Skill.FinalDash:
			c = 5;
			break;
		case Skill.Magnet:
			c = 6;
			break;
		case Skill.Shield:
			c = 4;
			break;
		case Skill.SoulValue:
			c = 1;
			break;
		case Skill.StartDash:
			c = 2;
			break;
		case Skill.Thunder:
			c = 0;
			break;
		case Skill.Wings:
			c = 3;
			break;
		}
		return c;
	}

	/// <summary>
	/// The outer index is the skill's int value and the inner index is level minus one. levels[i]
	/// is the number of levels bought for skill i, from 0 (none) up to the row length (max).
	/// </summary>
	static List<Level[]> skillChart;
	static int[] levels;

	public static void Initialize()
	{
		#region skillChart
		// Rows are added in Skill enum order and each holds seven levels, so a bought level runs
		// from 1 to 7. The last one or two levels of each row are priced in feathers and the rest
		// in souls. The SoulValue row lowers value from 2000 to 1000 and keeps secondaryValue at
		// -1 for its first three levels, then lowers secondaryValue from 3500 to 2000.
		skillChart = new List<Level[]>();

		//SKILL THUNDER
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLECOOKIE, text = L.UPGRADETEXTCOOKIE, value = 10, cost = 250 },
								new Level() { title = L.UPGRADETITLECOOKIE, text = L.UPGRADETEXTCOOKIE, value = 20, cost = 500 },
								new Level() { title = L.UPGRADETITLECOOKIE, text = L.UPGRADETEXTCOOKIE, value = 30, cost = 1000 },
								new Level() { title = L.UPGRADETITLECOOKIE, text = L.UPGRADETEXTCOOKIE, value = 40, cost = 2500 },
								new Level() { title = L.UPGRADETITLECOOKIE, text = L.UPGRADETEXTCOOKIE, value = 50, cost = 5000 },
								new Level() { title = L.UPGRADETITLECOOKIE, text = L.UPGRADETEXTCOOKIE, value = 75, cost = 10000 },
								new Level() { title = L.UPGRADETITLECOOKIE, text = L.UPGRADETEXTCOOKIE, value = 100, cost = 25, currencyFeather = true },
		});

		//SKILL START DASH
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLEICE, text = L.UPGRADETEXTICE, value = 200, cost = 500 },
								new Level() { title = L.UPGRADETITLEICE, text = L.UPGRADETEXTICE, value = 400, cost = 1000 },
								new Level() { title = L.UPGRADETITLEICE, text = L.UPGRADETEXTICE, value = 600, cost = 2500 },
								new Level() { title = L.UPGRADETITLEICE, text = L.UPGRADETEXTICE, value = 800, cost = 5000 },
								new Level() { title = L.UPGRADETITLEICE, text = L.UPGRADETEXTICE, value = 1000, cost = 10000 },
								new Level() { title = L.UPGRADETITLEICE, text = L.UPGRADETEXTICE, value = 1250, cost = 25000 },
								new Level() { title = L.UPGRADETITLEICE, text = L.UPGRADETEXTICE, value = 1500, cost = 40, currencyFeather = true },
		});

		//SKILL SOUL DISTANCE
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLECANDY, text = L.UPGRADETEXTCANDY, value = 2000, secondaryValue = -1, cost = 250  },
								new Level() { title = L.UPGRADETITLECANDY, text = L.UPGRADETEXTCANDY, value = 1500, secondaryValue = -1, cost = 500  },
								new Level() { title = L.UPGRADETITLECANDY, text = L.UPGRADETEXTCANDY, value = 1000, secondaryValue = -1, cost = 1000  },
								new Level() { title = L.UPGRADETITLECANDY, text = L.UPGRADETEXTCANDY_MULTI, value = 1000, secondaryValue = 3500, cost = 2500  },
								new Level() { title = L.UPGRADETITLECANDY, text = L.UPGRADETEXTCANDY_MULTI, value = 1000, secondaryValue = 3000, cost = 5000  },
								new Level() { title = L.UPGRADETITLECANDY, text = L.UPGRADETEXTCANDY_MULTI, value = 1000, secondaryValue = 2500, cost = 10000  },
								new Level() { title = L.UPGRADETITLECANDY, text = L.UPGRADETEXTCANDY_MULTI, value = 1000, secondaryValue = 2000, cost = 25, currencyFeather = true  },
		});

		//SKILL MAGNET
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLEPEPPER, text = L.UPGRADETEXTCOOKIE, value = 10, cost = 250 },
								new Level() { title = L.UPGRADETITLEPEPPER, text = L.UPGRADETEXTCOOKIE, value = 20, cost = 500 },
								new Level() { title = L.UPGRADETITLEPEPPER, text = L.UPGRADETEXTCOOKIE, value = 30, cost = 1000 },
								new Level() { title = L.UPGRADETITLEPEPPER, text = L.UPGRADETEXTCOOKIE, value = 40, cost = 2500 },
								new Level() { title = L.UPGRADETITLEPEPPER, text = L.UPGRADETEXTCOOKIE, value = 50, cost = 5000 },
								new Level() { title = L.UPGRADETITLEPEPPER, text = L.UPGRADETEXTCOOKIE, value = 75, cost = 10000 },
								new Level() { title = L.UPGRADETITLEPEPPER, text = L.UPGRADETEXTCOOKIE, value = 100, cost = 25, currencyFeather = true }
		});

		//SKILL WINGS
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLEJELLY, text = L.UPGRADETEXTCOOKIE, value = 10, cost = 250 },
								new Level() { title = L.UPGRADETITLEJELLY, text = L.UPGRADETEXTCOOKIE, value = 20, cost = 500 },
								new Level() { title = L.UPGRADETITLEJELLY, text = L.UPGRADETEXTCOOKIE, value = 30, cost = 1000 },
								new Level() { title = L.UPGRADETITLEJELLY, text = L.UPGRADETEXTCOOKIE, value = 40, cost = 2500 },
								new Level() { title = L.UPGRADETITLEJELLY, text = L.UPGRADETEXTCOOKIE, value = 50, cost = 5000 },
								new Level() { title = L.UPGRADETITLEJELLY, text = L.UPGRADETEXTCOOKIE, value = 75, cost = 10000 },
								new Level() { title = L.UPGRADETITLEJELLY, text = L.UPGRADETEXTCOOKIE, value = 100, cost = 25, currencyFeather = true }
		});

		//SKILL SHIELD
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLELEMONLIME, text = L.UPGRADETEXTLEMONLIME, value = 60, cost = 2500 },
								new Level() { title = L.UPGRADETITLELEMONLIME, text = L.UPGRADETEXTLEMONLIME, value = 55, cost = 5000 },
								new Level() { title = L.UPGRADETITLELEMONLIME, text = L.UPGRADETEXTLEMONLIME, value = 50, cost = 10000 },
								new Level() { title = L.UPGRADETITLELEMONLIME, text = L.UPGRADETEXTLEMONLIME, value = 45, cost = 20000 },
								new Level() { title = L.UPGRADETITLELEMONLIME, text = L.UPGRADETEXTLEMONLIME, value = 40, cost = 40000 },
								new Level() { title = L.UPGRADETITLELEMONLIME, text = L.UPGRADETEXTLEMONLIME, value = 30, cost = 40, currencyFeather = true },
								new Level() { title = L.UPGRADETITLELEMONLIME, text = L.UPGRADETEXTLEMONLIME, value = 20, cost = 50, currencyFeather = true }
		});

		//SKILL FINAL DASH
		skillChart.Add( new Level[]{ 
								new Level() { title = 29, text = L.UPGRADETEXTICE, value = 200, cost = 500 },
								new Level() { title = 29, text = L.UPGRADETEXTICE, value = 400, cost = 1000 },
								new Level() { title = 29, text = L.UPGRADETEXTICE, value = 600, cost = 2500 },
								new Level() { title = 29, text = L.UPGRADETEXTICE, value = 800, cost = 5000 },
								new Level() { title = 29, text = L.UPGRADETEXTICE, value = 1000, cost = 10000 },
								new Level() { title = 29, text = L.UPGRADETEXTICE, value = 1250, cost = 25000 },
								new Level() { title = 29, text = L.UPGRADETEXTICE, value = 1500, cost = 40, currencyFeather = true }
		});

		//SKILL POWERUP FREQUENCY
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLECUPCAKE, text = L.UPGRADETEXTCUPCAKE, value = 10, cost = 2500 },
								new Level() { title = L.UPGRADETITLECUPCAKE, text = L.UPGRADETEXTCUPCAKE, value = 15, cost = 5000 },
								new Level() { title = L.UPGRADETITLECUPCAKE, text = L.UPGRADETEXTCUPCAKE, value = 20, cost = 10000 },
								new Level() { title = L.UPGRADETITLECUPCAKE, text = L.UPGRADETEXTCUPCAKE, value = 25, cost = 25000 },
								new Level() { title = L.UPGRADETITLECUPCAKE, text = L.UPGRADETEXTCUPCAKE, value = 30, cost = 40000 },
								new Level() { title = L.UPGRADETITLECUPCAKE, text = L.UPGRADETEXTCUPCAKE, value = 40, cost = 40, currencyFeather = true },
								new Level() { title = L.UPGRADETITLECUPCAKE, text = L.UPGRADETEXTCUPCAKE, value = 50, cost = 50, currencyFeather = true }
		});

		//SKILL COMBO BONUS
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLDAILYSPINSKILL, text = L.UPGRADETEXTDAILYSPINSKILL, value = 2, cost = 2500 },
								new Level() { title = L.UPGRADETITLDAILYSPINSKILL, text = L.UPGRADETEXTDAILYSPINSKILL, value = 3, cost = 5000 },
								new Level() { title = L.UPGRADETITLDAILYSPINSKILL, text = L.UPGRADETEXTDAILYSPINSKILL, value = 4, cost = 10000 },
								new Level() { title = L.UPGRADETITLDAILYSPINSKILL, text = L.UPGRADETEXTDAILYSPINSKILL, value = 5, cost = 25000 },
								new Level() { title = L.UPGRADETITLDAILYSPINSKILL, text = L.UPGRADETEXTDAILYSPINSKILL, value = 7, cost = 50000 },
								new Level() { title = L.UPGRADETITLDAILYSPINSKILL, text = L.UPGRADETEXTDAILYSPINSKILL, value = 9, cost = 10, currencyFeather = true },
								new Level() { title = L.UPGRADETITLDAILYSPINSKILL, text = L.UPGRADETEXTDAILYSPINSKILL, value = 10, cost = 25, currencyFeather = true }

		});

		//SKILL DAILY SPIN
		skillChart.Add( new Level[]{ 
								new Level() { title = L.UPGRADETITLSTARFRUIT, text = L.UPGRADETEXTSTARFRUIT, value = 10, cost = 2500 },
								new Level() { title = L.UPGRADETITLSTARFRUIT, text = L.UPGRADETEXTSTARFRUIT, value = 20, cost = 5000 },
								new Level() { title = L.UPGRADETITLSTARFRUIT, text = L.UPGRADETEXTSTARFRUIT, value = 30, cost = 10000 },
								new Level() { title = L.UPGRADETITLSTARFRUIT, text = L.UPGRADETEXTSTARFRUIT, value = 40, cost = 25000 },
								new Level() { title = L.UPGRADETITLSTARFRUIT, text = L.UPGRADETEXTSTARFRUIT, value = 50, cost = 40000 },
								new Level() { title = L.UPGRADETITLSTARFRUIT, text = L.UPGRADETEXTSTARFRUIT, value = 70, cost = 40, currencyFeather = true },
								new Level() { title = L.UPGRADETITLSTARFRUIT, text = L.UPGRADETEXTSTARFRUIT, value = 100, cost = 50, currencyFeather = true }
		});

		//SKILL ENERGY INCREASE
		skillChart.Add( new Level[]{ 
								new Level() { title = 32, text = 128, value = 10, cost = 2500 },
								new Level() { title = 32, text = 128, value = 15, cost = 5000 },
								new Level() { title = 32, text = 128, value = 20, cost = 10000 },
								new Level() { title = 32, text = 128, value = 25, cost = 25000 },
								new Level() { title = 32, text = 128, value = 30, cost = 40000 },
								new Level() { title = 32, text = 128, value = 35, cost = 40, currencyFeather = true },
								new Level() { title = 32, text = 128, value = 40, cost = 50, currencyFeather = true }
		});

		//SKILL FEVER TIME
		skillChart.Add( new Level[]{ 
								new Level() { title = 21, text = 117, value = 1, cost = 2500 },
								new Level() { title = 21, text = 117, value = 2, cost = 5000 },
								new Level() { title = 21, text = 117, value = 3, cost = 10000 },
								new Level() { title = 21, text = 117, value = 4, cost = 25000 },
								new Level() { title = 21, text = 117, value = 5, cost = 40000 },
								new Level() { title = 21, text = 117, value = 6, cost = 40, currencyFeather = true },
								new Level() { title = 21, text = 117, value = 7, cost = 50, currencyFeather = true }
		});

		#endregion
		// Load comes after the table is built. Until it runs, levels is still null, so the other
		// methods cannot be called before Initialize.
		Load();
	}

	/// <summary>
	/// Sums the bought levels of all skills. With every skill maxed, this is 12 × 7 = 84.
	/// </summary>
	public static int GetTotalUpgradeCount()
	{
		int count = 0;
		for (int i = 0; i < skillNum; i++) {
			count += levels[i];
		}

		return count;
	}

	/// <summary>
	/// Replaces levels with a fresh array on every call, so after Buy saves a value, the in-memory
	/// level matches what was stored. A missing key reads as 0, meaning not bought.
	/// </summary>
	private static void Load() {	
		levels = new int[skillNum];

		for (int i = 0; i < skillNum; i++) {
			levels[i] = SPlayerPrefs.GetInt("sklevel"+i, 0);
		}
	}

	/// <summary>
	/// Levels are 1-based while row entries are 0-based, so level 3 reads entry 2. Level is a
	/// struct, so info is a copy, and setting skill and level on it leaves the shared table
	/// unchanged. Level 0 has no entry, so it logs an error and returns a default Level.
	/// </summary>
	private static Level GetLevel(Skill _skill, int _level) {
		if (_level == 0) {
			Debug.LogError("ERR getlevel0 " + _skill);
			return new Level();
		}

		Level info = skillChart[ (int)_skill ][ _level - 1 ];
		info.skill = _skill;
		info.level = _level;
		return info;
	}

    /// <summary>
    /// Gets the current level.
    /// </summary>
    /// <param name="_skill">Skill.</param>
    private static Level GetCurrentLevel(Skill _skill) {
		// An unbought skill has no current level; this path logs and returns a default Level,
		// which is why the USE getters check levels > 0 before calling.
		if (levels[(int)_skill] == 0) {
			Debug.LogError("ERR current skill " + _skill );
			return new Level();
		}

		return GetLevel(_skill, levels[(int)_skill]);
	}

    /// <summary>
    /// Gets the next level.
    /// </summary>
    /// <param name="_skill">Skill.</param>
    private static Level GetNextLevel(Skill _skill) {
		// At the max level there is no next entry. Buy and GetInfo call IsMax first so that they
		// never reach this branch.
		if (levels[(int)_skill] >= skillChart[ (int)_skill ].Length) {
			Debug.LogError("ERR get beyond Maxlevel " + _skill);
			return new Level();
		}

		return GetLevel(_skill, levels[(int)_skill]+1);
	}

    /// <summary>
    /// Gets the skill progress.
    /// </summary>
    /// <returns>The progress.</returns>
    /// <param name="_skill">Skill.</param>
    public static float SkillProgress(Skill _skill)
    {
		// Returns the fraction of the row bought: 0 when unbought, 3/7 ≈ 0.43 at level 3, and 1 at
		// max.
		return (float)levels[ (int) _skill ] / (float)skillChart[(int)_skill].Length;
	}

    /// <summary>
    /// Buy the specified _skill.
    /// </summary>
    /// <param name="_skill">Skill.</param>
    public static bool Buy(Skill _skill) {
        // IsMax runs first so that GetNextLevel is never asked past the end. A false return means
        // the skill is maxed or the balance of the row's currency is too low, and nothing is
        // changed in either case.
        if (IsMax(_skill)) return false;

		var next = GetNextLevel(_skill);
		int cost = next.cost;
		bool feathers = next.currencyFeather;

		// The feather and soul branches differ only in which balance is checked and reduced. The
		// new level is saved and Load rereads every level, so Analytics gets the level just
		// reached: buying at level 2 saves and reports 3.
		if (feathers) {
			if (Stats.feathers < cost) {
				return false;
			}

			Stats.AddFeathers(-1 * cost);
			SPlayerPrefs.SetInt("sklevel"+((int)_skill), next.level );
			Load();
			Analytics.BuyUpgrade(_skill, levels[(int)_skill]);

		} else {
			if (Stats.souls < cost) {
				return false;
			}

			Stats.AddSouls(-1 * cost);
			SPlayerPrefs.SetInt("sklevel"+((int)_skill), next.level );
			Load();
			Analytics.BuyUpgrade(_skill, levels[(int)_skill]);
		}

		return true;
	}

	/// <summary>
	/// True once the bought count reaches the row length, which is 7 for every row here.
	/// </summary>
	private static bool IsMax(Skill _skill) {
		return (levels[(int)_skill] >= skillChart[ (int)_skill ].Length);
	}

	#region VISUAL INFO

	private static string GetTitle(Level _info) {
		return Localization.GetText( _info.title, add: false );
	}

	/// <summary>
	/// "X2" is replaced before "X"; in the other order, the X inside "X2" would take the primary
	/// value and leave a stray "2" after it. "Y" takes the discount field.
	/// </summary>
	private static string GetDescription(Level _info) {
		string description = Localization.GetText( _info.text, add: false );
		description = description.Replace("X2", _info.secondaryValue.ToString());
		description = description.Replace("X", _info.value.ToString());
		description = description.Replace("Y", _info.discount.ToString());
		return description;
	}

	/// <summary>
	/// Empty for skills not tied to a character; otherwise it is the UNLOCK text with {0} replaced
	/// by that character's localized name.
	/// </summary>
	private static string GetUnlockString(Skill _skill) {
		string unlockString = string.Empty;
		int charIndex = SkillCharacter( _skill );
		if( charIndex != -1 ) {
			unlockString =  Localization.GetText( L.UNLOCK, add: false );
			string charName = Localization.GetText( L.CHARACTER + charIndex, add: false );
			unlockString = unlockString.Replace("{0}", charName);
		}
		return unlockString;
	}

	/// <summary>
	/// Shows the next level while one remains, so an unbought skill shows level 1 with its cost.
	/// Once maxed, it shows the last level with available false.
	/// </summary>
	public static VisualInfo GetInfo(Skill _skill) {
		bool maxed = IsMax( _skill );
		Level lev;
		if(!maxed) {
			lev = GetNextLevel( _skill );
		} else {
			lev = GetCurrentLevel( _skill );
		}

		VisualInfo visualInfo = new VisualInfo ();

		visualInfo.title = GetTitle( lev );
		visualInfo.description = GetDescription( lev );
		visualInfo.unlockDescription = GetUnlockString( _skill );
		visualInfo.lvl = lev.level;
		visualInfo.available = !maxed;
		visualInfo.feathers = lev.currencyFeather;
		visualInfo.unlocked = Skills.Unlocked( _skill );
		visualInfo.cost = lev.cost;
		visualInfo.maxed = maxed;

		return visualInfo;
	}
	#endregion VISUAL INFO

	#region USE
	/// <summary>
	/// The base duration of 8 is scaled up by the level's percentage. Level 3 (value 30) gives 8 ×
	/// 1.3 = 10.4, and level 7 (value 100) doubles it to 16.
	/// </summary>
	public static float GetThunderLength() {
		float value = 8;

		if (levels[(int)Skill.Thunder] > 0) {
            value *= 1f + ( GetCurrentLevel(Skill.Thunder).value / 100f );
		}

		return value;
	}

	/// <summary>
	/// Uses the same rule as thunder with the magnet row: level 5 (value 50) gives 8 × 1.5 = 12.
	/// </summary>
	public static float GetMagnetLength() {
		float value = 8;

		if (levels[(int)Skill.Magnet] > 0) {
            value *= 1f + ( GetCurrentLevel(Skill.Magnet).value / 100f );
		}

		return value;
	}

	/// <summary>
	/// The base of 5 is scaled by the wings row's percentage: level 2 (value 20) gives 6.
	/// </summary>
	public static float GetWingLength() {
		float value = 5;

		if (levels[(int)Skill.Wings] > 0) {
            value *= 1f + (GetCurrentLevel(Skill.Wings).value / 100f);
		}

		return value;
	}

	/// <summary>
	/// Returns -1 when no shield level has been bought. Otherwise it returns the row value itself,
	/// which falls from 60 at level 1 to 20 at level 7.
	/// </summary>
	public static float GetShieldRegeneration() {
		float value = -1;

		if (levels[(int)Skill.Shield] > 0) {
            value = GetCurrentLevel(Skill.Shield).value;
		}

		return value;
	}


	/// <summary>
	/// Each value point removes one percent of the base 800, so step is 8. Level 1 (value 10) gives
	/// 720, and level 7 (value 50) gives 400.
	/// </summary>
	public static float GetPowerupDistance() {
		float value = 800;

		if (levels[(int)Skill.PowerupFrequency] > 0) {
			float step = value/100;
            value -= GetCurrentLevel(Skill.PowerupFrequency).value * step;
		}

		return value;
	}

	/// <summary>
	/// The row value replaces the base of 1 instead of scaling it: level 1 gives 2 and level 7
	/// gives 10.
	/// </summary>
	public static float GetComboBonusRate() {
		float value = 1.0f;

		if (levels[(int)Skill.ComboBonus] > 0) {
			value = GetCurrentLevel(Skill.ComboBonus).value;
		}

		return value;
	}

	/// <summary>
	/// Adds the final dash row value to a base of 500: level 1 gives 700 and level 7 gives 2000.
	/// </summary>
	public static float GetFinalDashDistance() {
		float value = 500;

		if (levels[(int)Skill.FinalDash] > 0) {
            value += GetCurrentLevel(Skill.FinalDash).value;
		}

		return value;
	}

	/// <summary>
	/// Uses the same rule with the start dash row: level 4 (value 800) gives 1300.
	/// </summary>
	public static float GetInitialDashDistance() {
		float value = 500;

		if (levels[(int)Skill.StartDash] > 0) {
            value += GetCurrentLevel(Skill.StartDash).value;
		}

		return value;
	}

	/// <summary>
	/// Subtracts the current start dash level's discount field from a base of 1500.
	/// </summary>
	public static int GetInitialDashCost() {
		int value = 1500;

		if (levels[(int)Skill.StartDash] > 0) {
            value -= GetCurrentLevel(Skill.StartDash).discount;
		}

		return value;
	}

	/// <summary>
	/// Subtracts the current final dash level's discount field from a base of 1500.
	/// </summary>
	public static int GetFinalDashCost() {
		int value = 1500;

		if (levels[(int)Skill.FinalDash] > 0) {
            value -= GetCurrentLevel(Skill.FinalDash).discount;
		}

		return value;
	}

	/// <summary>
	/// Subtracts the current shield level's discount field from a base of 2500.
	/// </summary>
	public static int GetShieldCost() {
		int value = 2500;

		if (levels[(int)Skill.Shield] > 0) {
            value -= GetCurrentLevel(Skill.Shield).discount;
		}

		return value;
	}

	/// <summary>
	/// Returns -1 until SoulValue is bought, then the row value: 2000 at level 1, dropping to 1000
	/// from level 3 on.
	/// </summary>
	public static float GetValueDist2() {
		float value = -1;
		if (levels[(int)Skill.SoulValue] > 0) {
            value = GetCurrentLevel(Skill.SoulValue).value;
		}

		return value;
	}

	/// <summary>
	/// Returns secondaryValue, which is -1 when the skill is unbought and also for SoulValue levels
	/// 1 to 3. It then runs from 3500 down to 2000 over levels 4 to 7.
	/// </summary>
	public static float GetValueDist3() {
		float value = -1;
		if (levels[(int)Skill.SoulValue] > 0) {
            value = GetCurrentLevel(Skill.SoulValue).secondaryValue;
		}

		return value;
	}

	/// <summary>
	/// Adds the level's percentage to a fill rate of 1: level 1 (value 10) gives 1.1 and level 7
	/// (value 40) gives 1.4. Because value is a float, dividing by 100 keeps the fraction.
	/// </summary>
	public static float GetEnergyBarFillrate()
	{
		float value = 1f;

		if(levels[(int)Skill.Energy] > 0)
			value += GetCurrentLevel(Skill.Energy).value/100;

		return value;
	}

	/// <summary>
	/// Adds the fever time row value to a base of 9: level 3 gives 12 and level 7 gives 16.
	/// </summary>
	public static float GetFeverTime()
	{
		float value = 9f;
		if(levels[(int)Skill.FeverTime] > 0)
			value += GetCurrentLevel(Skill.FeverTime).value;

		return value;
	}

	/// <summary>
	/// Prize amounts are listed by wheel slot, so _index must be 0 to 6. The wheel row adds a
	/// percentage multiplier and the result is floored. At level 2 (multiplier 1.2), slot 4 gives
	/// 300 and slot 1 gives 3.6, floored to 3.
	/// </summary>
	public static int GetWheelPrizeValue(int _index) 
	{
		int[] values = new int[] {50, 3, 100, 10, 250, 10, 10};
		float multiplier = 1;
		if(levels[(int)Skill.Wheel] > 0)
            multiplier += GetCurrentLevel(Skill.Wheel).value/100;

		int val = Mathf.FloorToInt(values[_index] * multiplier);
		if (_index == 3) {
			Debug.Log(val);
		}
		
		return val;
	}
	#endregion USE
}
