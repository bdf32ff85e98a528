/*
 * Drives one row of the pet list. Poblate binds the row to a pet index and paints its name, icon
 * and background. Each frame, Update asks PetStats again and shows either the collect button or a
 * countdown, so the row follows availability without another Poblate.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetLabel : MonoBehaviour
{
	public Sprite enabled;
	public Sprite disabled;

	int index;
	bool available;

	GameObject collect;
	GameObject counter;

	public static int selected = 0;

	public void Collect()
	{
		PetStats.Collect(index);
	}

	public void Poblate(int _index)
	{
		index = _index;
		available = PetStats.PetAvailable(index);

		transform.Find("name").GetComponent<Text>().text = PetStats.GetName(index).ToUpper();
		// Reads icons from the parent PetList, so the row must already be parented under it, as
		// PetList.Restart does before calling this.
		transform.Find("avatar").GetComponent<Image>().sprite = transform.parent.GetComponent<PetList>().icons[index];
		transform.Find("avatar").GetComponent<Image>().color = available ? Color.white : Color.black;
		transform.Find("avatar_back").GetComponent<Image>().sprite = available ? enabled : disabled;
	}

	void Start()
	{
		collect = transform.Find("collect").gameObject;
		counter = transform.Find("temp").gameObject;
	}

	public void Update()
	{
		if (PetStats.PetAvailable(index))
		{
			if (PetStats.CollectAvailable(index))
			{
				collect.SetActive(true);
				counter.SetActive(false);
			}
			else
			{
				collect.SetActive(false);
				transform.Find("temp/text").GetComponent<Text>().text = GetCounter();
				counter.SetActive(true);
			}
		}
		else
		{
			collect.SetActive(false);
			counter.SetActive(false);
		}
	}

	string GetCounter()
	{
		string counter = "???";

		int sec = PetStats.NowSeconds();
		// Seconds left are the reward time minus the time elapsed since the pet's stored time. For
		// example, a reward time of 3600 with 100 s elapsed gives 3500, shown as 00:58:20, and a
		// negative result keeps "???".
		int rest = sec - PetStats.GetPetTime(index);
		rest = PetStats.GetRewardTime(index) - rest;

		if(rest >= 0)
		{
			counter = (rest / 3600).ToString("00") + ":";
			counter += ((rest / 60) % 60).ToString("00") + ":";
			counter += (rest % 60).ToString("00");
		}

		return counter;
	}
}
