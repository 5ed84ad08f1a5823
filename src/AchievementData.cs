/*
 * Plain holder for a player's achievement level, achievement points and the points placed in three
 * attributes.
 */
using UnityEngine;

public class AchievementData
{
    public AchievementData()
    { }

    // 当前成就等级
    public int ach_lv { get; set; }
    // 当前成就点数
    public int ach_ap { get; set; }
    // 力量点数
    public int ach_power { get; set; }
    // 敏捷点数
    public int ach_agile { get; set; }
    // 智力点数
    public int ach_magic { get; set; }
}
