/*
 * Tracks progress on eight daily missions, each stored as a counter in MissionData. Each Refresh
 * method increments one counter unless it holds -1, the mark of an already submitted mission.
 * ResetDailyMission sets every counter back to 0. CheckIsMissionCanSubmit compares a counter with
 * its mission's target, and GetMissionIntroduction builds the display text from that same counter
 * and check.
 */
using Assets.Scripts.Constants;

public class MissionManager
{
    /// <summary>
    /// Created lazily on the first read of Instance and then shared by every caller.
    /// </summary>
    private static MissionManager _missionManager = null;
    public static MissionManager Instance
    {
        get
        {
            if (_missionManager == null)
            {
                _missionManager = new MissionManager();
            }
            return _missionManager;
        }
    }
    public void ResetDailyMission(MissionData mission)
    {
        // Setting zero also clears the -1 submitted mark, so every mission can make progress again
        // after a reset.
        mission.level = 0;
        mission.boss = 0;
        mission.mercenary = 0;
        mission.skill = 0;
        mission.intensive = 0;
        mission.property = 0;
        mission.coin = 0;
        mission.pet = 0;
    }
    /// <summary>
    /// 更新任务（1 通关 20 次）
    /// </summary>
    public void RefreshPassLevelMission(MissionData mission)
    {
        // The -1 check stops a submitted mission from counting further. The same guard appears in
        // every Refresh method below.
        if (mission.level != -1)
        {
            mission.level++;
        }
    }
    /// <summary>
    /// 更新任务（2 击杀 2 只变异boss）
    /// </summary>
    public void RefreshKillBossMission(MissionData mission)
    {
        if (mission.boss != -1)
        {
            mission.boss++;
        }
    }
    /// <summary>
    /// 更新任务（3 提升 1 次佣兽技能）
    /// </summary>
    public void RefreshMercenaryMission(MissionData mission)
    {
        if (mission.mercenary != -1)
        {
            mission.mercenary++;
        }
    }
    /// <summary>
    /// 更新任务（4 提升 1 次自身技能）
    /// </summary>
    public void RefreshSkillMission(MissionData mission)
    {
        if (mission.skill != -1)
        {
            mission.skill++;
        }
    }
    /// <summary>
    /// 更新任务（7 强化装备 1 次）
    /// </summary>
    public void RefreshIntensiveMission(MissionData mission)
    {
        if (mission.intensive != -1)
        {
            mission.intensive++;
        }
    }
    /// <summary>
    /// 更新任务（8 转换属性 1 次）
    /// </summary>

    public void RefreshExchangePorpertyMission(MissionData mission)
    {
        if (mission.property != -1)
        {
            mission.property++;
        }
    }
    /// <summary>
    /// 更新任务（9 购买 5000 金币一次）
    /// </summary>
    public void RefreshBuyCoinMission(MissionData mission)
    {
        if (mission.coin != -1)
        {
            mission.coin++;
        }
    }
    /// <summary>
    /// 更新任务（10 宠物重生1次）
    /// </summary>
    public void RefreshPetRebirthMission(MissionData mission)
    {
        if (mission.pet != -1)
        {
            mission.pet++;
        }
    }

    /// <summary>
    /// 检查任务能否提交
    /// </summary>
    /// <returns>返回对应任务能否提交状态</returns>
    public bool CheckIsMissionCanSubmit(int present,MissionType type)
    {
        // Only passing levels (target 20) and killing bosses (target 2) need more than one step.
        // Any type not listed returns false.
        switch (type)
        {
            case MissionType.PassLevel:
                return present >= 20;
            case MissionType.KillBoss:
                return present >= 2;
            case MissionType.UpgradeMercenary:
                return present >= 1;
            case MissionType.UpgradeSkill:
                return present >= 1;
            case MissionType.BuyCoin:
                return present >= 1;
            case MissionType.ExchangeProperty:
                return present >= 1;
            case MissionType.Intensive:
                return present >= 1;
            case MissionType.PetRebirth:
                return present >= 1;
        }
        return false;
    }
    /// <summary>
    /// 获取任务描述
    /// </summary>
    public string GetMissionIntroduction(int present,MissionType type)
    {
        string stateDesc = null;
        // -1 is checked first because it fails every target check and would otherwise show as a
        // plain count.
        if(present == -1)
        {
            stateDesc = "<color=#999900>已提交</color>";
        }
        else if(CheckIsMissionCanSubmit(present, type))
        {
            stateDesc = "<color=#9F79EE>可提交</color>";
        }
        else
        {
            // Below the target the raw count is shown; for example, 7 of 20 passes shows 7.
            stateDesc = "当前："+present;
        }
        string missionDesc = null;
        // Each description combines a fixed task text, the state text in parentheses, and a reward
        // line. A type not listed here leaves missionDesc null, and that null is returned.
        switch (type)
        {
            case MissionType.PassLevel:
                missionDesc = "通关20次（" + stateDesc + "）\n奖励：10000金币";
                break;
            case MissionType.KillBoss:
                missionDesc = "击杀2只变异boss（" + stateDesc + "）\n奖励：10000金币";
                break;
            case MissionType.UpgradeMercenary:
                missionDesc = "提升1次佣兽技能（" + stateDesc + "）\n奖励：50肉";
                break;
            case MissionType.UpgradeSkill:
                missionDesc = "提升1次自身技能（" + stateDesc + "）\n奖励：50石英";
                break;
            case MissionType.BuyCoin:
                missionDesc = "购买5000金币一次（" + stateDesc + "）\n奖励：10000金币";
                break;
            case MissionType.ExchangeProperty:
                missionDesc = "转换属性1次（" + stateDesc + "）\n奖励：50石英";
                break;
            case MissionType.Intensive:
                missionDesc = "强化装备1次（" + stateDesc + "）\n奖励：10000金币";
                break;
            case MissionType.PetRebirth:
                missionDesc = "宠物重生1次（" + stateDesc + "）\n奖励：200糖";
                break;
        }
        return missionDesc;
    }
}
