/*
 * Keeps the list of equipped boosts and the purchased extra slots, stored in SPlayerPrefs.
 * Initialize loads them, and every change saves at once. Slots are stored as equip0 to equip2,
 * where -1 means empty. SetBonuses copies the equipped boosts into Control.
 */
using System.Collections.Generic;

public static class BoostsStats
{
	public enum Boost
	{
		StartDash,
		FinalDash,
		Shield,
		Ankh
	}

	public static List<Boost> m_equip = new List<Boost>();

	public static List<Boost> equip
	{
		get
		{
			return m_equip;
		}
	}

	public static bool slotExtra;
	public static bool slotExtra2;

	private static readonly int[] characters = new int[] { 2, 5, 4, 1 };

	public static void Initialize()
	{
		slotExtra = SPlayerPrefs.GetInt("slotExtra", 0) == 1;
		slotExtra2 = SPlayerPrefs.GetInt("slotExtra2", 0) == 1;
		m_equip.Clear();
		for (int i = 0; i < 3; i++)
		{
			// Empty slots are skipped, so the boosts that follow move up.
			int b = SPlayerPrefs.GetInt("equip" + i, -1);
			if (b >= 0)
			{
				m_equip.Add((Boost)b);
			}
		}
	}

	private static void Save()
	{
		SPlayerPrefs.SetInt("slotExtra", slotExtra ? 1 : 0);
		SPlayerPrefs.SetInt("slotExtra2", slotExtra2 ? 1 : 0);
		for (int i = 0; i < 3; i++)
		{
			SPlayerPrefs.SetInt("equip" + i, i < m_equip.Count ? (int)m_equip[i] : -1);
		}
	}

	public static void Equip(Boost _boost)
	{
		// Rejects duplicates. Capacity is one plus one per extra slot bought, so buying only
		// slotExtra allows 2.
		if (!m_equip.Contains(_boost) && m_equip.Count < 1 + (slotExtra ? 1 : 0) + (slotExtra2 ? 1 : 0))
		{
			m_equip.Add(_boost);
			Save();
		}
	}

	public static void UnEquip(int _index)
	{
		// Index 2 maps to 1 when the first extra slot has not been bought.
		if (_index == 2 && !slotExtra)
		{
			_index = 1;
		}
		if (_index < m_equip.Count)
		{
			m_equip.RemoveAt(_index);
			Save();
		}
	}

	public static void BuyExtraSlot()
	{
		// Souls are deducted only when the player has enough.
		if (Stats.souls >= 25000)
		{
			Stats.AddSouls(-25000);
			slotExtra = true;
			Save();
		}
	}

	public static void BuyExtraSlot2()
	{
		if (Stats.souls >= 50000)
		{
			Stats.AddSouls(-50000);
			slotExtra2 = true;
			Save();
		}
	}

	public static int GetCharacter(Boost _boost)
	{
		// Maps StartDash to 2, FinalDash to 5, Shield to 4 and Ankh to 1.
		return characters[(int)_boost];
	}

	public static bool GetUnlocked(Boost _boost)
	{
		return Stats.CharacterUnlocked(GetCharacter(_boost));
	}

	public static string GetName(Boost _boost)
	{
		// Names use text ids 10 to 13, and descriptions use 110 to 113.
		return Localization.GetText(10 + (int)_boost);
	}

	public static string GetDescription(Boost _boost)
	{
		return Localization.GetText(110 + (int)_boost);
	}

	public static void SetBonuses()
	{
		Control control = Control.instance;
		control.initialDash = m_equip.Contains(Boost.StartDash);
		control.finalDash = m_equip.Contains(Boost.FinalDash);
		control.ankh = m_equip.Contains(Boost.Ankh);
		// The shield is only switched on here and never cleared, unlike the three flags above.
		if (m_equip.Contains(Boost.Shield))
		{
			control.SetShield(true);
		}
	}
}
