/*
 * Holds material configuration as two JSON strings, an id order list and a map of material
 * containers, each parsed lazily on first access and cached. The setters replace the cached
 * objects. RePack writes them back, repacking every container before the map is serialized so each
 * container's text is current.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class ConfigMatInfo
{
    public string order { get; set; }

    private List<string> id_order { get; set; }
    public string mats { get; set; }
    private Dictionary<string,ConfigMaterialContainer> config_mats { get; set; }

    public ConfigMatInfo ()
    {
    }

    // 读取id顺序
    public List<string> GetIdOrder()
    {
        if (id_order == null)
            id_order = JsonMapper.ToObject<List<string>> (this.order);

        return id_order;
    }

    public void SetIdOrder(List<string> orders)
    {
        id_order = orders;
    }

    // 读取配置
    public Dictionary<string, ConfigMaterialContainer> GetConfigMats ()
    {
        if (config_mats == null)
            config_mats = JsonMapper.ToObject<Dictionary<string, ConfigMaterialContainer>> (this.mats);

        return config_mats;
    }

    public void SetConfigMats (Dictionary<string, ConfigMaterialContainer> dic)
    {
        config_mats = dic;
    }

    /// <summary>
    /// Skips any part that was never parsed or set, so its original string survives unchanged.
    /// </summary>
    public void RePack()
    {
        if(id_order != null)
        {
            this.order = JsonMapper.ToJson(id_order);
        }
        if(config_mats != null)
        {
            foreach(var pair in config_mats)
            {
                pair.Value.RePack();
            }
            this.mats = JsonMapper.ToJson(config_mats);
        }
    }
}
