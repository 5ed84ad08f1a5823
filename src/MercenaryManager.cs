/*
 * Computes the numbers behind the three mercenaries: their starting records, the passive bonus
 * idle ones give the player, upgrade costs and caps, and the stats used for display or battle. A
 * mercenary's slot index doubles as its type (0 power, 1 agile, 2 magic). Each stat getter scales
 * SkillManager.Instance.MyCalcFunc(level) by 10 for the stat matching that type and by 5
 * otherwise, adds the skill levels, and adds 5% when the name differs from the default.
 * GetMercenaryViewInfo and GetMercenaryBattleInfo both build on these getters and then apply
 * type-specific skill bonuses. ChangeMercenaryName can raise OnMercenaryNameChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Constants;

public class MercenaryManager
{
    /// <summary>
    /// Created lazily on the first read of Instance and then shared by every caller.
    /// </summary>
    private static MercenaryManager _mercenaryManager = null;
    public static MercenaryManager Instance
    {
        get
        {
            if (_mercenaryManager == null)
            {
                _mercenaryManager = new MercenaryManager();
            }
            return _mercenaryManager;
        }
    }
    /// <summary>
    /// Raised by ChangeMercenaryName with the new name, but only when its isout argument is true
    /// and a handler is attached.
    /// </summary>
    public event MercenaryChangeNameDele OnMercenaryNameChanged;
    public delegate void MercenaryChangeNameDele(string name);

    public MercenaryInfo[] GetMercenaryInfoAtStart(int occupationId)
    {
        //创建三只初始锁定的佣兽
        MercenaryInfo m1 = new MercenaryInfo("佣兽", 10, 1, true);
        // Each slot gets its own instance, so editing one record does not change the others.
        MercenaryInfo m2 = new MercenaryInfo("佣兽", 10, 1, true);
        MercenaryInfo m3 = new MercenaryInfo("佣兽", 10, 1, true);
        return new MercenaryInfo[3] { m1, m2, m3 };
    }

    /// <summary>
    /// Adds to cppb the passive bonus from every unlocked mercenary except the one whose slot index
    /// equals playerData.out_mercenary. The slot index picks both the stat and the type passed to
    /// the getter. The bonus is stat * (0.05 * star + 0.25), truncated. For example, a stat of 200
    /// at star 2 gives 200 * 0.35 = 70, added to extra_power for slot 0.
    /// </summary>
    public void CalculateMercenaryPorpertyAdd(PlayerData playerData, CalcPlayerPorpertyBean cppb)
    {

        MercenaryInfo[] allMercenaryInfo = playerData.GetMercenaryInfo();
        for (int i = 0; i < allMercenaryInfo.Length; i++)
        {
            MercenaryInfo m = allMercenaryInfo[i];
            if (!m.is_lock && i != playerData.out_mercenary)
            {
                // A name other than the default counts as renamed, which makes the getter add 5%
                // to the stat.
                bool isRenamed = m.name != "佣兽";
                // Slots beyond index 2 match no case and add nothing.
                switch (i)
                {
                        //力量型佣兽
                    case 0:
                        //佣兽力量*（星级*0.05+基本加成0.25）
                        cppb.extra_power += (int)(GetPower(m, 0, isRenamed) * (0.05f * m.star + 0.25f));
                        break;
                        //敏捷型佣兽
                    case 1:
                        cppb.extra_agile += (int)(GetAgile(m, 1, isRenamed) * (0.05f * m.star + 0.25f));
                        break;
                        //聪颖型佣兽
                    case 2:
                        cppb.extra_magic += (int)(GetMagic(m, 2, isRenamed) * (0.05f * m.star + 0.25f));
                        break;
                }
            }
        }
    }
    /// <summary>
    /// 改变佣兽昵称
    /// </summary>
    /// <param name="mercenary">佣兽</param>
    /// <param name="name">新昵称</param>
    /// <param name="isout">为true时通知昵称变更</param>
    public void ChangeMercenaryName(MercenaryInfo mercenary,string name,bool isout)
    {
        mercenary.name = name;
        // The name is stored whatever isout is. The null check skips raising the event when
        // nothing is subscribed.
        if (isout&& OnMercenaryNameChanged!=null)
        {
            OnMercenaryNameChanged(name);
        }
    }
    /// <summary>
    /// 获取佣兽改名需要的钻石
    /// </summary>
    public int GetDiamondCostWhenRename()
    {
        return 50;
    }
    public int GetMercenaryLevelLimit(int playerLevel, int mercenaryStar,int playerRebirth)
    {
        // The cap is the lower of the player level and star * 10 + 10, then plus 5 per rebirth.
        // For example, level 45, star 3 and rebirth 2 give min(45, 40) + 10 = 50.
        int limit = Math.Min(playerLevel, mercenaryStar * 10 + 10);
        limit += playerRebirth *5 ;
        return limit;
    }
    /// <summary>
    /// 检查是否能升级佣兽技能（等级需低于佣兽等级*2，并且低于星级*20）
    /// </summary>
    public bool CheckIsSkillCanLevelUp(int presentLevel, int level, int star)
    {
       // Both bounds are strict. At mercenary level 10 and star 1 both limits are 20, so skill
       // level 19 passes and 20 fails.
       if(presentLevel < level * 2 && presentLevel < star*20)
        {
            return true;
        }
        return false;
    }
    public int GetCoinCostWhenSkillUp(int skillLevel)
    {
        // Cost grows linearly with the current skill level: level 0 costs 500, level 4 costs 2500.
        return (skillLevel + 1) * 500;
    }
    public int GetMatCostWhenSkillUp()
    {
        return 50;
    }
    /// <summary>
    /// 获取解锁佣兽对应的钻石花费
    /// </summary>
    public int GetDiamondCostWhenUnlock()
    {
        return 500;
    }
    /// <summary>
    /// 获取佣兽升级金币花费
    /// </summary>
    public int GetCoinCostWhenLevelUp(int presentLevel)
    {
        // Integer division makes the cost step up every 10 levels: levels 0-9 cost 10000, and
        // levels 10-19 cost 20000.
        return (presentLevel / 10 + 1) * 10000;
    }
    /// <summary>
    /// 获取佣兽升级材料花费
    /// </summary>
    public int GetMatCostWhenLevelUp(int presentLevel)
    {
        // Uses the same 10-level tiers as the coin cost, at 100 per tier; for example, level 25
        // costs 300.
        return (presentLevel / 10 + 1) * 100;

    }
    /// <summary>
    /// 获取佣兽升星 金币花费
    /// </summary>
    public int GetCoinCostWhenStarUp(int presentStar)
    {
        // Cost is linear in the current star, so star 3 costs 300000.
        return presentStar * 100000;
    }
    /// <summary>
    /// 获取佣兽升星 材料花费
    /// </summary>
    public int GetMatCostWhenStarUp(int presentStar)
    {
        return presentStar * 1000;
    }

    /// <summary>
    /// 获取佣兽力量属性
    /// </summary>
    public int GetPower(MercenaryInfo mercenary,int type,bool isRename)
    {
        // The base is 10 * MyCalcFunc(level) for type 0, and 5 * MyCalcFunc(level) for every other
        // type through the default branch. Each of the three skill levels then adds 5. The 5%
        // rename bonus applies to that whole sum and is truncated. For example, base 100 with
        // skills 2, 1, 0 gives 115, or 120 when renamed. skills must hold at least three entries.
        int level = mercenary.level;
        int power = 0;
        switch (type)
        {
            //力量型
            case 0:
                power = 10 * SkillManager.Instance.MyCalcFunc(level);
                break;
            //敏捷型
            case 1:
                power = 5 * SkillManager.Instance.MyCalcFunc(level);
                break;
            //聪颖型
            case 2:
            default:
                power = 5 * SkillManager.Instance.MyCalcFunc(level);
                break;
        }
        power += mercenary.skills[0] * 5 + mercenary.skills[1] * 5 + mercenary.skills[2] * 5;
        if (isRename)
        {
            power += (int)(power * 0.05f);
        }
        return power;
    }
    /// <summary>
    /// 获取佣兽敏捷属性
    /// </summary>
    public int GetAgile(MercenaryInfo mercenary, int type, bool isRename)
    {
        // Same formula as GetPower, but the 10x multiplier goes to type 1.
        int level = mercenary.level;
        int agile= 0;
        switch (type)
        {
            //力量型
            case 0:
                agile = 5 * SkillManager.Instance.MyCalcFunc(level);
                break;
            //敏捷型
            case 1:
                agile = 10 * SkillManager.Instance.MyCalcFunc(level);
                break;
            //聪颖型
            case 2:
            default:
                agile = 5 * SkillManager.Instance.MyCalcFunc(level);
                break;
        }
        agile += mercenary.skills[0] * 5 + mercenary.skills[1] * 5 + mercenary.skills[2] * 5;
        if (isRename)
        {
            agile += (int)(agile * 0.05f);
        }
        return agile;
    }
    /// <summary>
    /// 获取佣兽聪颖属性
    /// </summary>
    public int GetMagic(MercenaryInfo mercenary, int type, bool isRename)
    {
        int level = mercenary.level;
        int magic = 0;
        // Type 2 gets the 10x multiplier here. Every other value, including unknown types, falls
        // to 5x.
        switch (type)
        {
            //力量型
            case 0:
                magic = 5 * SkillManager.Instance.MyCalcFunc(level);
                break;
            //敏捷型
            case 1:
                magic = 5 * SkillManager.Instance.MyCalcFunc(level);
                break;
            //聪颖型
            case 2:
                magic = 10 * SkillManager.Instance.MyCalcFunc(level);
                break;
            default:
                magic = 5 * SkillManager.Instance.MyCalcFunc(level);
                break;
        }
        magic += mercenary.skills[0] * 5 + mercenary.skills[1] * 5 + mercenary.skills[2] * 5;
        if (isRename)
        {
            magic += (int)(magic * 0.05f);
        }
        return magic;
    }

    /// <summary>
    /// 获取佣兽基础展示信息
    /// </summary>
    public MercenaryViewInfo GetMercenaryViewInfo(MercenaryInfo info, int type)
    {
        // The stats are read without the rename bonus. For a renamed mercenary, GetRenameAddition
        // puts that 5% in the extra_ field of the type's main stat, and only attack below uses it.
        MercenaryViewInfo viewInfo = new MercenaryViewInfo();
        viewInfo.power = GetPower(info, type, false);
        viewInfo.agile = GetAgile(info, type, false);
        viewInfo.magic = GetMagic(info, type, false);
        if (info.name != "佣兽")
        {
            GetRenameAddition(viewInfo, type);
        }
        // Derived base values: hp is 5x power, armor equals agile, and shield is 3x magic. None of
        // them include the extra_ rename bonus.
        viewInfo.max_hp = viewInfo.power * 5;
        viewInfo.armor = viewInfo.agile;
        viewInfo.max_shield = viewInfo.magic*3;

        int skillLevel = 0;
        float hpPercent = 0, shieldPercent = 0, armorPercent = 0;
        // Type-specific skill bonuses. Unlike GetMercenaryBattleInfo, the first skill adds nothing
        // to the view.
        switch (type)
        {
            //力量
            case 0:
                viewInfo.attack += viewInfo.power + viewInfo.extra_power;
                skillLevel = info.skills[1];
                viewInfo.armor += 2 * SkillManager.Instance.MyCalcFunc(skillLevel);
                // Percent bonuses are collected here and applied once after the switch, to totals
                // that already include the flat skill bonuses. For example, skill level 20 gives
                // 0.03, so 400 armor becomes 412.
                armorPercent += 0.0015f * skillLevel;
                skillLevel = info.skills[2];
                viewInfo.attack += 4 * SkillManager.Instance.MyCalcFunc(skillLevel);
                viewInfo.hit += skillLevel*2;
                break;
            //敏捷
            case 1:
                viewInfo.attack += viewInfo.agile + viewInfo.extra_agile;
                skillLevel = info.skills[1];
                viewInfo.max_hp += 10 * SkillManager.Instance.MyCalcFunc(skillLevel);
                hpPercent += 0.001f * skillLevel;
                break;
            //聪颖
            case 2:
                viewInfo.attack += viewInfo.magic + viewInfo.extra_magic;
                skillLevel = info.skills[1];
                viewInfo.max_shield += 6 * SkillManager.Instance.MyCalcFunc(skillLevel);
                shieldPercent += skillLevel * 0.002f;
                skillLevel = info.skills[2];
                // The critical bonuses begin at 51 for skill level 1 and stay zero at level 0.
                if (skillLevel > 0)
                {
                    viewInfo.critical += skillLevel + 50;
                    viewInfo.critical_damage += skillLevel + 50;
                }
                break;
        }
        // The casts truncate each percentage gain. Afterwards, every type gets a fixed base of
        // 1000 hit and 100 critical damage.
        viewInfo.max_hp += (int)(viewInfo.max_hp * hpPercent);
        viewInfo.armor += (int)(viewInfo.armor * armorPercent);
        viewInfo.max_shield += (int)(viewInfo.max_shield * shieldPercent);
        viewInfo.hit += 1000;
        viewInfo.critical_damage += 100;
        return viewInfo;
    }

    /// <summary>
    /// 获取佣兽战斗属性对象
    /// </summary>
    public BattleBean GetMercenaryBattleInfo(MercenaryInfo info,int type)
    {
        // Unlike the view, the rename bonus is folded straight into the three stats, so it also
        // raises hp, armor and shield.
        BattleBean battleInfo = new BattleBean();
        // The name is wrapped in a rich-text color tag for display.
        battleInfo.name = "<color=#d200d2>"+info.name+"</color>";
        battleInfo.skills = new Dictionary<string, int>();
        bool isRename = info.name != "佣兽";
        int power = GetPower(info, type, isRename);
        int agile = GetAgile(info, type, isRename);
        int magic = GetMagic(info, type, isRename);
        battleInfo.max_hp = power * 5;
        battleInfo.armor = agile  ;
        battleInfo.max_shield = magic*3;
        int skillLevel = 0;
        float hpPercent = 0, shieldPercent = 0, armorPercent = 0;
        switch (type)
        {
            //力量
            case 0:
                battleInfo.attack += power;
                skillLevel = info.skills[0];
                // Only the power type turns its first skill into a flat stat, ignore_armor. The
                // other types register it as a battle skill instead.
                battleInfo.ignore_armor += 2 * SkillManager.Instance.MyCalcFunc(skillLevel);
                skillLevel = info.skills[1];
                battleInfo.armor += 2 * SkillManager.Instance.MyCalcFunc(skillLevel);
                armorPercent += 0.0015f * skillLevel;
                skillLevel = info.skills[2];
                battleInfo.attack += 4 * SkillManager.Instance.MyCalcFunc(skillLevel);
                battleInfo.hit += skillLevel * 2;
                break;
            //敏捷
            case 1:
                battleInfo.attack += agile;
                skillLevel = info.skills[0];
                // A skill entry is added only when its level is above 0, keyed by a string id.
                // Each branch adds distinct keys to a fresh dictionary, so Dictionary.Add never
                // sees a duplicate.
                if (skillLevel > 0)
                {
                    battleInfo.skills.Add("15", skillLevel);
                }
                skillLevel = info.skills[1];
                battleInfo.max_hp += 10 * SkillManager.Instance.MyCalcFunc(skillLevel);
                hpPercent += 0.001f * skillLevel;
                skillLevel = info.skills[2];
                if (skillLevel > 0)
                {
                    battleInfo.skills.Add("3", skillLevel);
                }
                break;
            //聪颖
            case 2:
                battleInfo.attack += magic;
                skillLevel = info.skills[0];
                if (skillLevel > 0)
                {
                    battleInfo.skills.Add("16", skillLevel);
                }
                skillLevel = info.skills[1];
                battleInfo.max_shield += 6 * SkillManager.Instance.MyCalcFunc(skillLevel);
                shieldPercent += skillLevel * 0.002f;
                skillLevel = info.skills[2];
                if (skillLevel > 0)
                {
                    battleInfo.critical += skillLevel + 50;
                    battleInfo.critical_damage += skillLevel + 50;
                }
                break;
        }
        // These are the same truncated percentage steps and fixed base values as in
        // GetMercenaryViewInfo.
        battleInfo.max_hp += (int)(battleInfo.max_hp * hpPercent);
        battleInfo.armor += (int)(battleInfo.armor * armorPercent);
        battleInfo.max_shield += (int)(battleInfo.max_shield * shieldPercent);
        battleInfo.hit += 1000;
        battleInfo.critical_damage += 100;
        // The combatant starts at full hp and full shield.
        battleInfo.present_hp = battleInfo.max_hp;
        battleInfo.present_shield = battleInfo.max_shield;
        return battleInfo;
    }

    /// <summary>
    /// Writes only the extra_ field that matches the type. An unknown type leaves all three extra_
    /// fields untouched.
    /// </summary>
    private void GetRenameAddition(MercenaryViewInfo info,int type)
    {
        switch (type)
        {
            //力量
            case 0:
                info.extra_power = (int)(info.power * 0.05f);
                break;
            //敏捷
            case 1:
                info.extra_agile = (int)(info.agile * 0.05f);
                break;
            //聪颖
            case 2:
                info.extra_magic = (int)(info.magic * 0.05f);
                break;
        }
    }
}
