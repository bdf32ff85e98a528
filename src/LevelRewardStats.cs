/*
 * Maps the player's level to a reward and pays it at most once per level, keeping the highest
 * rewarded level in SPlayerPrefs under lastlrwd.
 */
using UnityEngine;

public class LevelRewardStats
{
    public enum RewardType { Stars, Rune, Pinata }

    private int lastRewarded;

    public struct LevelReward
    {
        public RewardType type;
        public int value;
    }

    public static LevelReward GetReward()
    {
        LevelReward ret = new LevelReward();

        int level = MissionManagement.GetLevel();

        // Level -1 counts as 8; unlisted levels return value 0 with type Stars, the enum default.
        if (level == -1) level = 8;

        switch (level)
        {
            case 2:
                ret.value = 1000;
                break;
            case 3:
                ret.value = 2500;
                break;
            case 4:
                ret.type = RewardType.Pinata;
                ret.value = 5;
                break;
            case 5:
                ret.value = 25000;
                break;
            case 6:
                ret.type = RewardType.Rune;
                ret.value = 25;
                break;
            case 7:
                ret.value = 50000;
                break;
            case 8:
                ret.type = RewardType.Rune;
                ret.value = 50;
                break;
        }

        return ret;
    }
    public static void GiveReward()
    {
        int lastLevelRewarded = SPlayerPrefs.GetInt("lastlrwd", 0);
        int level = MissionManagement.GetLevel();

        if (level == -1) level = 8;

        // Levels at or below the stored one are ignored. Reaching 4 after 3 stores 4 before
        // paying, then adds 5 pinata.
        if (lastLevelRewarded >= level)
        {
            return;
        }

        SPlayerPrefs.SetInt("lastlrwd", level);

        LevelReward reward = LevelRewardStats.GetReward();
        if (reward.type == RewardType.Stars)
        {
            Stats.AddSouls(reward.value);
        }
        else if(reward.type == RewardType.Rune)
        {
            Stats.AddFeathers(reward.value);
        }
        else if(reward.type == RewardType.Pinata)
        {
            Stats.AddPinata(reward.value);
        }
    }
}
