/*
 * Stores a player's three base attributes and skill levels before any bonus is applied.
 */
using UnityEngine;
using System.Collections.Generic;

// 玩家的基础属性（未经计算任何加成）
public class BasePlayerProperties
{
    public BasePlayerProperties() 
    {
    
    }

    // 初始化
    public BasePlayerProperties(bool is_own)
    {
        this.skills = new Dictionary<string, int>();
    }

    // 基础力量
    public int base_power { get; set; }
    // 基础敏捷
    public int base_agile { get; set; }
    // 基础智力
    public int base_magic { get; set; }

    // 普通技能
    public Dictionary<string, int> skills { get; set; }


}
