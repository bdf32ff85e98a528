/*
 * Shows a level-up reward. Show pauses the game, fills in the level text, amount and icon from
 * GetReward, then calls GiveReward. Hide resumes time, and Continue marks the results screen's
 * reward as given.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRewardPopup : Section
{
    public Sprite rune;
    public Sprite pinata;
    public Sprite star;

    public override void Show()
    {
        gameObject.SetActive(true);

        // Stops gameplay while the popup is open; Hide sets timeScale back to 1.
        Time.timeScale = 0;

        Audio.instance.Play(Audio.Clips.Prize);

        LevelRewardStats.LevelReward reward = LevelRewardStats.GetReward();

        transform.Find("description").GetComponent<Text>().text = Localization.GetText(211).Replace("{0}", MissionManagement.GetLevelText());

        transform.Find("prize").GetComponent<Text>().text = reward.value.ToString();

        Sprite icon = star;
        if(reward.type == LevelRewardStats.RewardType.Rune)
        {
            icon = rune;
        }
        else if(reward.type == LevelRewardStats.RewardType.Pinata)
        {
            icon = pinata;
        }
        transform.Find("prize/avatar").GetComponent<Image>().sprite = icon;

        RectTransform prize = transform.Find("prize").GetComponent<RectTransform>();

        Vector2 offset = prize.offsetMax;
        // Moves the text's right edge by character count; Mathf.Lerp clamps t, so five or more
        // characters give 14.9, and 1000 gives t 0.8, about -2.5.
        offset.x = Mathf.Lerp(-72.3f, 14.9f, prize.GetComponent<Text>().text.Length / 5f);
        prize.offsetMax = offset;

        // Runs on every Show; GiveReward itself skips levels already paid.
        LevelRewardStats.GiveReward();
    }


    public void Continue()
    {
        Audio.instance.Play(Audio.Clips.Button);

        StoreGeneral.instance.results.rewardGiven = true;
        Hide();
    }

    public void Share()
    {
        Audio.instance.Play(Audio.Clips.Button);

        string levelName = MissionManagement.GetLevelText();

        SocialSins.instance.ShareText(Localization.GetText(108).Replace("{0}", levelName));
    }

    public override void Hide()
    {
        base.Hide();

        Time.timeScale = 1;
    }
}
