/*
 * A combatant that adds a control flag and a quality value to the shared battle stats.
 */
using UnityEngine;

public class BattleMonster : BattleBean 
{
    public BattleMonster() { }

    // 是否被控住
    public bool ismuted { get; set; }
    // 品质
    public int quality { get; set; }
}
