/*
 * Serializable save record: config version, language (English by default) and raw config JSON.
 */
using Newtonsoft.Json.Linq;

[System.Serializable]
public class LocalSaveData
{
    public float ConfigVersion;
    public string CurrentLanguage = "English";
    public JObject MainConfigData = new JObject();
}
