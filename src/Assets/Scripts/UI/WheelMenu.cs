/*
 * Shows the revive prize wheel. Show decides the prize up front with a weighted roll, fills in the
 * wheel icons and passes the result to wheel.Prepare. Faster and Started update the label text.
 * Finish reveals the prize text, the icon and the play button. PlayButton revives the player with
 * the stored prize and hides the menu, restoring the HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WheelMenu : Section {

	#region public fields
	
	public GameObject sceneObject;
	public Jackpot wheel;
	public GameObject button;
	public GameObject price1, price2;
	public GameObject label;
	public Sprite[] icons;
	
	#endregion
	
	#region private fields

	private int prem;

	public bool showArrow;
	private GameObject arrow;
	private float arrowTimeCD = 1f;

	/// <summary>
	/// The weights add up to exactly 1.0, one for each of the seven prizes.
	/// </summary>
	private readonly float[] premProbs = { 0.30f, 0.05f, 0.15f, 0.15f, 0.05f, 0.15f, 0.15f};

	#endregion
	
	#region methods

	public void PlayButton() {
		Audio.instance.Play(Audio.Clips.Button);
		Control.instance.Revive(prem);
		Hide();
	}
	
	public override void Hide() {
		base.Hide();
		sceneObject.SetActive(false);
		StoreGeneral.instance.hud.Show();
	}

	public override void Show() {
		gameObject.SetActive(true);
		sceneObject.SetActive(true);
		button.SetActive(false);
		price1.SetActive(false);
		price2.SetActive(false);
		label.SetActive(true);

		// The arrow shows unless the preference is stored as 0.
		showArrow = (PlayerPrefs.GetInt("wheelShowarrow", 1) == 0) ? false : true;

		label.GetComponent<Text>().text = Localization.GetCapitalized(38, 120);

		int prizes = 7;

		for (int i = 0; i < prizes; i ++) {
			wheel.wheel.transform.Find("Canvas/price" + (i + 1).ToString() + "_image").GetComponent<Image>().sprite = icons[i];
		}

		float roll = UnityEngine.Random.Range(0f, 1f);
		int chosen = 0;
		float acum = 0f;
		bool salto = false;

		// Cumulative walk. For a roll of 0.40: acum 0.30 moves to prize 1, acum 0.35 moves to
		// prize 2, and acum 0.50 is not below the roll, so prize 2 is chosen.
		while (chosen < prizes && !salto) {
			acum += premProbs[chosen];
			if (roll > acum) chosen ++;
			else salto = true;
		}

		prem = chosen;

		wheel.Prepare(prem);
	}

	public void Faster() {
		label.GetComponent<Text>().text = Localization.GetCapitalized(39, 120);
	}

	public void Started() {
		label.GetComponent<Text>().text = Localization.GetCapitalized(40, 120);
	}

	public void Finish(int _prem) {
		// The prize passed in replaces the one rolled in Show.
		prem = _prem;
		label.SetActive(false);
		price1.SetActive(true);
		price2.SetActive(true);
		button.SetActive(true);

		price1.GetComponent<Text>().text = GetPrizeText(prem);

		int iconIndex = prem;
		// Prizes 2 and 4 reuse icon 0 in the result display.
		if (iconIndex == 2 || iconIndex == 4) iconIndex = 0;

		price2.GetComponent<Image>().sprite = icons[iconIndex];
	}

	

	/// <summary>
	/// `new` hides the base Update rather than overriding it.
	/// </summary>
	public new void Update() {
		if (arrow == null) arrow = transform.Find("aUp").gameObject;
		arrowTimeCD -= Time.deltaTime;
		// The arrow appears once a 1-second cooldown passes. The cooldown is never reset, so later
		// Shows display it at once.
		if (arrowTimeCD < 0f) {
			arrow.SetActive(showArrow);
		}
	}

	public string GetPrizeText(int _index) {
		int prize = Skills.GetWheelPrizeValue(_index);
		string text = prize.ToString();
		// Prizes 3, 5 and 6 get an apostrophe suffix on their value.
		if (_index == 3 || _index == 5 || _index == 6) text += "'";
		return text;
	}
	#endregion
}
