/*
 * Pinata screen. Show turns on its own camera, narrowed and centred with the same aspect formula
 * as the pet screen, and resets the buttons so buy is offered and confirm is hidden. The
 * notification count is the pinata stock.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinataSection : Section
{
	public GameObject pinata;
			
	public override void Show()
	{
		base.Show();
		pinata.SetActive(true);

		float ratio = 0.5625f / Camera.main.aspect * 0.88f;
		float margin = (1 - ratio) / 2;
		
		Rect rect = pinata.GetComponent<Camera>().rect;
		rect.width = ratio;
		rect.x = margin;
		pinata.GetComponent<Camera>().rect = rect;

		transform.Find("doubler").gameObject.SetActive(Stats.doubleStars);
		transform.Find("confirm_button").gameObject.SetActive(false);
		transform.Find("buy_button").gameObject.SetActive(true);
	}

	public override int Notifications()
	{
		return Stats.pinatas;
	}

	public override void Hide()
	{
		base.Hide();
		pinata.SetActive(false);
	}
}
