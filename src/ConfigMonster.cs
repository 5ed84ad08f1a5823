/*
 * Names one monster in a level's configuration together with its quality value.
 */
using UnityEngine;

public class ConfigMonster
{
    public ConfigMonster(string name, int quality)
    {
        this.name = name;
        this.quality = quality;
    }
    public ConfigMonster() { }
    public string name { get; set; }
    public int quality { get; set; }

   
}
