/*
 * Holds the equipment forging rules on one lazily created instance. IntensiveOneEquipment raises
 * an equipment's intensive level and announces it through OnEquipmentIntensived, and
 * UpgradeOneEquipment stores an upgrade id. Two methods read the equipment's additions to find the
 * most frequent feature id and its bonus. The remaining methods are stateless formulas for
 * intensive gain, coin and material costs, recast costs and the level cap. Nothing here checks
 * payment or the cap before IntensiveOneEquipment raises the level.
 */
using Assets.Scripts.Constants;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备强化/升级管理类
/// </summary>
public class ForgeManager{
    /// <summary>
    /// Backing field for Instance; it is created on the first read and reused for every later read.
    /// </summary>
    private static ForgeManager _forgeManager;

    public delegate void EquipmentIntensiveDele(Equipment equipment);

    public event EquipmentIntensiveDele OnEquipmentIntensived;

    public static ForgeManager Instance {
        get {
            if(_forgeManager == null) {
                _forgeManager = new ForgeManager();
            }
            return _forgeManager;
        }
    }

    /// <summary>
    /// 强化一个装备
    /// </summary>
    /// <param name="equipment"></param>
    public void IntensiveOneEquipment(Equipment equipment) {
        // The level is raised before the event fires, so every subscriber sees the new value; no
        // upper bound is checked here.
        equipment.intensive_level++;
        if(OnEquipmentIntensived != null) {
            OnEquipmentIntensived(equipment);
        }
    }

    /// <summary>
    /// 给装备添加随机属性
    /// </summary>
    /// <param name="equipment"></param>
    /// <param name="id"></param>
    public void UpgradeOneEquipment(Equipment equipment, int id) {
        // Replaces whatever was stored in increase with the id in text form, e.g. id 7 becomes
        // "7"; the earlier value is not kept.
        equipment.increase = id.ToString();
    }

    /// <summary>
    /// 获取装备的属性加成
    /// </summary>
    /// <param name="equipment"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public Addition GetEquipmentFreaturesAddition(Equipment equipment, int id) {
        // Builds a fresh Addition carrying the requested id; its value is the sum of the matching
        // bonuses found below.
        Addition addition = new Addition();
        addition.id = id;

        // Index 0 is skipped, so only additions from the second entry on count. Each matching
        // entry adds 30% of its value rounded up: values 7 and 12 give 3 and 4, a total of 7.
        for(int i = 1; i < equipment.additions.Count; i++) {
            Addition preAddition = equipment.additions[i];
            if(id == preAddition.id) {
                addition.value += (int)Math.Ceiling(preAddition.value * 0.3f);
            }
        }
        return addition;
    }

    /// <summary>
    /// 获取装备的天赋
    /// </summary>
    /// <param name="equipment"></param>
    /// <returns></returns>
    public int[] GetEquipmentFeatures(Equipment equipment) {
        // Counts how often each addition id occurs, again skipping index 0; e.g. ids 3, 3, 5 at
        // indices 1 to 3 give {3: 2, 5: 1}.
        Dictionary<int, int> featureDic = new Dictionary<int, int>();

        for(int i = 1; i < equipment.additions.Count; i++) {
            Addition preAddition = equipment.additions[i];
            if(featureDic.ContainsKey(preAddition.id)) {
                featureDic[preAddition.id]++;
            }
            else {
                featureDic.Add(preAddition.id, 1);
            }
        }
        // Pair of id and count; it stays {0, 0} when there are no additions past index 0.
        int[] maxCount = new int[2] { 0, 0 };

        // Keeps the first id with the strictly highest count in dictionary enumeration order; with
        // {3: 2, 5: 1} the result is [3, 2].
        foreach(var item in featureDic) {
            if(item.Value > maxCount[1]) {
                maxCount[0] = item.Key;
                maxCount[1] = item.Value;
            }
        }

        // Any other id with the same top count clears the result to {0, 0}, so a feature is
        // reported only when one id is clearly the most frequent; {3: 1, 5: 1} gives [0, 0].
        foreach(var item in featureDic) {
            if(item.Key != maxCount[0] && item.Value == maxCount[1]) {
                maxCount[0] = 0;
                maxCount[1] = 0;
                break;
            }
        }
        return maxCount;
    }

    /// <summary>
    /// 获取属性名
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetPropertyName(int id) {
        // Maps property ids 1 to 12 to display names; any other id gives an empty string.
        switch(id) {
            case 1:
                return "力量";
            case 2:
                return "敏捷";
            case 3:
                return "智力";
            case 4:
                return "生命";
            case 5:
                return "护甲";
            case 6:
                return "护盾";
            case 7:
                return "攻击";
            case 8:
                return "防御";
            case 9:
                return "命中率";
            case 10:
                return "闪避率";
            case 11:
                return "暴击率";
            case 12:
                return "暴击伤害";
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取当前等级强化加成的点数
    /// </summary>
    /// <param name="intensiveLevel"></param>
    /// <param name="basic"></param>
    /// <returns></returns>
    public int GetIntensiveAddPoint(int intensiveLevel, int basic) {
        // The ratio, 4% times the square of the level, is counted in whole hundredths, so that
        // level 5 with basic 100 gives 100 + 5 = 105 exactly.
        return 4 * intensiveLevel * intensiveLevel * basic / 100 + intensiveLevel;
    }

    /// <summary>
    /// 获取装备强化花费的金币
    /// </summary>
    /// <param name="presentIntensiveLevel"></param>
    /// <param name="equipLevel"></param>
    /// <returns></returns>
    public int GetEquipmentIntensiveCoinCost(int presentIntensiveLevel, int equipLevel) {
        // The doubling factor steps every three levels through integer division. At level 4 on
        // equipment level 10, 4 / 3 = 1, so 2 * 100 * 4 * 10 = 8000. At level 2 the factor is 1,
        // giving 2000, and level 0 costs nothing.
        return (int)Math.Pow(2, presentIntensiveLevel / 3) * 100 * presentIntensiveLevel * equipLevel;
    }

    /// <summary>
    /// 获取强化所需材料的数量
    /// </summary>
    /// <param name="presentIntensiveLevel"></param>
    /// <returns></returns>
    public int GetIntensiveMaterialCost(int presentIntensiveLevel) {
        // Doubles per level starting at 2: level 0 needs 2 and level 3 needs 16.
        return (int)Math.Pow(2, presentIntensiveLevel + 1);
    }

    /// <summary>
    /// 获取重铸材料消耗数量
    /// </summary>
    /// <returns></returns>
    public int GetIncreaseMaterialCost(int number) {
        // Linear in number: a number of 3 gives 1200.
        return number * 400;
    }

    /// <summary>
    /// 获取重铸金币消耗数量
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public int GetIncreaseCoinCost(int number, int equipmentLevel) {
        // A number of 2 on equipment level 10 gives 2 * 4000 * 10 = 80000.
        return number * 4000 * equipmentLevel;
    }

    /// <summary>
    /// 根据星级获取可以强化的最大等级
    /// </summary>
    /// <param name="star"></param>
    /// <returns></returns>
    public int GetEquipmentMaxIntensiveLevel(int star) {
        // Integer division rounds odd stars down, so stars 4 and 5 both allow level 6, and star 0
        // allows 4.
        return 4 + star / 2;
    }
}
