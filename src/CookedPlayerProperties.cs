using UnityEngine;
using System.Collections.Generic;

// 经过加成计算的属性(包括了装备+塔楼+宠物)
public class CookedPlayerProperties 
{
	public CookedPlayerProperties () {}

    // 初始化
    public CookedPlayerProperties(bool is_own)
    {
        // Only this overload creates the collections; the parameterless one leaves skills, talent
        // and special_skills null.
        this.skills = new Dictionary<string, int>();
        this.talent = new Dictionary<string, int>();
        this.special_skills = new List<int>();
    }

    // == 最终属性==
    // 力量
    public int total_power { get; set; }
    // 敏捷
    public int total_agile { get; set; }
    // 智力
    public int total_magic { get; set; }

    // 额外力量
    public int extra_power { get; set; }
    // 额外敏捷
    public int extra_agile { get; set; }
    // 额外智力
    public int extra_magic { get; set; }
    // 物理攻击力
    public int attack { get; set; }
    // 物理防御
    public int armor { get; set; }

    // 最大生命值
    public int max_hp { get; set; }
    // 最大护盾
    public int max_shield { get; set; }

    // 对怪物类型的伤害
    public int defence { get; set; }
    // 命中
    public int hit { get; set; }
    // 闪避
    public int avoid { get; set; }
    /// <summary>
    /// 暴击率％
    /// </summary>
    public int critical { get; set; }
    /// <summary>
    /// 暴击伤害％
    /// </summary>
    public int critical_damage { get; set; }
    /// <summary>
    /// 增加伤害％
    /// </summary>
    public int increase_damage { get; set; }
    /// <summary>
    /// 减免伤害％
    /// </summary>
    public int decrease_damage { get; set; }
    /// <summary>
    /// 忽略攻击力
    /// </summary>
    public int ignore_attack { get; set; }
    /// <summary>
    /// 忽略防御
    /// </summary>
    public int ignore_armor { get; set; }

    // 普通技能
    public Dictionary<string, int> skills { get; set; }
    // 天赋
    public Dictionary<string, int> talent { get; set; }
    // 四个特殊技能
    public List<int> special_skills { get; set; }
}
