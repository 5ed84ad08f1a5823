/*
 * Holds the normal-level configuration as two JSON strings, an id order list and a map of level
 * containers, and parses each lazily on first access. The setters replace the parsed objects.
 * RePack serializes them back, repacking each container first so its text is current before the
 * map is written.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class ConfigAllNormalLevelInfo
{
    public string order { get; set; }
    public string levels { get; set; }

    // 直接读取后的结果，索引
    private List<string> id_order;

    // 直接读取后的结果
    private Dictionary<string, ConfigNormalLevelContainer> config_levels;

    public ConfigAllNormalLevelInfo ()
    {
    }

    // 读取id顺序
    public List<string> GetIdOrder()
    {
        // Parsed once and cached; a later change to order is not seen while id_order is set.
        if (id_order == null)
            id_order = JsonMapper.ToObject<List<string>> (this.order);

        return id_order;
    }

    public void SetIdOrder(List<string> orders)
    {
        id_order = orders;
    }

    // 读取配置
    public Dictionary<string, ConfigNormalLevelContainer> GetConfigLevels ()
    {
        if (config_levels == null)
            config_levels = JsonMapper.ToObject<Dictionary<string, ConfigNormalLevelContainer>> (this.levels);

        return config_levels;
    }

    public void SetConfigLevels (Dictionary<string, ConfigNormalLevelContainer> dic)
    {
        config_levels = dic;
    }

    /// <summary>
    /// Only parts that were parsed or set are written back; an untouched string stays as it was.
    /// </summary>
    public void RePack()
    {
        if(id_order != null)
        {
            this.order = JsonMapper.ToJson(id_order);
        }
        if(config_levels != null)
        {
            foreach(var pair in config_levels)
            {
                pair.Value.RePack();
            }

            this.levels = JsonMapper.ToJson(config_levels);
        }
    }
}
