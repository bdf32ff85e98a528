/*
 * Tracks one persisted mission goal. Each instance reads its saved progress when it is
 * constructed. ProcessSafe turns a finished session's counters and global stats into an amount,
 * then folds that amount into the clamped progress value. How it folds depends on whether the goal
 * is lifetime, accumulating, or has to be reached within one session. Process wraps ProcessSafe:
 * it clears the shared MissionManagement extra counters and writes the current and previous values
 * to SPlayerPrefs under keys built from the id. The description is built from localized texts
 * chosen by type, the specific modifier and maxValue.
 */
using System;
using UnityEngine;

public class Mission
{
	public Mission(int _id, MissionManagement.Values _type, bool _acum, int _maxValue, MissionManagement.Specific _species = MissionManagement.Specific.None)
	{
		this.id = _id;
		this.type = _type;
		this.acum = _acum;
		this.maxValue = _maxValue;
		this.specific = _species;
		// Load runs last so that the id used for the storage keys is already set and loaded values
		// are clamped against the real maxValue.
		this.Load();
	}

	public bool completed
	{
		get
		{
			// Because valm is clamped to maxValue, reaching the goal means valm equals maxValue
			// exactly.
			return this.valm >= this.maxValue;
		}
	}

	public float GetProgress()
	{
		// Ratio of progress to goal, e.g. valm 150 of maxValue 500 gives 0.3; the clamp keeps it
		// within 0..1.
		return (float)this.valm / (float)this.maxValue;
	}

	public float GetLastProgress()
	{
		// Progress before the most recent valm assignment, so a caller can compare the state
		// before and after a session.
		return (float)this.lastValue / (float)this.maxValue;
	}

	public string GetTitle()
	{
		// Shows the id one-based: id 0 yields the localized prefix followed by 1.
		return Localization.GetText(220, false) + (this.id + 1).ToString();
	}

	public string GetDescription()
	{
		return this.TypeToDescription();
	}

	public int GetID()
	{
		return this.id;
	}

	public int valm
	{
		get
		{
			return this.m_value;
		}
		set
		{
			// Every assignment, even one with the same number, moves the old value into lastValue
			// before storing the new one clamped to 0..maxValue.
			this.lastValue = this.m_value;
			this.m_value = Mathf.Clamp(value, 0, this.maxValue);
		}
	}

	public void Complete()
	{
		this.valm = this.maxValue;
		this.Save();
	}

	private void Load()
	{
		// Assigning valm first copies the old in-memory value into lastValue, so the stored
		// lastValue has to be read afterwards to take effect.
		this.valm = SPlayerPrefs.GetInt("m" + this.id.ToString(), 0);
		this.lastValue = SPlayerPrefs.GetInt("mLast" + this.id.ToString(), 0);
	}

	private void Save()
	{
		SPlayerPrefs.SetInt("m" + this.id.ToString(), this.valm);
		SPlayerPrefs.SetInt("mLast" + this.id.ToString(), this.lastValue);
	}

	public Mission MClone()
	{
		// The constructor reloads from storage, then the initializer sets valm and after it
		// lastValue; that order stops the valm setter's copy from overwriting the cloned
		// lastValue.
		return new Mission(this.id, this.type, this.acum, this.maxValue, this.specific)
		{
			valm = this.valm,
			lastValue = this.lastValue
		};
	}

