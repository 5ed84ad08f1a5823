using UnityEngine;
using System.Collections.Generic;

public class ConfigNormalLevel : ConfigBaseLevel 
{
    // LitJson needs the empty constructor to read levels back from the config file.
    public ConfigNormalLevel() { }
    public ConfigNormalLevel(string name, int minLevel, int maxLevel, List<ConfigMonster> monsters)
    {
        this.name = name;
        this.min_level = minLevel;
        // The inherited level holds the maximum level, and min_level holds the lower bound.
        this.level = maxLevel;
        this.monsters = monsters;
    }

    public int min_level { get; set; }
}
