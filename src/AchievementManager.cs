/// <summary>
/// Builds the player-level achievement text. The stored achievement tier picks a level target from
/// a fixed table, and the player's current level decides whether the line reads completed, ready to
/// submit, or current progress. Instance lazily creates one shared manager on first access.
/// </summary>
public class AchievementManager
{
    private static AchievementManager _achievementManager;

    public static AchievementManager Instance
    {
        get
        {
            if (_achievementManager == null)
            {
                _achievementManager = new AchievementManager();
            }

            return _achievementManager;
        }
    }

    public string GetPlayerLevelAchieveIntro(PlayerData playerData)
    {
        // ach_lv is the tier index: tiers 0 to 10 map to levels 5, 10, 15, then 25 up to 95 in
        // steps of 10.
        int presentAchLevel = playerData.GetAchievementData().ach_lv;
        // Example: ach_lv 3 gives target 25; at level 30 the text marks it submittable, and at
        // level 20 it shows current 20.
        int target = GetPlayerLevelAchievementTarget(presentAchLevel);
        int present = playerData.GetPlayerInfo().level;
        string stateDesc = null;
        if(target == -1)
        {
            // Every target is done: the last one is shown as completed.
            target = GetPlayerLevelAchievementTarget(10);
            stateDesc = "（已完成";
        }else if(present >= target)
        {
            stateDesc = "（<color=#9F79EE>可提交</color>";
        }else{
            stateDesc = "（当前：" + present;
        }
        string intro = "人物等级达到LV" + target + stateDesc + "）\n奖励：钻石x25";
        return intro;
    }

    /// <summary>
    /// Any tier outside 0 to 10, negatives included, yields -1, which the caller treats as all
    /// targets done.
    /// </summary>
    private int GetPlayerLevelAchievementTarget(int presentAchLevel)
    {
        switch (presentAchLevel)
        { 
            case 0:return 5;
            case 1:return 10;
            case 2:return 15;
            case 3:return 25;
            case 4:return 35;
            case 5:return 45;
            case 6:return 55;
            case 7:return 65;
            case 8:return 75;
            case 9:return 85;
            case 10:return 95;
            default :return -1;
        }

    }
}
