/*
 * Root of the configuration data. It keeps the normal levels both as a JSON string and as a lazily
 * parsed object. RePack first repacks the nested levels so their strings are current, then
 * serializes the whole object into normal_levels_content.
 */
using UnityEngine;
using LitJson;

public class ConfigData
{
    // 普通关卡
    public string normal_levels_content { get; set; }
    private ConfigAllNormalLevelInfo normal_levels { get; set; }
    // 普通关卡
    public ConfigAllNormalLevelInfo GetAllNormalLevels ()
    {
        if (normal_levels == null)
            normal_levels = JsonMapper.ToObject<ConfigAllNormalLevelInfo> (normal_levels_content);

        return normal_levels;
    }

    public void SetNormalLevels(ConfigAllNormalLevelInfo dic)
    {
        normal_levels = dic;
    }

    public void RePack()
    {
        if (normal_levels != null)
        {
            this.normal_levels.RePack();
            normal_levels_content = JsonMapper.ToJson(normal_levels);
        }
    }


}
