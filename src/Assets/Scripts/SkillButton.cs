/*
 * One row of the skill list. Poblate fills it from Skills.GetInfo, Buy checks the cost and hides
 * the buy button, and Confirm passes the purchase to SkillList, which refills the rows. Each
 * button adds itself to the static skillButtons list in Start, so any row can refresh every listed
 * row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkillButton : MonoBehaviour
{
	public static List<SkillButton> skillButtons;
	public int index;
	public Skills.VisualInfo info;
	public Color[] textColors;
	GameObject buy;
	GameObject confirm;

	public void Awake()
	{
		if (skillButtons != null)
			skillButtons = null;

		buy = transform.Find("buy").gameObject;
		confirm = transform.Find("confirm").gameObject;
	}

	// Use this for initialization
	public void Start()
	{
		if (skillButtons == null)
			skillButtons = new List<SkillButton>();

		skillButtons.Add(this);
		RefreshMode(true);
	}

	public void RefreshMode(bool force = false)
	{
		// Buy and confirm show only for a skill that is both available and unlocked.
		if (!info.available || !info.unlocked)
		{
			buy.SetActive(false);
			confirm.SetActive(false);
		}
		else
		{
			buy.SetActive(true);
			confirm.SetActive(true);
		}
	}

	public void Select()
	{
		foreach (SkillButton s in skillButtons)
		{
			s.RefreshMode(true);
		}
	}

	public void Buy()
	{
		foreach (SkillButton s in skillButtons)
		{
			s.RefreshMode(true);
		}

		Audio.instance.Play(Audio.Clips.Button);

		// info.feathers picks the currency. With enough of it, hiding buy leaves confirm showing;
		// short on feathers opens the buy-runes screen, and short on souls does nothing.
		if (info.feathers)
		{
			if (Stats.feathers >= info.cost)
			{
				transform.Find("buy").gameObject.SetActive(false);
			}
			else
			{
				StoreGeneral.instance.buyRunes.Show();
			}
		}
		else
		{
			if (Stats.souls >= info.cost)
			{
				transform.Find("buy").gameObject.SetActive(false);
			}
		}
	}

	public void Confirm()
	{
		Audio.instance.Play(Audio.Clips.ButtonBuy);
		SkillList.instance.Buy(index);
	}

	public void Poblate(int _index)
	{
		index = _index;
		info = Skills.GetInfo((Skills.Skill)index);

		// Looks up buy and confirm if Awake has not set them yet.
		if (buy == null)
		{
			buy = transform.Find("buy").gameObject;
			confirm = transform.Find("confirm").gameObject;
		}

		Skills.VisualInfo 
			data = info;

		transform.Find("name").GetComponent<Text>().text = data.title;
		transform.Find("buy/text").GetComponent<Text>().text = data.cost.ToString();
		transform.Find("buy/rune").gameObject.SetActive(data.feathers);
		transform.Find("buy/star").gameObject.SetActive(!data.feathers);

		if (data.unlocked)
		{
			transform.Find("description").GetComponent<Text>().text = data.description;
			transform.Find("description_locked").gameObject.SetActive(false);
			transform.Find("description").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("description_locked").gameObject.SetActive(true);
			transform.Find("description").gameObject.SetActive(false);
			transform.Find("description_locked").GetComponent<Text>().text = data.unlockDescription;
		}

		transform.Find("name").GetComponent<Text>().color = textColors[data.unlocked ? 0 : 2];
		// Expects the parent to carry the SkillList whose icons are indexed by skill.
		transform.Find("avatar").GetComponent<Image>().sprite = transform.parent.GetComponent<SkillList>().icons[index];
		
		if (data.unlocked)
        {
			for (int i = 0; i < 7; i++)
			{
				// Token i lights when i + 1 < lvl, or for all seven when maxed; lvl 3 lights
				// tokens 0 and 1.
				transform.Find("token" + i.ToString()).GetComponent<Image>().enabled = i+1 < data.lvl || data.maxed;
				transform.Find("empty" + i.ToString()).GetComponent<Image>().enabled = true;
			}
		}
		else
        {
			for (int i = 0; i < 7; i++)
			{
				transform.Find("token" + i.ToString()).GetComponent<Image>().enabled = false;
				transform.Find("empty" + i.ToString()).GetComponent<Image>().enabled = false;
			}
		}

		RefreshMode(true);
	}
}
