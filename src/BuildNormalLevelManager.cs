/*
 * Supplies fixed monster line-ups for normal floors. Each BuildLevelStyle method fills a new list
 * of ConfigMonster entries from four names given by the caller, pairing each name with an integer.
 * The patterns differ in length and mix, but in every list name4 appears exactly once, second to
 * last, and a name3 entry comes last. Instance lazily creates one shared builder. The methods keep
 * no state, so repeated calls return independent lists that the caller may change.
 */
using System.Collections.Generic;

public class BuildNormalLevelManager
{
    private static BuildNormalLevelManager _buildNormalLevelManager;

    public static BuildNormalLevelManager Instance
    {
        get
        {
            if (_buildNormalLevelManager == null)
            {
                _buildNormalLevelManager = new BuildNormalLevelManager();
            }

            return _buildNormalLevelManager;
        }
    }

    /**层数11~20**/
    public List<ConfigMonster> BuildLevelStyle1(string name1, string name2, string name3,string name4)
    {
        List<ConfigMonster> configMonsterArr = new List<ConfigMonster>
        {
            new ConfigMonster(name1,1), new ConfigMonster(name1,1), new ConfigMonster(name1,1), new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,2),//10
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name2,2),
            new ConfigMonster(name2,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name2,3),
            new ConfigMonster(name2,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name4,4),
            new ConfigMonster(name3,3)
        };
        return configMonsterArr;
    }

    /**层数21~24**/
    public List<ConfigMonster> BuildLevelStyle2(string name1, string name2, string name3, string name4)
    {
        List<ConfigMonster> configMonsterArr = new List<ConfigMonster>
        {
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name4,4),
            new ConfigMonster(name3,3)
        };
        return configMonsterArr;
    }

       /// <summary>
       /// Uses the same 12-entry order of names as BuildLevelStyle2; only some of the paired
       /// integers differ, so both have the same length and name4 position.
       /// </summary>
       public List<ConfigMonster> BuildLevelStyle3(string name1, string name2, string name3, string name4)
    {
        List<ConfigMonster> configMonsterArr = new List<ConfigMonster>
        {
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,2),
            new ConfigMonster(name2,2),
            new ConfigMonster(name3,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name4,4),
            new ConfigMonster(name3,3)
        };
        return configMonsterArr;
    }
    /**层数25~31**/
    public List<ConfigMonster> BuildLevelStyle4(string name1, string name2, string name3, string name4)
    {
        List<ConfigMonster> configMonsterArr = new List<ConfigMonster>
        {
            new ConfigMonster(name1,1), new ConfigMonster(name1,1), new ConfigMonster(name1,1), new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name1,1),
            new ConfigMonster(name2,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name2,3),
            new ConfigMonster(name2,2),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name3,3),
            new ConfigMonster(name4,4),
            new ConfigMonster(name3,3)
        };
        return configMonsterArr;
    }
}
