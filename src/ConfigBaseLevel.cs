/*
 * Holds a level's name, level number and monster list; the list passed in is stored as the same
 * reference, not copied.
 */
using UnityEngine;
using System.Collections.Generic;



public class ConfigBaseLevel
{
    public ConfigBaseLevel() { }
    public ConfigBaseLevel(string name, int level, List<ConfigMonster> monsters) 
    {
        this.name = name;
        this.level = level;
        this.monsters =  monsters;
    }
    public string name {get; set;}
    public int level { get; set; }
    public List<ConfigMonster> monsters { get; set; }
}
