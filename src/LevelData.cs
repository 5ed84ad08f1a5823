using System.Collections.Generic;
using Assets.Scripts.Constants;


/// <summary>
/// Level settings built from a config table entry.
/// </summary>
public class LevelData
{
	public LevelData(int id, ConfigNormalLevel cnl, LevelType type)
	{
		level_id = id;
		// The monster list is shared with the config object, not copied.
		this.monsters = cnl.monsters;
		this.type = type;
		min_level = cnl.min_level;
		// A normal level spans from the config's min_level up to its level.
		max_level = cnl.level;
	}
    /// <summary>
    /// A base level has a single level, so min_level and max_level are equal.
    /// </summary>
    public LevelData(int id, ConfigBaseLevel cbl, LevelType type)
    {
        level_id = id;
        this.monsters = cbl.monsters;
        this.type = type;
        min_level = cbl.level;
        max_level = cbl.level;
    }

    public LevelData()
    {
    }
    	//the id of config table, not the id of actural level as it might has many levels in one level
	public int level_id{ get; set;}

	public LevelType type{ get; set;}

	public int monster_index{ get; set;}

	public int min_level{ get; set;}

	public int max_level{ get; set;}

	public List<ConfigMonster> monsters{ get; set;}
}
