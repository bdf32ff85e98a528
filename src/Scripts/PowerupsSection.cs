/*
 * Powerup slot screen. Awake caches the buy and confirm buttons and publishes the static instance.
 * Refresh redraws the lock overlays, the three slot icons and the powerup list from BoostsStats,
 * and is called after each equip, unequip or slot purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupsSection : Section
{
	public static PowerupsSection instance;
	public Sprite[] icons;
	public Sprite[] avatars;

	GameObject buy1;
	GameObject buy2;
	GameObject confirm1;
	GameObject confirm2;

	void Awake()
	{
		buy1 = transform.Find("buy1_button").gameObject;
		buy2 = transform.Find("buy2_button").gameObject;
		confirm1 = transform.Find("confirm1_button").gameObject;
		confirm2 = transform.Find("confirm2_button").gameObject;

		// PowerupLabel.Poblate reads instance.avatars, so the instance must exist before any row
		// is populated.
		instance = this;
	}

	void Start()
	{
		Refresh();
	}

	public override int Notifications()
	{
		int total = 1;
		total += BoostsStats.slotExtra ? 1 : 0;
		total += BoostsStats.slotExtra2 ? 1 : 0;

		// Free slots are one base slot plus each bought extra, less the equipped boosts. With one
		// extra and one boost equipped, the count is 1.
		return total - BoostsStats.m_equip.Count;
	}
		
	public void Clear(int _index)
	{
		Audio.instance.Play(Audio.Clips.Button);
		BoostsStats.UnEquip(_index);
		Refresh();
	}

	public void Buy1()
	{
		Audio.instance.Play(Audio.Clips.Button);
		// Only hides the buy button once souls reach 25000, and the slot itself is bought in
		// Confirm1.
		if(Stats.souls >= 25000)
		{
			buy1.SetActive(false);
		}
	}

	public void Buy2()
	{
		Audio.instance.Play(Audio.Clips.Button);
		if(Stats.souls >= 50000)
		{
			buy2.SetActive(false);
		}
	}

	public void Confirm1()
	{
		Audio.instance.Play(Audio.Clips.ButtonBuy);
		BoostsStats.BuyExtraSlot();
		Refresh();
	}

	public void Confirm2()
	{
		Audio.instance.Play(Audio.Clips.ButtonBuy);
		BoostsStats.BuyExtraSlot2();
		Refresh();
	}

	public override void Show()
	{
		StoreGeneral.instance.general.Show(true);

		// The list may not have run Start yet, so it is restarted only if it exists.
		if(PowerupList.instance != null)
		{
			PowerupList.instance.Restart();
		}

		base.Show();
	}

	public void Refresh()
	{
		buy1.SetActive(!BoostsStats.slotExtra);
		confirm1.SetActive(!BoostsStats.slotExtra);
		transform.Find("lock2").GetComponent<Image>().enabled = !BoostsStats.slotExtra;

		buy2.SetActive(!BoostsStats.slotExtra2);
		confirm2.SetActive(!BoostsStats.slotExtra2);
		transform.Find("lock3").GetComponent<Image>().enabled = !BoostsStats.slotExtra2;

		for(int i = 0; i < 3; i++)
		{
			int j = i;
			// Slot i shows equip[j]. With slotExtra off, slot 2 maps to j=3. If only slotExtra2 is
			// bought, slot 3 maps to j=1, so with two boosts equipped slot 3 shows the second one.
			if(i == 1 && !BoostsStats.slotExtra)
				j = 3;

			if(i == 2 && !BoostsStats.slotExtra && BoostsStats.slotExtra2)
				j = 1;

			transform.Find("clear" + (i + 1)).GetComponent<Image>().enabled = BoostsStats.equip.Count > j;
			transform.Find("icon" + (i + 1)).GetComponent<Image>().enabled = BoostsStats.equip.Count > j;
			if(BoostsStats.equip.Count > j)
			{
				transform.Find("icon" + (i + 1)).GetComponent<Image>().sprite = icons[(int)BoostsStats.equip[j]];
			}
		}

		transform.Find("powerups/container").GetComponent<PowerupList>().Restart();
	}
}
