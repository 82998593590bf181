/*
 * Keeps one battle progress record per key in the user data table, each a dictionary with
 * battleCount, stageLevel, stageWave and stage, and writes it back through SaveUserData after each
 * change. getStageProgress creates and saves a zeroed record the first time a key is asked for.
 * saveStageProgress overwrites the count and stage but only raises the stored level and wave.
 * addBattleCount joins the two under a key built by getBattleProgressKey.
 */
using System.Collections.Generic;

internal sealed class BattleProgressDataHandler : DataHandler<BattleProgressDataHandler, Dictionary<string, object>>
{
    public BattleProgressDataHandler()
        : base()
    {
        _configRelativeURL = "battleProgress.json";

        _tableName = "battleProgress";

        LoadConfig();

        LoadUserData();
    }
    public void saveStageProgress(Dictionary<string, object> parameters)
    {
        int stageLevel = DictionaryConvert.intValue(parameters, "stageLevel", 0);

        int stageWave = DictionaryConvert.intValue(parameters, "stageWave", 0);

        int stage = DictionaryConvert.intValue(parameters, "stage", 0);

        int battleCount = DictionaryConvert.intValue(parameters, "battleCount", 0);

        string stageType = DictionaryConvert.stringValue(parameters, "stageType");

        Dictionary<string, object> stageProgress = DictionaryConvert.dictionaryValue(_userData, stageType, null);

        if (stageProgress == null)
        {
            stageProgress = new Dictionary<string, object>();

            stageProgress["battleCount"] = 0;

            stageProgress["stageLevel"] = 0;

            stageProgress["stageWave"] = 0;

            stageProgress["stage"] = 0;

            _userData[stageType] = stageProgress;
        }

        // battleCount and stage are always overwritten with the incoming values, while level and
        // wave below are only raised.
        stageProgress["battleCount"] = battleCount;

        stageProgress["stage"] = stage;

        int currentMaxLevel = DictionaryConvert.intValue(stageProgress, "stageLevel", 0);

        int currentMaxWave = DictionaryConvert.intValue(stageProgress, "stageWave", 0);

        // Level and wave are kept as a best pair: a higher level replaces both, even with a lower
        // wave; an equal level only raises the wave. With 3/5 stored, input 4/1 stores 4/1, input
        // 3/7 stores 3/7 and input 2/9 changes nothing.
        if (stageLevel > currentMaxLevel)
        {
            stageProgress["stageLevel"] = stageLevel;

            stageProgress["stageWave"] = stageWave;
        }
        else if (stageLevel == currentMaxLevel)
        {
            if (stageWave > currentMaxWave)
            {
                stageProgress["stageWave"] = stageWave;
            }
        }

        SaveUserData();
    }

    public Dictionary<string, object> getStageProgress(string stageType)
    {
        // A null type reads the "normal" record.
        if (stageType == null)
        {
            stageType = "normal";
        }

        Dictionary<string, object> stageProgress = DictionaryConvert.dictionaryValue(_userData, stageType, null);

        if (stageProgress == null)
        {
            stageProgress = new Dictionary<string, object>();

            stageProgress["battleCount"] = 0;

            stageProgress["stageLevel"] = 0;

            stageProgress["stageWave"] = 0;

            stageProgress["stage"] = 0;

            _userData[stageType] = stageProgress;

            SaveUserData();
        }

        return stageProgress;
    }

    public Dictionary<string, object> addBattleCount(int count, string stageType, int stageId, string stageSubType)
    {
        string battleProgressKey = getBattleProgressKey(stageType, stageId);

        for (int i = 0; i < count; i++)
        {
            // Each pass reads the record again, puts the key in stageType so saveStageProgress
            // writes to the same record, adds one to battleCount and saves. Count N therefore
            // means N saves, and a count of zero or less leaves the count unchanged.
            Dictionary<string, object> progress = getStageProgress(battleProgressKey);

            progress["stageType"] = battleProgressKey;

            progress["battleCount"] = (int)progress["battleCount"] + 1;

            saveStageProgress(progress);
        }

        return getStageProgress(battleProgressKey);
    }

    public string getBattleProgressKey(string stageType, int stageId)
    {
        // The type and id are joined with no separator, so ("elite", 12) gives
        // "BattleProgresselite12".
        return "BattleProgress" + stageType + stageId;
    }

}