	public void ProcessSafe(Session _session)
	{
		// Amount stays 0 for any type the switch does not list.
		int amount = 0;
		switch (this.type)
		{
		case MissionManagement.Values.Characters:
			amount = Stats.UnlockedCharacterCount();
			break;
		case MissionManagement.Values.DailyLogin:
			amount = DailyRewardStats.streak + 1;
			break;
		case MissionManagement.Values.Destroys:
			amount = _session.totalBricks;
			break;
		case MissionManagement.Values.Feathers:
			amount = Control.instance.totalFeathers;
			break;
		case MissionManagement.Values.FinalDash:
			// FinalDash and StartDash are flag goals worth 0 or 1, depending on whether the boost
			// is equipped.
			amount = ((!BoostsStats.equip.Contains(BoostsStats.Boost.FinalDash)) ? 0 : 1);
			break;
		case MissionManagement.Values.GreenFire:
			amount = _session.greenFiresSurvived;
			break;
		case MissionManagement.Values.Kills:
			amount = _session.totalEnemies;
			break;
		case MissionManagement.Values.LifetimeMetros:
			amount = Stats.totalmetros;
			break;
		case MissionManagement.Values.LifetimeSouls:
			amount = Stats.totalsouls;
			break;
		case MissionManagement.Values.LifetimeFeathers:
			// Extra runes granted outside the session are added here; Process clears them
			// afterwards.
			amount = Stats.totalfeathers + MissionManagement.extraRunes;
			break;
		case MissionManagement.Values.TwitterFacebook:
			amount = ((!Stats.doneTwitter) ? 0 : 1) + ((!Stats.doneFacebook) ? 0 : 1);
			break;
		case MissionManagement.Values.Luci:
			amount = _session.survivedLucis;
			break;
		case MissionManagement.Values.Metros:
			amount = Mathf.FloorToInt(LevelSystem.instance.metros);
			break;
		case MissionManagement.Values.OpenPortal:
			amount = _session.totalPortals;
			break;
		case MissionManagement.Values.PacificFly:
			amount = _session.recordPacificMetrosCheck;
			break;
		case MissionManagement.Values.Pets:
			amount = PetStats.GetAvailablePets().Length;
			break;
		case MissionManagement.Values.Pinatas:
			amount = ((!_session.gotPinata) ? 0 : 1) + MissionManagement.extraPinatas;
			break;
		case MissionManagement.Values.Points:
			amount = Control.instance.points;
			break;
		case MissionManagement.Values.Powerups:
			amount = _session.totalPowerups;
			break;
		case MissionManagement.Values.PowerupSlots:
			// One base slot plus one per unlocked extra slot, giving 1 to 3.
			amount = 1 + ((!BoostsStats.slotExtra) ? 0 : 1) + ((!BoostsStats.slotExtra2) ? 0 : 1);
			break;
		case MissionManagement.Values.Savemes:
			amount = Control.instance.restarts;
			break;
		case MissionManagement.Values.Souls:
			amount = Control.instance.total;
			break;
		case MissionManagement.Values.StartDash:
			amount = ((!BoostsStats.equip.Contains(BoostsStats.Boost.StartDash)) ? 0 : 1);
			break;
		case MissionManagement.Values.Stumbles:
			amount = _session.totalStumbles;
			break;
		case MissionManagement.Values.NoStumble:
			amount = _session.recordNoStumbleCheck;
			break;
		}
		// Second pass that narrows the amount. Species modifiers replace the Kills count with one
		// slot of enemiesKilled. Character modifiers zero it unless the current character matches.
		// NoSavemes swaps in the no-saveme figures, and NoShield zeroes it when the shield boost
		// is equipped.
		switch (this.specific)
		{
		case MissionManagement.Specific.Gargoyle:
			if (this.type == MissionManagement.Values.Kills)
			{
				amount = _session.enemiesKilled[3];
			}
			break;
		case MissionManagement.Specific.Demon:
			if (this.type == MissionManagement.Values.Kills)
			{
				amount = _session.enemiesKilled[0];
			}
			break;
		case MissionManagement.Specific.Succubus:
			if (this.type == MissionManagement.Values.Kills)
			{
				amount = _session.enemiesKilled[2];
			}
			break;
		case MissionManagement.Specific.Elemental:
			if (this.type == MissionManagement.Values.Kills)
			{
				amount = _session.enemiesKilled[1];
			}
			break;
		case MissionManagement.Specific.EnvyorPride:
			if (Home.character != Home.Character.Envy && Home.character != Home.Character.Pride)
			{
				amount = 0;
			}
			break;
		case MissionManagement.Specific.GreedorGluttony:
			if (Home.character != Home.Character.Greed && Home.character != Home.Character.Gluttony)
			{
				amount = 0;
			}
			break;
		case MissionManagement.Specific.SlothorLust:
			if (Home.character != Home.Character.Sloth && Home.character != Home.Character.Lust)
			{
				amount = 0;
			}
			break;
		case MissionManagement.Specific.NoSavemes:
			amount = ((this.type != MissionManagement.Values.Metros) ? Control.instance.noSavemePoints : Mathf.FloorToInt(Control.instance.noSavemeRecord));
			break;
		case MissionManagement.Specific.NoShield:
			if (BoostsStats.equip.Contains(BoostsStats.Boost.Shield))
			{
				amount = 0;
			}
			break;
		}
		// These types already report a running total, so the amount replaces the progress as is.
		if (this.type == MissionManagement.Values.LifetimeMetros || this.type == MissionManagement.Values.LifetimeSouls || this.type == MissionManagement.Values.TwitterFacebook || this.type == MissionManagement.Values.LifetimeFeathers || this.type == MissionManagement.Values.DailyLogin)
		{
			this.valm = amount;
		}
		else if (this.acum)
		{
			// Accumulating goals add up across sessions, e.g. valm 400 plus 300 toward 500 ends at
			// 500 after clamping.
			this.valm += amount;
		}
		else if (amount >= this.maxValue)
		{
			// A single-session goal counts only if met in one go: amount 600 toward 500 stores
			// 500, while 300 resets progress to 0.
			this.valm = amount;
		}
		else
		{
			this.valm = 0;
		}
	}

	public void Process(Session _session)
	{
		// ProcessSafe neither saves nor clears the extras; this wrapper does both, so extraPinatas
		// and extraRunes are counted once.
		this.ProcessSafe(_session);
		MissionManagement.extraPinatas = 0;
		MissionManagement.extraRunes = 0;
		this.Save();
	}

