/*
 * Daily reward popup that pays souls only on the first Show of a calendar day and opens only then.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : Section
{
	public override void Show()
	{
		if (!DailyRewardStats.doStreak)
		{
			return;
		}

		int today = DailyRewardStats.GetToday();
		// The streak grows only when the last claim was yesterday; otherwise it resets to 0.
		DailyRewardStats.streak = SPlayerPrefs.GetInt("days", 0) == today - 1 ? DailyRewardStats.streak + 1 : 0;
		SPlayerPrefs.SetInt("days", today);

		// Streak 0 pays 100 souls; streak 4 or more pays the cap of 500.
		int souls = 100 * Mathf.Min(DailyRewardStats.streak + 1, 5);
		Stats.AddSouls(souls);

		gameObject.SetActive(true);
		Audio.instance.Play(Audio.Clips.Prize);
		transform.Find("prize").GetComponent<Text>().text = souls.ToString();
	}

	public void Continue()
	{
		Audio.instance.Play(Audio.Clips.Button);
		Hide();
	}
}
