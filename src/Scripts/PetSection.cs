/*
 * Pet detail screen. Show turns on a separate camera, narrowed and centred for the screen's
 * aspect, and Start writes the intro text. SetPet switches the info panel to one pet and stores
 * its index, which Update uses each frame to show a pulsing collect button or a countdown. Collect
 * pays out that pet's reward with sound and particles. Until SetPet runs, index stays -1 and
 * Update hides both widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetSection : Section
{
	public GameObject camera;
	public Sprite[] icons;

	GameObject collect;
	GameObject counter;

	int index = -1;

	public override void Show()
	{
		base.Show();
		camera.SetActive(true);

		// The viewport narrows as the screen widens. At an aspect of 0.5625 the width is 0.88,
		// with a margin of 0.06 on each side.
		float ratio = 0.5625f / Camera.main.aspect * 0.88f;
		float margin = (1 - ratio) / 2;

		Rect rect = camera.GetComponent<Camera>().rect;
		rect.width = ratio;
		rect.x = margin;
		camera.GetComponent<Camera>().rect = rect;

		camera.GetComponent<Meemocean>().Initialize();
	}
	
	void Start()
	{
		collect = transform.Find("info/collect").gameObject;
		counter = transform.Find("info/temp").gameObject;

		transform.Find("info/title").GetComponent<Text>().text = Localization.GetText(36);
		// The message and the open button depend on whether any pet is available, and the button
		// shows only when none is.
		transform.Find("info/message").GetComponent<Text>().text = Localization.GetText(PetStats.GetAvailablePets().Length > 0 ? 41 : 42);

		transform.Find("open_button").gameObject.SetActive(PetStats.GetAvailablePets().Length == 0);
	}

	public override void Hide()
	{
		base.Hide();
		camera.SetActive(false);
	}
	
	public void Update()
	{
		if(index != -1 && PetStats.PetAvailable(index))
		{
			if(PetStats.CollectAvailable(index))
			{
				collect.SetActive(true);
				// PingPong(t * 1.5, 1) runs 0 to 1 and back every 1.33 s, so the scale swings
				// between 0.9 and 1.1.
				collect.transform.localScale = Vector3.one * Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 1.5f, 1));
				counter.SetActive(false);
			}
			else
			{
				collect.SetActive(false);
				transform.Find("info/temp/text").GetComponent<Text>().text = GetCounter();
				counter.SetActive(true);
			}
		}
		else
		{
			collect.SetActive(false);
			counter.SetActive(false);
		}
	}
	
	public void Collect()
	{
		Audio.instance.Play(Audio.Clips.Prize);
		// Reads meemos[index], so SetPet must have set a valid index first.
		Vector3 pos = Meemocean.instance.meemos[index].gameObject.transform.position;
		if(!Options.smooth)
		{
			// The particle spawn is skipped when Options.smooth is set, and the effect name
			// depends on whether the reward has feathers.
			PoolMaster.Spawn("Entities", PetStats.GetReward(index).feathers > 0 ? "runes_party" : "stars_party", pos, Quaternion.Euler(-90, 0, 0));
		}
		PetStats.Collect(index);
		// Checked again after collecting, so the notification state reflects the claimed reward.
		PetStats.CheckNotification();
	}

	string GetCounter()
	{
		string counter = "???";

		int sec = PetStats.NowSeconds();
		int rest = sec - PetStats.GetPetTime(index);
		// Same countdown as PetLabel: the reward time minus the seconds since the pet's stored
		// time, and a negative result keeps "???".
		rest = PetStats.GetRewardTime(index) - rest;
			
		if(rest >= 0)
		{
			counter = (rest / 3600).ToString("00") + ":";
			counter += ((rest / 60) % 60).ToString("00") + ":";
			counter += (rest % 60).ToString("00");
		}

		return counter;
	}

	//NOTIFICATION
	
	public override int Notifications()
	{
		return PetStats.GetCollectableCount();
	}
	
	//BUTTONS
	
	public void Open()
	{
		Hide();
		StoreGeneral.instance.pinata.Show();
		Audio.instance.Play(Audio.Clips.Button);
	}

	public void Share()
	{
		Audio.instance.Play(Audio.Clips.Button);
		
		SocialSins.instance.PetPic();
	}
	
	public void SetPet(PetStats.PetEnum _pet)
	{
		transform.Find("info").gameObject.SetActive(true);

		// The enum value serves as the index into PetStats, the avatar objects and the description
		// text ID offset.
		index = (int)_pet;

		for(int j = 0; j < PetStats.petNum; j++)
		{
			transform.Find("info/avatar_" + j).gameObject.SetActive(j == (int)_pet);
		}

		transform.Find("info/name").GetComponent<Text>().text = PetStats.GetName(index).ToUpper();

		transform.Find("info/total_soul").gameObject.SetActive(true);
		transform.Find("info/total_feather").gameObject.SetActive(true);
		transform.Find("info/holder_big").gameObject.SetActive(true);

		transform.Find("info/name").gameObject.SetActive(true);
		transform.Find("info/description").gameObject.SetActive(true);
		transform.Find("info/description").GetComponent<Text>().text = Localization.GetText(194 + (int)_pet);

		// Hides the intro widgets that Start filled in, replacing them with the pet details.
		transform.Find("info/title").gameObject.SetActive(false);
		transform.Find("info/message").gameObject.SetActive(false);
		transform.Find("open_button").gameObject.SetActive(false);

		transform.Find("info/total_soul/text").GetComponent<Text>().text = PetStats.GetReward(index).souls.ToString();
		transform.Find("info/total_feather/text").GetComponent<Text>().text = PetStats.GetReward(index).feathers.ToString();
	}
}
