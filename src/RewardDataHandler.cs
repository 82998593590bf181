/*
 * Reward lists come from the "config" section of reward.json and calculation rules from the
 * "config" section of rewardCalculation.json, both keyed by reward id as a string.
 * CalculateRewardList deep-copies a configured list, looks up the rule for the same id, and passes
 * the copy and the caller's parameters to the method that matches the rule's "type". The
 * hero-piece lookups walk a reward list and ask ObjectDataHandler for each entry's UI config to
 * find the first piece.
 */
using System.Collections.Generic;

/// <summary>
/// Reads reward lists from reward config and dispatches on the calculation type found in
/// rewardCalculation.json.
/// </summary>
internal sealed class RewardDataHandler : DataHandler<RewardDataHandler, Dictionary<string, object>> {

    /// <summary>
    /// Notification name for reward popups; ResourceDataHandler posts it with a localized title as
    /// the second argument and the reward list as the payload.
    /// </summary>
    public const string RewardClaimNotification = "RewardClaimNotification";

    /// <summary>
    /// This and the next five strings are the values that CalculateRewardList compares with the
    /// "type" field of a calculation entry.
    /// </summary>
    public const string RewardCalculateByScore = "score";
    
    public const string RewardCalculateByWin = "win";
    
    public const string RewardCalculateByLose = "lose";

    public const string RewardCalculateByProbability = "probability";

    public const string RewardCalculateByHealth = "health";

    public const string RewardCalculateByStage = "stage";

    public const string RewardTypeNormal = "normal";
    
    public const string RewardTypeStartReward = "startReward";
    
    public const string RewardTypeKillReward = "killReward";

    /// <summary>
    /// Entries in its "config" section are keyed by reward id string and carry the "type" string
    /// used for dispatch.
    /// </summary>
    private Dictionary<string, object> _rewardCalculationConfig;

    public RewardDataHandler() {
        // GetRewardConfig reads the "config" section of this file; each reward entry there holds a
        // "list" of key/count items.
        _configRelativeURL = "reward.json";
        LoadConfig();
    }

    /// <summary>
    /// The calculation table is loaded on its own alongside the main reward config.
    /// </summary>
    protected override void OnLoadConfig() {
		_rewardCalculationConfig = LoadConfig<Dictionary<string, object>>("rewardCalculation.json");
    }

