/*
 * Reads the "config" section of openCG.json. GetPlayConfig returns the "play" list for a type key
 * such as the start, undo, save and ignore constants. GetConfigValue returns any raw value stored
 * under that section.
 */
using System.Collections.Generic;

public class OpenCGDataHandler : DataHandler<OpenCGDataHandler, Dictionary<string, object>>
{
    public const string OpenCGTypeStart = "start";

    public const string OpenCGTypeUndo = "undo";

    public const string OpenCGTypeSave = "save";

    public const string OpenCGTypeIgnore = "ignore";

    public OpenCGDataHandler()
    {
        _configRelativeURL = "openCG.json";
        LoadConfig();
    }

    public List<object> GetPlayConfig(string type)
    {
        Dictionary<string, object> typeConfig = DictionaryConvert.dictionaryValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(_config, "config", null), type, null);

        if (typeConfig != null)
        {
            List<object> playConfig = DictionaryConvert.listValue<string, object>(typeConfig, "play", null);

            // The method never returns null: a missing type and a missing play list both give a
            // new empty list, so callers can iterate the result directly.
            if (playConfig == null)
            {
                playConfig = new List<object>();
            }

            return playConfig;
        }

        return new List<object>();
    }

    public object GetConfigValue(string key)
    {
        Dictionary<string, object> config = DictionaryConvert.dictionaryValue<string, object>(_config, "config", null);

        return DictionaryConvert.objectValue<string, object>(config, key, null);
    }
}
