using UnityEngine;

public class AchievementInfo
{
    public enum AchievementType
    {
        DISTANCE,
        LEVELS,
        ONLINEKILLS,
        PICKUPS
    }
}

/// <summary>
/// Keeps each achievement's count in PlayerPrefs and reports it to the platform.
/// </summary>
public class AchievementsManager : SingeltonBase<AchievementsManager>
{
    public void IncrementAchievement(AchievementInfo.AchievementType type, int amount = 1)
    {
        string key = "Achievement" + type;
        int count = PlayerPrefs.GetInt(key, 0) + amount;
        PlayerPrefs.SetInt(key, count);
        Social.ReportProgress(type.ToString(), count, success => { });
    }
}
