/*
 * Wraps one material as JSON text. GetMaterial parses the text on its first call and caches the
 * result, and RePack serializes the cached object back into text.
 */
using UnityEngine;
using LitJson;

public class ConfigMaterialContainer
{
    private ConfigMaterial material;

    public ConfigMaterialContainer() { }
    /// <summary>
    /// Built from an object, the text stays null until RePack runs.
    /// </summary>
    public ConfigMaterialContainer (ConfigMaterial configMat){
        material = configMat;
    }

    public string text {get;set;}

    public ConfigMaterial GetMaterial ()
    {
        if (material == null)
            material = JsonMapper.ToObject<ConfigMaterial> (text);

        return material;
    }

    public void RePack()
    {
        if(material != null)
        {
            this.text = JsonMapper.ToJson(material);
        }
    }

}
