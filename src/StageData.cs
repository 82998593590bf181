/*
 * Holds one stage's identifiers, its type strings and its raw config dictionaries. The enemy
 * accessors read the "robotIndex" list out of config, so config must be set before they are used.
 */
using System.Collections.Generic;

public class StageData
{
    public Dictionary <string, object> config;
    public int chapterId;
    public int groupId;
    public int stageId;
    public string stageName;
    public string stageType;
    public string stageSubType;
    public List<object> roomConfig;
    public Dictionary<string, object> reviveObj;
    public Dictionary<string, object> redefineObj;
    public Dictionary<string, object> fuelObj;
    public int eventId;
    public int eventLevel;

    string guideStageTitle
    {
        get
        {
            // Always returns null.
            return null;
        }
    }
    public List<object> EnemyList
    {
        get
        {
            return config.listValue<string, object>("robotIndex");
        }
    }
    public int FirstEnemy
    {
        get
        {
            // Reads the element at index 0 of the "robotIndex" list as an int.
            return EnemyList.intValue<object>(0);
        }
    }
}
