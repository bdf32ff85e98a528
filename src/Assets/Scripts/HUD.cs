/*
 * Updates in-game UI children found by name. The message, bonus, speedup and fever elements show
 * only while their timers are above zero. Update counts these timers down every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : Section
{
	public bool messageOn;

	float messageTime;
	float bonusTime;
	float speedTime;
	float feverTime;

	public override void Show()
	{
		gameObject.SetActive(true);
	}

	public void SetBarra(float _value)
	{
		transform.Find("bar/fill").GetComponent<Image>().fillAmount = _value;
	}

	public void SetSouls(int _souls)
	{
		transform.Find("souls").GetComponent<Text>().text = _souls.ToString();
	}

	public void SetPoints(int _basePoints, int _bonusPoints)
	{
		transform.Find("points").GetComponent<Text>().text = (_basePoints + _bonusPoints).ToString();
		// "points" shows the sum and "combo" shows the bonus alone: 120 and 30 display as 150 and
		// 30.
		transform.Find("combo").GetComponent<Text>().text = _bonusPoints.ToString();
	}

	public void SetBoosts()
	{
		for (int i = 0; i < 3; i++)
		{
			Transform slot = transform.Find("boosts/" + i);
			// A slot shows only when a boost is equipped there and that boost is still active.
			bool on = i < BoostsStats.equip.Count && BoostOn(BoostsStats.equip[i]);
			slot.gameObject.SetActive(on);
			if (on)
			{
				slot.GetComponent<Text>().text = BoostsStats.GetName(BoostsStats.equip[i]);
			}
		}
	}

	bool BoostOn(BoostsStats.Boost _boost)
	{
		switch (_boost)
		{
		case BoostsStats.Boost.StartDash:
			return Control.instance.initialDash || Control.instance.iDash > 0;
		case BoostsStats.Boost.FinalDash:
			return Control.instance.finalDash || Control.instance.fDash > 0;
		case BoostsStats.Boost.Shield:
			return Control.shield;
		}
		// Any other boost, which is Ankh, uses the ankh flag.
		return Control.instance.ankh;
	}

	public void ShowBonus(int _points)
	{
		transform.Find("bonus").GetComponent<Text>().text = "+" + _points;
		bonusTime = 1f;
	}

	public void ShowMessage(string _text, float _seconds)
	{
		transform.Find("message").GetComponent<Text>().text = _text;
		messageTime = _seconds;
		messageOn = true;
	}

	public void SpeedUp()
	{
		speedTime = 2f;
	}

	public void DoFever()
	{
		feverTime = 2f;
	}

	void Update()
	{
		messageTime = Tick("message", messageTime);
		messageOn = messageTime > 0;
		bonusTime = Tick("bonus", bonusTime);
		speedTime = Tick("speedup", speedTime);
		feverTime = Tick("fever", feverTime);
	}

	float Tick(string _child, float _time)
	{
		_time -= Time.deltaTime;
		// Keeps the child's visibility in step with its timer.
		transform.Find(_child).gameObject.SetActive(_time > 0);
		return _time;
	}
}
