/*
 * One row of the powerup list. Poblate binds it to a boost, greys it out and swaps in an unlock
 * hint when the boost is locked, and shows the use button only for unlocked boosts not yet
 * equipped. Use equips the boost and refreshes the whole section.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupLabel : MonoBehaviour
{
	private GameObject useButton;

	BoostsStats.Boost boost;

	public Color[] textColors;

	void Awake()
	{
		useButton = transform.Find("use").gameObject;
	}

	public void Use()
	{
		Audio.instance.Play(Audio.Clips.Button);
		if(BoostsStats.GetUnlocked(boost))
		{
			BoostsStats.Equip(boost);
			PowerupsSection.instance.Refresh();
		}
	}

	public void Poblate(BoostsStats.Boost _boost)
	{
		boost = _boost;
		if(useButton == null)
		{
			// Covers a Poblate call that arrives before Awake has cached the button.
			useButton = transform.Find("use").gameObject;
		}
		
		transform.Find("name").GetComponent<Text>().text = BoostsStats.GetName(_boost);

		transform.Find("avatar").GetComponent<Image>().sprite = PowerupsSection.instance.avatars[(int)_boost];
		
		useButton.SetActive(!BoostsStats.equip.Contains(_boost) && BoostsStats.GetUnlocked(_boost));
		// textColors needs at least four entries: 0 and 1 for an unlocked name and description, 2
		// and 3 for a locked one.
		transform.Find("name").GetComponent<Text>().color = textColors[BoostsStats.GetUnlocked(_boost) ? 0 : 2];
		transform.Find("description").GetComponent<Text>().color = textColors[BoostsStats.GetUnlocked(_boost) ? 1 : 3];
		transform.Find("check").gameObject.SetActive(BoostsStats.equip.Contains(boost));

		if(BoostsStats.GetUnlocked(_boost))
		{
			transform.Find("description").GetComponent<Text>().text = BoostsStats.GetDescription(_boost);
		}
		else
		{
			string desc = Localization.GetText(251);
			// The character text ID is the character number plus one, and it is substituted for
			// {0} in the locked hint.
			string character = Localization.GetText(BoostsStats.GetCharacter(_boost) + 1);
			desc = desc.Replace("{0}", character);
			transform.Find("description").GetComponent<Text>().text = desc;
		}
	}
}
