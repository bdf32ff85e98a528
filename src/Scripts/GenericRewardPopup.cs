/*
 * Reward popup that shows an amount with the prize sound and closes with the button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericRewardPopup : Section
{
	public enum RewardType { Stars }

	public void Show(int _amount, RewardType _type)
	{
		gameObject.SetActive(true);
		Audio.instance.Play(Audio.Clips.Prize);
		transform.Find("prize").GetComponent<Text>().text = _amount.ToString();
	}

	public void Continue()
	{
		Audio.instance.Play(Audio.Clips.Button);
		Hide();
	}
}
