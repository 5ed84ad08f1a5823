/*
 * Wraps one normal level as JSON text. GetLevel parses and caches it, and RePack serializes the
 * cached level back into text.
 */
using UnityEngine;
using LitJson;

public class ConfigNormalLevelContainer
{
    private ConfigNormalLevel level;

    public ConfigNormalLevelContainer() { }
    /// <summary>
    /// Built from an object, the text stays null until RePack runs.
    /// </summary>
    public ConfigNormalLevelContainer(ConfigNormalLevel level)
    {
        this.level = level;
    }

    public string text {get; set;}

    public ConfigNormalLevel GetLevel()
    {
        if (level == null)
            level = JsonMapper.ToObject<ConfigNormalLevel>(text);

        return level;
    }

    public void RePack()
    {
        if(level != null)
        {
            this.text = JsonMapper.ToJson(level);
        }
    }
}
