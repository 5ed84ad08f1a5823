/*
 * Builds the player's combatant from the cooked properties of PlayerData. It copies the total
 * attributes, combat values, talents, skills and special skills. One constructor starts at full HP
 * and shield, and the other takes HP and shield carried over from the previous battle.
 */
using UnityEngine;
using Assets.Scripts.Constants;
using System.Collections.Generic;

/// <summary>
/// 玩家角色的数据类
/// </summary>
public class BattlePlayer : BattleBean
{
    /// <summary>
    /// Reads the cooked properties once and copies every stat from that object. The talent, skills
    /// and special_skills collections are assigned, not copied, so they are shared with the
    /// returned cooked-properties object.
    /// </summary>
    public BattlePlayer(PlayerData playerData)
    {
        CookedPlayerProperties cookedProperties = playerData.GetCookedProperties();

        this.level = playerData.GetPlayerInfo().level;
        // The display name is wrapped in a Unity rich-text color tag, so it shows colored wherever
        // rich text is rendered.
        this.name = "<color=#999900>你</color>";
        this.power = cookedProperties.total_power;
        this.agile = cookedProperties.total_agile;
        this.magic = cookedProperties.total_magic;
        this.attack = cookedProperties.attack;
        this.armor = cookedProperties.armor;
        this.max_hp = cookedProperties.max_hp;
        this.max_shield = cookedProperties.max_shield;
        this.defence = cookedProperties.defence;
        this.hit = cookedProperties.hit;
        this.avoid = cookedProperties.avoid;
        this.critical = cookedProperties.critical;
        this.critical_damage = cookedProperties.critical_damage;
        this.ignore_armor = cookedProperties.ignore_armor;
        this.ignore_attack = cookedProperties.ignore_attack;
        this.increase_damage = cookedProperties.increase_damage;
        this.decrease_damage = cookedProperties.decrease_damage;

        // A fresh battle starts at full HP and shield.
        this.present_hp = this.max_hp;
        this.present_shield = this.max_shield;

        this.talent = cookedProperties.talent;
        this.skills = cookedProperties.skills;
        this.special_skills = cookedProperties.special_skills;

    }
    /// <summary>
    /// Same copy as above, but present HP and shield are taken from the caller exactly as given,
    /// even when they are above the new max_hp or max_shield.
    /// </summary>
    public BattlePlayer(int presentHp, int presentShield, PlayerData playerData) 
    {
        CookedPlayerProperties cookedProperties = playerData.GetCookedProperties();

        this.level = playerData.GetPlayerInfo().level;
        this.name = "<color=#999900>你</color>";
        this.power = cookedProperties.total_power;
        this.agile = cookedProperties.total_agile;
        this.magic = cookedProperties.total_magic;
        this.attack = cookedProperties.attack;
        this.armor = cookedProperties.armor;
        this.max_hp = cookedProperties.max_hp;
        this.max_shield = cookedProperties.max_shield;
        this.defence = cookedProperties.defence;
        this.hit = cookedProperties.hit;
        this.avoid = cookedProperties.avoid;
        this.critical = cookedProperties.critical;
        this.critical_damage = cookedProperties.critical_damage;
        this.ignore_armor = cookedProperties.ignore_armor;
        this.ignore_attack = cookedProperties.ignore_attack;
        this.increase_damage = cookedProperties.increase_damage;
        this.decrease_damage = cookedProperties.decrease_damage;

        this.present_hp = presentHp;
        this.present_shield = presentShield;

        this.talent = cookedProperties.talent;
        this.skills = cookedProperties.skills;
        this.special_skills = cookedProperties.special_skills;
    }
    public BattlePlayer() { }

    // == 总属性 == = 
    // 总力量
    public int power { get; set; }
    // 总敏捷
    public int agile { get; set; }
    // 总智力
    public int magic { get; set; }


    // 天赋
    public Dictionary<string, int> talent { get; set; }
    
    // 四个特殊技能
    public List<int> special_skills { get; set; }
   

}