	private string TypeToDescription()
	{
		// textId stays 0 for any unlisted type.
		int textId = 0;
		string secondary = string.Empty;
		switch (this.type)
		{
		case MissionManagement.Values.Characters:
			textId = 160;
			break;
		case MissionManagement.Values.DailyLogin:
			textId = 163;
			break;
		case MissionManagement.Values.Destroys:
			textId = 145;
			break;
		case MissionManagement.Values.Feathers:
			textId = 150;
			break;
		case MissionManagement.Values.FinalDash:
			textId = 156;
			break;
		case MissionManagement.Values.GreenFire:
			// GreenFire and PowerupSlots pick between two texts depending on maxValue.
			textId = ((this.maxValue != 1) ? 158 : 157);
			break;
		case MissionManagement.Values.Kills:
			textId = 144;
			break;
		case MissionManagement.Values.LifetimeSouls:
			textId = 149;
			break;
		case MissionManagement.Values.LifetimeMetros:
			textId = 148;
			break;
		case MissionManagement.Values.LifetimeFeathers:
			textId = 143;
			break;
		case MissionManagement.Values.Luci:
			textId = 159;
			break;
		case MissionManagement.Values.Metros:
			textId = 140;
			break;
		case MissionManagement.Values.OpenPortal:
			textId = 161;
			break;
		case MissionManagement.Values.PacificFly:
			textId = 152;
			break;
		case MissionManagement.Values.Pets:
			textId = 162;
			break;
		case MissionManagement.Values.Pinatas:
			textId = 146;
			break;
		case MissionManagement.Values.Points:
			textId = 142;
			break;
		case MissionManagement.Values.Powerups:
			textId = 151;
			break;
		case MissionManagement.Values.PowerupSlots:
			textId = ((this.maxValue <= 2) ? 153 : 154);
			break;
		case MissionManagement.Values.Savemes:
			textId = 147;
			break;
		case MissionManagement.Values.Souls:
			textId = 141;
			break;
		case MissionManagement.Values.StartDash:
			textId = 155;
			break;
		case MissionManagement.Values.Stumbles:
			textId = 212;
			break;
		case MissionManagement.Values.NoStumble:
			textId = 213;
			break;
		case MissionManagement.Values.TwitterFacebook:
			textId = 169;
			break;
		}
		// The flag requests the plural form when maxValue exceeds 1, and the {0} placeholder is
		// filled with the goal.
		string text = Localization.GetText(textId, this.maxValue > 1);
		text = text.Replace("{0}", this.maxValue.ToString());
		secondary = this.GetSecondary();
		string description = text + secondary;
		// Text 116 is appended only to non-accumulating goals above 1 whose type and modifier are
		// not in this excluded set.
		if (this.type != MissionManagement.Values.LifetimeMetros && this.type != MissionManagement.Values.LifetimeSouls && this.type != MissionManagement.Values.TwitterFacebook && this.type != MissionManagement.Values.LifetimeFeathers && this.type != MissionManagement.Values.DailyLogin && this.type != MissionManagement.Values.PowerupSlots && this.type != MissionManagement.Values.PacificFly && this.type != MissionManagement.Values.NoStumble && this.type != MissionManagement.Values.Characters && this.type != MissionManagement.Values.Pets && this.specific != MissionManagement.Specific.NoSavemes)
		{
			if (this.specific != MissionManagement.Specific.NoShield)
			{
				if (this.maxValue != 1)
				{
					description += ((!this.acum) ? (" " + Localization.GetText(116, false)) : string.Empty);
				}
			}
		}
		return description;
	}

	private string GetSecondary()
	{
		int textId = 0;
		// Kills missions take species texts, and other types take modifier texts; a modifier
		// outside the matching list leaves textId at 0, so nothing is appended.
		if (this.type == MissionManagement.Values.Kills)
		{
			switch (this.specific)
			{
			case MissionManagement.Specific.None:
				textId = 51;
				break;
			case MissionManagement.Specific.Demon:
				textId = 52;
				break;
			case MissionManagement.Specific.Elemental:
				textId = 53;
				break;
			case MissionManagement.Specific.Succubus:
				textId = 54;
				break;
			case MissionManagement.Specific.Gargoyle:
				textId = 55;
				break;
			}
		}
		else
		{
			switch (this.specific)
			{
			case MissionManagement.Specific.None:
				textId = 0;
				break;
			case MissionManagement.Specific.GreedorGluttony:
				textId = 164;
				break;
			case MissionManagement.Specific.EnvyorPride:
				textId = 165;
				break;
			case MissionManagement.Specific.SlothorLust:
				textId = 166;
				break;
			case MissionManagement.Specific.NoShield:
				textId = 167;
				break;
			case MissionManagement.Specific.NoSavemes:
				textId = 168;
				break;
			}
		}
		string secondary = string.Empty;
		if (textId > 0)
		{
			secondary = " " + Localization.GetText(textId, this.maxValue > 1);
		}
		return secondary;
	}

	private const int titleOffset = 170;

	private int m_value;

	public int lastValue;

	public MissionManagement.Values type;

	private bool acum;

	private MissionManagement.Specific specific;

	/// <summary>
	/// -1 and int.MaxValue are only defaults; the constructor overwrites both.
	/// </summary>
	private int id = -1;

	private int maxValue = int.MaxValue;
}