    /// <summary>
    /// The id is turned into its decimal string, so reward 12 is looked up under the key "12".
    /// </summary>
    public Dictionary<string, object> GetRewardConfig(int rewardId) {
        return DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "config"), rewardId.ToString());
    }

    public Dictionary<string, object> GetCalculateConfig(int rewardId) {
        return DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_rewardCalculationConfig, "config"), rewardId.ToString());
    }

    /// <summary>
    /// All merge rules come from ObjectDataHandler.MergeObjectList; this class adds none of its
    /// own.
    /// </summary>
    public List<object> MergeRewardList(List<object> rewards1, List<object> rewards2) {
        return DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.MergeObjectList(
            rewards1, rewards2);
    }

    /// <summary>
    /// The config is deep-copied, so callers may change the returned list without touching the
    /// cached config. A reward with no calculation entry returns its configured list unchanged; an
    /// unknown type returns null.
    /// </summary>
    public List<object> CalculateRewardList(int rewardId, Dictionary<string, object> parameters) {
        // The copy is made before the calculation lookup, so every path, including the early
        // return, hands out the copied list.
        Dictionary<string, object> rewardConfig = DictionaryConvert.deepCopy(GetRewardConfig(rewardId));
        Dictionary<string, object> calculateConfig = GetCalculateConfig(rewardId);
        List<object> rewardList = DictionaryConvert.listValue(rewardConfig, "list");
        if (calculateConfig == null) {
            return rewardList;
        }
        // string.Equals is ordinal and case-sensitive, so a type written as "Score" matches no
        // branch and the method returns null.
        string type = DictionaryConvert.stringValue(calculateConfig, "type");
        // type must be present, because Equals on a null string would throw.
        if (type.Equals(RewardCalculateByScore)) {
            return CalculateRewardByScore(rewardList, parameters);
        }
        else if (type.Equals(RewardCalculateByWin)) {
            return CalculateRewardByWin(rewardList, parameters);
        }
        else if (type.Equals(RewardCalculateByLose)) {
            return CalculateRewardByLose(rewardList, parameters);
        }
        else if (type.Equals(RewardCalculateByProbability)) {
            return CalculateRewardByProbability(rewardList, parameters);
        }
        else if (type.Equals(RewardCalculateByHealth)) {
            return CalculateRewardByHealth(rewardList, parameters);
        }
        else if (type.Equals(RewardCalculateByStage)) {
            return CalculateRewardByStage(rewardList, parameters);
        }
        return null;
    }

    public List<object> CalculateRewardByScore(List<object> rewardList, Dictionary<string, object> parameters) {
        return null;
    }

    public List<object> CalculateRewardByWin(List<object> rewardList, Dictionary<string, object> parameters) {
        return null;
    }

    public List<object> CalculateRewardByLose(List<object> rewardList, Dictionary<string, object> parameters) {
        return null;
    }

    public List<object> CalculateRewardByProbability(List<object> rewardList, Dictionary<string, object> parameters) {
        return null;
    }
	
	public List<object> CalculateRewardByHealth(List<object> rewardList, Dictionary<string, object> parameters) {
		return null;
	}

    public List<object> CalculateRewardByStage(List<object> rewardList, Dictionary<string, object> parameters) {
        return null;
    }

    /// <summary>
    /// Returns count and fid of the first reward entry whose UI type is "heroPiece". The result is
    /// empty when there is none.
    /// </summary>
    public Dictionary<string, object> GetRewardHeroPice(int rewardId) {
        Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
        // The loop reads rewardList.Count, so the configured reward must have a "list" entry.
        List<object> rewardList = DictionaryConvert.listValue(rewardConfig, "list");

        Dictionary<string, object> returnDict = new Dictionary<string, object>();
        for (int i = 0; i < rewardList.Count; i++) {
            Dictionary<string, object> dataDict = ListConvert.dictionaryValue(rewardList, i);
            string key = DictionaryConvert.stringValue(dataDict, "key");
            int count = DictionaryConvert.intValue(dataDict, "count");
            Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            string imageUrl = DictionaryConvert.stringValue(uiConfig, "url");
            string title = DictionaryConvert.stringValue(uiConfig, "title");
            string tips = DictionaryConvert.stringValue(uiConfig, "tips");
            string type = DictionaryConvert.stringValue(uiConfig, "type");
            string fid = DictionaryConvert.stringValue(uiConfig, "fid");
            // Each entry's UI config must carry a "type", because Equals is called on it. For a
            // list of 100 gold followed by 5 of a hero piece, the gold entry is skipped and the
            // result holds count 5 and that piece's fid.
            if (type.Equals("heroPiece")) {
                returnDict.Add("count", count);
                returnDict.Add("fid", fid);
                // Leaving here keeps Add from throwing on a second match, so any later hero pieces
                // are ignored.
                break;
            }
        }

        return returnDict;
    }

    /// <summary>
    /// Same lookup as GetRewardHeroPice, run on a list the caller supplies instead of a configured
    /// reward id.
    /// </summary>
    public Dictionary<string, object> GetRewardHeroPieceWithList(List<object> rewardList) {
        Dictionary<string, object> returnDict = new Dictionary<string, object>();
        // Entries are read by index through ListConvert, so each element of the supplied list
        // should be a dictionary with "key" and "count".
        for (int i = 0; i < rewardList.Count; i++) {
            Dictionary<string, object> dataDict = ListConvert.dictionaryValue(rewardList, i);
            string key = DictionaryConvert.stringValue(dataDict, "key");
            int count = DictionaryConvert.intValue(dataDict, "count");
            Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            string imageUrl = DictionaryConvert.stringValue(uiConfig, "url");
            string title = DictionaryConvert.stringValue(uiConfig, "title");
            string tips = DictionaryConvert.stringValue(uiConfig, "tips");
            string type = DictionaryConvert.stringValue(uiConfig, "type");
            string fid = DictionaryConvert.stringValue(uiConfig, "fid");
            if (type.Equals("heroPiece")) {
                returnDict.Add("count", count);
                returnDict.Add("fid", fid);
                break;
            }
        }

        return returnDict;
    }
}
