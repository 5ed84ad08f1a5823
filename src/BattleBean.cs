/*
 * Shared stat block for every fighter in a battle. It holds level, name, attack and defence
 * values, percentage modifiers, current and maximum HP and shield, a death flag, a state and skill
 * levels. The copy constructor starts a fresh combatant from a template at full HP and shield.
 */
using UnityEngine;
using Assets.Scripts.Constants;
using System.Collections.Generic;

public class BattleBean 
{
    public BattleBean() { }

    /// <summary>
    /// 复制一份对象
    /// </summary>
    /// <param name="bean"></param>
	public BattleBean (BattleBean bean)
    {
        this.level = bean.level;
        this.name = bean.name;
        this.attack = bean.attack;
        this.armor = bean.armor;
        this.defence = bean.defence;
        this.max_hp = bean.max_hp;
        this.max_shield = bean.max_shield;
        this.hit = bean.hit;
        this.avoid = bean.avoid;
        this.critical = bean.critical;
        this.critical_damage = bean.critical_damage;
        this.increase_damage = bean.increase_damage;
        this.decrease_damage = bean.decrease_damage;
        this.ignore_armor = bean.ignore_armor;
        this.ignore_attack = bean.ignore_attack;
        this.skills = bean.skills;

        // Current values come from the maxima, not the source's present values; a source at 40 of
        // 100 HP yields a copy at 100.
        this.present_hp = this.max_hp;
        this.present_shield = this.max_shield;
    }

    // 等级
    public int level { get; set; }
    // 怪物名字
    public string name { get; set; }
    // 物理攻击力
    public int attack { get; set; }
    // 物理防御
    public int armor { get; set; }
    // 种族防御
    public int defence { get; set; }
    // 战斗中Hp
    public int present_hp { get; set; }
    // Hp上限
    public int max_hp { get; set; }
    // 战斗中护盾值
    public int present_shield { get; set; }
    // 护盾上限
    public int max_shield {get; set;}
    // 死亡状态
    public bool is_dead { get; set; }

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
    // 战斗状态
    public BattleState state { get; set; }

    // 技能
    public Dictionary<string, int> skills { get; set; }
}
