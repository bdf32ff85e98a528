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
		this.Load();
	}

	public bool completed
	{
		get
		{
			return this.valm >= this.maxValue;
		}
	}

	public float GetProgress()
	{
		float result = (float)this.valm / (float)this.maxValue;
		return result;
	}

	public float GetLastProgress()
	{
		float result = (float)this.lastValue / (float)this.maxValue;
		return result;
	}

	public string GetTitle()
	{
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
		return new Mission(this.id, this.type, this.acum, this.maxValue, this.specific)
		{
			valm = this.valm,
			lastValue = this.lastValue
		};
	}

	public void ProcessSafe(Session _session)
	{
		int num = 0;
		switch (this.type)
		{
		case MissionManagement.Values.Characters:
			num = Stats.UnlockedCharacterCount();
			break;
		case MissionManagement.Values.DailyLogin:
			num = DailyRewardStats.streak + 1;
			break;
		case MissionManagement.Values.Destroys:
			num = _session.totalBricks;
			break;
		case MissionManagement.Values.Feathers:
			num = Control.instance.totalFeathers;
			break;
		case MissionManagement.Values.FinalDash:
			num = ((!BoostsStats.equip.Contains(BoostsStats.Boost.FinalDash)) ? 0 : 1);
			break;
		case MissionManagement.Values.GreenFire:
			num = _session.greenFiresSurvived;
			break;
		case MissionManagement.Values.Kills:
			num = _session.totalEnemies;
			break;
		case MissionManagement.Values.LifetimeMetros:
			num = Stats.totalmetros;
			break;
		case MissionManagement.Values.LifetimeSouls:
			num = Stats.totalsouls;
			break;
		case MissionManagement.Values.LifetimeFeathers:
			num = Stats.totalfeathers + MissionManagement.extraRunes;
			break;
		case MissionManagement.Values.TwitterFacebook:
			num = ((!Stats.doneTwitter) ? 0 : 1) + ((!Stats.doneFacebook) ? 0 : 1);
			break;
		case MissionManagement.Values.Luci:
			num = _session.survivedLucis;
			break;
		case MissionManagement.Values.Metros:
			num = Mathf.FloorToInt(LevelSystem.instance.metros);
			break;
		case MissionManagement.Values.OpenPortal:
			num = _session.totalPortals;
			break;
		case MissionManagement.Values.PacificFly:
			num = _session.recordPacificMetrosCheck;
			break;
		case MissionManagement.Values.Pets:
			num = PetStats.GetAvailablePets().Length;
			break;
		case MissionManagement.Values.Pinatas:
			num = ((!_session.gotPinata) ? 0 : 1) + MissionManagement.extraPinatas;
			break;
		case MissionManagement.Values.Points:
			num = Control.instance.points;
			break;
		case MissionManagement.Values.Powerups:
			num = _session.totalPowerups;
			break;
		case MissionManagement.Values.PowerupSlots:
			num = 1 + ((!BoostsStats.slotExtra) ? 0 : 1) + ((!BoostsStats.slotExtra2) ? 0 : 1);
			break;
		case MissionManagement.Values.Savemes:
			num = Control.instance.restarts;
			break;
		case MissionManagement.Values.Souls:
			num = Control.instance.total;
			break;
		case MissionManagement.Values.StartDash:
			num = ((!BoostsStats.equip.Contains(BoostsStats.Boost.StartDash)) ? 0 : 1);
			break;
		case MissionManagement.Values.Stumbles:
			num = _session.totalStumbles;
			break;
		case MissionManagement.Values.NoStumble:
			num = _session.recordNoStumbleCheck;
			break;
		}
		switch (this.specific)
		{
		case MissionManagement.Specific.Gargoyle:
			if (this.type == MissionManagement.Values.Kills)
			{
				num = _session.enemiesKilled[3];
			}
			break;
		case MissionManagement.Specific.Demon:
			if (this.type == MissionManagement.Values.Kills)
			{
				num = _session.enemiesKilled[0];
			}
			break;
		case MissionManagement.Specific.Succubus:
			if (this.type == MissionManagement.Values.Kills)
			{
				num = _session.enemiesKilled[2];
			}
			break;
		case MissionManagement.Specific.Elemental:
			if (this.type == MissionManagement.Values.Kills)
			{
				num = _session.enemiesKilled[1];
			}
			break;
		case MissionManagement.Specific.EnvyorPride:
			if (Home.character != Home.Character.Envy && Home.character != Home.Character.Pride)
			{
				num = 0;
			}
			break;
		case MissionManagement.Specific.GreedorGluttony:
			if (Home.character != Home.Character.Greed && Home.character != Home.Character.Gluttony)
			{
				num = 0;
			}
			break;
		case MissionManagement.Specific.SlothorLust:
			if (Home.character != Home.Character.Sloth && Home.character != Home.Character.Lust)
			{
				num = 0;
			}
			break;
		case MissionManagement.Specific.NoSavemes:
			num = ((this.type != MissionManagement.Values.Metros) ? Control.instance.noSavemePoints : Mathf.FloorToInt(Control.instance.noSavemeRecord));
			break;
		case MissionManagement.Specific.NoShield:
			if (BoostsStats.equip.Contains(BoostsStats.Boost.Shield))
			{
				num = 0;
			}
			break;
		}
		if (this.type == MissionManagement.Values.LifetimeMetros || this.type == MissionManagement.Values.LifetimeSouls || this.type == MissionManagement.Values.TwitterFacebook || this.type == MissionManagement.Values.LifetimeFeathers || this.type == MissionManagement.Values.DailyLogin)
		{
			this.valm = num;
		}
		else if (this.acum)
		{
			this.valm += num;
		}
		else if (num >= this.maxValue)
		{
			this.valm = num;
		}
		else
		{
			this.valm = 0;
		}
	}

	public void Process(Session _session)
	{
		this.ProcessSafe(_session);
		MissionManagement.extraPinatas = 0;
		MissionManagement.extraRunes = 0;
		this.Save();
	}

	private string TypeToDescription()
	{
		int num = 0;
		string empty = string.Empty;
		switch (this.type)
		{
		case MissionManagement.Values.Characters:
			num = 160;
			break;
		case MissionManagement.Values.DailyLogin:
			num = 163;
			break;
		case MissionManagement.Values.Destroys:
			num = 145;
			break;
		case MissionManagement.Values.Feathers:
			num = 150;
			break;
		case MissionManagement.Values.FinalDash:
			num = 156;
			break;
		case MissionManagement.Values.GreenFire:
			num = ((this.maxValue != 1) ? 158 : 157);
			break;
		case MissionManagement.Values.Kills:
			num = 144;
			break;
		case MissionManagement.Values.LifetimeSouls:
			num = 149;
			break;
		case MissionManagement.Values.LifetimeMetros:
			num = 148;
			break;
		case MissionManagement.Values.LifetimeFeathers:
			num = 143;
			break;
		case MissionManagement.Values.Luci:
			num = 159;
			break;
		case MissionManagement.Values.Metros:
			num = 140;
			break;
		case MissionManagement.Values.OpenPortal:
			num = 161;
			break;
		case MissionManagement.Values.PacificFly:
			num = 152;
			break;
		case MissionManagement.Values.Pets:
			num = 162;
			break;
		case MissionManagement.Values.Pinatas:
			num = 146;
			break;
		case MissionManagement.Values.Points:
			num = 142;
			break;
		case MissionManagement.Values.Powerups:
			num = 151;
			break;
		case MissionManagement.Values.PowerupSlots:
			num = ((this.maxValue <= 2) ? 153 : 154);
			break;
		case MissionManagement.Values.Savemes:
			num = 147;
			break;
		case MissionManagement.Values.Souls:
			num = 141;
			break;
		case MissionManagement.Values.StartDash:
			num = 155;
			break;
		case MissionManagement.Values.Stumbles:
			num = 212;
			break;
		case MissionManagement.Values.NoStumble:
			num = 213;
			break;
		case MissionManagement.Values.TwitterFacebook:
			num = 169;
			break;
		}
		string text = Localization.GetText(num, this.maxValue > 1);
		text = text.Replace("{0}", this.maxValue.ToString());
		empty = this.GetSecondary();
		string text2 = text + empty;
		if (this.type != MissionManagement.Values.LifetimeMetros && this.type != MissionManagement.Values.LifetimeSouls && this.type != MissionManagement.Values.TwitterFacebook && this.type != MissionManagement.Values.LifetimeFeathers && this.type != MissionManagement.Values.DailyLogin && this.type != MissionManagement.Values.PowerupSlots && this.type != MissionManagement.Values.PacificFly && this.type != MissionManagement.Values.NoStumble && this.type != MissionManagement.Values.Characters && this.type != MissionManagement.Values.Pets && this.specific != MissionManagement.Specific.NoSavemes)
		{
			if (this.specific != MissionManagement.Specific.NoShield)
			{
				if (this.maxValue != 1)
				{
					text2 += ((!this.acum) ? (" " + Localization.GetText(116, false)) : string.Empty);
				}
			}
		}
		return text2;
	}

	private string GetSecondary()
	{
		int num = 0;
		if (this.type == MissionManagement.Values.Kills)
		{
			switch (this.specific)
			{
			case MissionManagement.Specific.None:
				num = 51;
				break;
			case MissionManagement.Specific.Demon:
				num = 52;
				break;
			case MissionManagement.Specific.Elemental:
				num = 53;
				break;
			case MissionManagement.Specific.Succubus:
				num = 54;
				break;
			case MissionManagement.Specific.Gargoyle:
				num = 55;
				break;
			}
		}
		else
		{
			switch (this.specific)
			{
			case MissionManagement.Specific.None:
				num = 0;
				break;
			case MissionManagement.Specific.GreedorGluttony:
				num = 164;
				break;
			case MissionManagement.Specific.EnvyorPride:
				num = 165;
				break;
			case MissionManagement.Specific.SlothorLust:
				num = 166;
				break;
			case MissionManagement.Specific.NoShield:
				num = 167;
				break;
			case MissionManagement.Specific.NoSavemes:
				num = 168;
				break;
			}
		}
		string empty = string.Empty;
		if (num > 0)
		{
			empty = " " + Localization.GetText(num, this.maxValue > 1);
		}
		return empty;
	}

	private const int titleOffset = 170;

	private int m_value;

	public int lastValue;

	public MissionManagement.Values type;

	private bool acum;

	private MissionManagement.Specific specific;

	private int id = -1;

	private int maxValue = 2147483647;
}
