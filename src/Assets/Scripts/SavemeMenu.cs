/*
 * Offers a revival after a death: free through a video on the first death, otherwise paid in
 * feathers at a price that doubles with each restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class SavemeMenu : Section
{
	GameObject savemeFree;
	GameObject saveme1;
	GameObject saveme2;
	bool modeFree;
	RectTransform rtFree;
	RectTransform rt1;
	RectTransform rt2;

	/// <summary>
	/// Price is 2^restarts, not counting one restart once free_restart is set. For example, 3
	/// restarts with free_restart set cost 2^2 = 4; 0 restarts cost 1, the clamp's minimum.
	/// </summary>
	int revivePrice
	{
		get
		{
			int restarts = Control.instance.restarts;

			if (Control.instance.free_restart && restarts > 0)
				restarts--;

			return Mathf.Clamp(Mathf.FloorToInt(Mathf.Pow(2, ((float)restarts))), 1, int.MaxValue);
		}
	}

    public override void Hide()
    {
        base.Hide();
    }

	public override void Show()
	{
		base.Show();
		StoreGeneral.instance.hud.Hide();

		if (savemeFree == null)
		{
			savemeFree = transform.Find("saveme_free").gameObject;
			saveme1 = transform.Find("saveme1").gameObject;
			saveme2 = transform.Find("saveme2").gameObject;
		}

		// Free mode needs no restarts yet, an unused free restart and an available video.
		bool mode = Control.instance.restarts == 0 && !Control.instance.free_restart && Publi.videoDisponible;
		modeFree = mode;
		int price = revivePrice;

		savemeFree.SetActive(mode);
		saveme1.SetActive(mode);
		saveme2.SetActive(!mode);
		saveme1.transform.Find("price").GetComponent<Text>().text = price.ToString();
		saveme2.transform.Find("price").GetComponent<Text>().text = price.ToString();

		gameObject.SetActive(true);
	}

	public void Update()
	{
		transform.Find("total_feather/text").GetComponent<Text>().text = Stats.feathers.ToString();

		string name = modeFree ? "saveme_free" : "saveme2";
		// Pulses the active button between 0.9 and 1.1 scale, one full cycle about every 1.33 s.
		transform.Find(name).transform.localScale = Vector3.one * Mathf.Lerp(.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 1.5f, 1f));

		if (rtFree == null)
		{
			rtFree = transform.Find("saveme_free/text2").GetComponent<RectTransform>();
			rt1 = transform.Find("saveme1/price").GetComponent<RectTransform>();
			rt2 = transform.Find("saveme2/price").GetComponent<RectTransform>();
		}

		Vector2 rect = rtFree.offsetMax;
		// Sets each text's right offset from its character count, reaching 45 at nine characters;
		// a price "16" gives -19 + 64 * 2/9, about -4.8.
		rect.x = Mathf.Lerp(-27.6f, 45, rtFree.GetComponent<Text>().text.Length / 9f);
		rtFree.offsetMax = rect;

		rect = rt1.offsetMax;
		rect.x = Mathf.Lerp(-19, 45, rt1.GetComponent<Text>().text.Length / 9f);
		rt1.offsetMax = rect;

		rect = rt2.offsetMax;
		rect.x = Mathf.Lerp(-19, 45, rt2.GetComponent<Text>().text.Length / 9f);
		rt2.offsetMax = rect;
	}

	public void FreeRestart()
    {
		bool mode = !Control.instance.free_restart && Publi.videoDisponible;

		if (mode)
		{
			// Game time is frozen while the video plays.
			Time.timeScale = 0f;
			string ad = Publi.VerVideo();
			Analytics.SaveMeFree(ad);
			Stats.totalSavemes++;
		}
	}

	public void PayFeathers()
    {
		int price = revivePrice;

		// Without enough feathers, nothing is charged and the buy-runes screen opens.
		if (Stats.feathers >= price)
        {
			Stats.AddFeathers(-1 * price);
			StoreGeneral.instance.jackpot.Show();
			this.Hide ();

			Analytics.SaveMe();
			Stats.totalSavemes++;
		}
        else
        {
			StoreGeneral.instance.buyRunes.Show();
        }
    }

	public void Over()
	{
		this.Hide ();
		Control.instance.Decline ();
	}
}
