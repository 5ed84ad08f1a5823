/*
 * Describes one material by id, display name, quality, icon and introduction text. It can be built
 * from the constructor or, via the parameterless constructor, from JSON.
 */
using UnityEngine;

public class ConfigMaterial  
{

    public ConfigMaterial() { }
    public ConfigMaterial(string id,string name, int quality, string icon, string introduction) 
    {
        this.id = id;
        this.name = name;
        this.quality = quality;
        this.icon = icon;
        this.introduction = introduction;
    }

    public string id { get; set; }
    public string name { get; set; }
    public int quality { get; set; }
    public string icon { get; set; }
    public string introduction { get; set; }

}
