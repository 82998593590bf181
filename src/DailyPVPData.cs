/*
 * Keeps the client-side state of a ten-player daily PVP round: the match slots, the ranked battle
 * list, a forward-only status, the round's start time and end timer, and reward lookup. Server
 * payloads enter through ReloadMatchData and ReloadBattleData, which store the raw lists and mark
 * them dirty. GetBattleList then lazily rebuilds the list, merges the local best score and
 * re-ranks it, and GetBattleData, GetBattleDataByRank, Rank and GetBattleResult all read through
 * it. Reload must run first because it creates the pooled slot objects the other methods reuse.
 * Reload, CancelMatch and ClaimMatchReward write the status field directly, which is the only way
 * it can move backwards.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using FairyGUI;

public class DailyPVPData
{
    /// <summary>
    /// Number of pooled match and battle slots; also the rank GetLastBattleRank reports when no
    /// earlier rank list exists.
    /// </summary>
    private static readonly int MatchCount = 10;

    private float _statusTimeStamp = 0f;

    private List<DailyPVPMatchData> _matchList;
    private List<DailyPVPBattleData> _battleList;

    /// <summary>
    /// User ids from the server's fillRobotId list; when the current user is among them,
    /// GetRewardList uses the fill reward table.
    /// </summary>
    private List<object> _fillUserIds;

    private DailyPVPDataStatus _status;
    public float StatusTimeStamp
    {
        get
        {
            return _statusTimeStamp;
        }
        set
        {
            _statusTimeStamp = value;
        }
    }
    public DailyPVPDataStatus Status
    {
        get
        {
            return _status;
        }
        // Forward-only: a value not above the current one, compared as enum values, is ignored, so
        // a repeated or stale status cannot move the round back.
        private set
        {
            if (_status < value)
            {
                _status = value;
            }
        }
    }

    private int _battleId;
    private int _stageId;
    private int _areaId;
    private int _startTime;
    private int _matchTime;
    private int _matchingTime;
    private List<object> _lastRankList;
    private List<object> _rankList;
    /// <summary>
    /// Set when a new rankList arrives; GetBattleList clears it after copying that list into the
    /// battle slots.
    /// </summary>
    private bool _rankListDirty;
    /// <summary>
    /// Best local score this round; set to -1 by Reload and ClaimMatchReward, so any score of zero
    /// or more is accepted.
    /// </summary>
    private int _maxScore;
    private bool _maxScoreDirty;
    private int _rewardId;
    private Dictionary<string, object> _rewards;

    private Dictionary<string, object> _modeConfig;
    public Dictionary<string, object> ModeConfig
    {
        get
        {
            return _modeConfig;
        }
    }

    private Dictionary<string, object> _rankConfig;
    public Dictionary<string, object> RankConfig
    {
        get
        {
            return _rankConfig;
        }
    }
    public int MatchTime
    {
        get
        {
            // Re-read from the mode config on every access; closeTime is the round length added to
            // StartTime.
            _matchTime = ModeConfig.dictionaryValue("times").intValue("closeTime");
            return _matchTime;
        }
    }
    public int MatchingTime
    {
        get
        {
            return _matchingTime;
        }
        set
        {
            _matchingTime = value;
        }
    }
    public int StartTime
    {
        get
        {
            return _startTime;
        }
        // Besides storing the start time, schedules EndMatch for when start plus MatchTime is
        // reached. Example: start 1000, MatchTime 600 and server time 1300 give t = 300, so
        // EndMatch fires once after 300 seconds. Any pending EndMatch timer is removed first so
        // that only one stays. If the end has already passed, EndMatch runs at once.
        protected set
        {
            _startTime = value;

            int t = _startTime + MatchTime - NTPManger.Instance.time;
            if (t > 0)
            {
                Timers.inst.Remove(EndMatch);
                Timers.inst.Add(t, 1, EndMatch);
            }
            else
            {
                EndMatch(null);
            }
        }
    }
    public int RemainingTime
    {
        get
        {
            // Seconds until the round closes, using the same formula as the StartTime setter,
            // clamped so an overdue round reads 0.
            int t = _startTime + MatchTime - NTPManger.Instance.time;
            return Mathf.Max(0, t);
        }
    }
    public int MaxScore
    {
        get
        {
            return _maxScore;
        }
        // Only raises the score and ignores lower or equal values; the dirty flag makes the next
        // GetBattleList copy it into the player's row.
        set
        {
            if (_maxScore >= value)
            {
                return;
            }

            _maxScore = value;
            _maxScoreDirty = true;
        }
    }
    public int Rank
    {
        get
        {
            // Goes through GetBattleList, so reading Rank may re-sort the list; 0 means the
            // current user has no row.
            DailyPVPBattleData battleData = GetBattleData(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId());
            if (battleData == null)
            {
                return 0;
            }
            return battleData.Rank;
        }
    }

    public int StageId
    {
        get {
            return _stageId;
        } 
    }
    
    public int AreaId
    {
        get {
            return _areaId;
        }
    }

    public int BattleId
    {
        get
        {
            return _battleId;
        }
    }

    /// <summary>
    /// Recreates both pools with MatchCount empty entries and resets score and status; other
    /// methods index these lists, so this must run before them.
    /// </summary>
    public void Reload()
    {
        _matchList = new List<DailyPVPMatchData>();
        _battleList = new List<DailyPVPBattleData>();
        for (int i = 0; i < MatchCount; i++)
        {
            DailyPVPMatchData matchData = new DailyPVPMatchData();
            _matchList.Add(matchData);

            DailyPVPBattleData battleData = new DailyPVPBattleData();
            _battleList.Add(battleData);
        }
        _maxScore = -1;
        _status = DailyPVPDataStatus.None;
    }

    public void ReloadMatchData(List<object> matchList)
    {
        // The first match payload moves a fresh round from None to Matching.
        if (_status == DailyPVPDataStatus.None)
        {
            Status = DailyPVPDataStatus.Matching;
        }

        // An empty payload leaves the previous slots as they are.
        if (matchList.Count <= 0)
        {
            return;
        }

        // Fills slots in order and resets slots past the payload's length with null; payload
        // entries beyond MatchCount are ignored.
        for (int i = 0; i < _matchList.Count; i++)
        {
            DailyPVPMatchData matchData = _matchList[i];
            if (i < matchList.Count)
            {
                matchData.ReloadData(matchList.dictionaryValue(i));
            }
            else
            {
                matchData.ReloadData(null);
            }
        }
    }
    public bool IsFillUser(int userId)
    {
        if (_fillUserIds == null)
        {
            return false;
        }
        return _fillUserIds.containsInt(userId);
    }
    /// <summary>
    /// Returns a reordered copy of the slot list with the current user first; if no slot holds the
    /// user, the copy's first entry is reloaded with just the user's id so the user is still shown
    /// first.
    /// </summary>
    public List<DailyPVPMatchData> GetMatchList()
    {
        int userId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
        DailyPVPMatchData myselfMatchData = null;
        foreach (DailyPVPMatchData matchData in _matchList)
        {
            if (userId == matchData.UserId)
            {
                myselfMatchData = matchData;
                break;
            }
        }

        List<DailyPVPMatchData> copyList = _matchList.copy();
        if (myselfMatchData == null)
        {
            myselfMatchData = copyList[0];
            myselfMatchData.ReloadData(new Dictionary<string, object>() { { "userId", userId } });
        }
        else
        {
            copyList.Remove(myselfMatchData);
            copyList.Insert(0, myselfMatchData);
        }
        
        return copyList;
    }
    /// <summary>
    /// Writes the field directly because the Status setter never goes back to None.
    /// </summary>
    public void CancelMatch()
    {
        _status = DailyPVPDataStatus.None;
    }

    /// <summary>
    /// Keeps the current rank list as the previous one before a new list replaces it;
    /// GetLastBattleRank reads it.
    /// </summary>
    public void SaveLastRankList()
    {
        _lastRankList = _rankList;
    }

    public void ReloadBattleData(Dictionary<string, object> data)
    {
        // Battle data arriving while the status is Matching moves it to Playing.
        if (_status == DailyPVPDataStatus.Matching)
        {
            Status = DailyPVPDataStatus.Playing;
        }

        // Each key is optional, and absent keys keep their old values, so partial payloads only
        // update what they carry.
        if (data.ContainsKey("battleId"))
        {
            _battleId = data.intValue("battleId");
        }
        if (data.ContainsKey("stageId"))
        {
            _stageId = data.intValue("stageId");
        }
        if (data.ContainsKey("areaId"))
        {
            _areaId = data.intValue("areaId");
        }
        if (data.ContainsKey("rankList"))
        {
            SaveLastRankList();

            _rankList = data.listValue("rankList");
            _rankListDirty = true;

            // On the first rank list there is no previous one, so it becomes a copy of the new
            // list and lastRank then equals the current rank.
            if (_lastRankList == null)
            {
                _lastRankList = _rankList.copy();
            }
        }
        if (data.ContainsKey("fillRobotId"))
        {
            _fillUserIds = data.listValue("fillRobotId");
        }
        if (data.ContainsKey("status"))
        {
            // Server statuses go through the forward-only setter, so one that is not ahead of the
            // local status is ignored.
            DailyPVPServerStatus serverStatus = (DailyPVPServerStatus)data.intValue("status");
            if (serverStatus == DailyPVPServerStatus.Playing)
            {
                Status = DailyPVPDataStatus.Playing;
            }
            else if (serverStatus == DailyPVPServerStatus.Ending)
            {
                Status = DailyPVPDataStatus.Ending;
            }
            else if (serverStatus == DailyPVPServerStatus.Ended)
            {
                Status = DailyPVPDataStatus.Ended;
            }
        }
        // Comes after the status step: if the round has already run out, StartTime calls EndMatch
        // at once, and EndMatch only moves Playing to Ending, so the status from this same payload
        // must already be applied.
        if (data.ContainsKey("time"))
        {
            StartTime = data.intValue("time");
        }
    }

    /// <summary>
    /// Rebuilds the ranked list only when needed; with nothing dirty it returns the list as last
    /// sorted.
    /// </summary>
    public List<DailyPVPBattleData> GetBattleList()
    {
        if (!_rankListDirty && !_maxScoreDirty)
        {
            return _battleList;
        }

        if (_rankListDirty)
        {
            for (int i = 0; i < _battleList.Count; i++)
            {
                DailyPVPBattleData battleData = _battleList[i];
                if (i < _rankList.Count)
                {
                    battleData.ReloadData(_rankList.dictionaryValue(i));
                }
                else
                {
                    battleData.ReloadData(null);
                }
            }
            _rankListDirty = false;
        }

        int userId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
        DailyPVPBattleData myselfBattleData = null;
        foreach (DailyPVPBattleData  battleData in _battleList)
        {
            if (battleData.UserId == userId)
            {
                myselfBattleData = battleData;
                break;
            }
        }

        // The player's row keeps the higher of the server score and the local best score.
        if (myselfBattleData != null)
        {
            myselfBattleData.Score = Mathf.Max(_maxScore, myselfBattleData.Score);
        }
        _maxScoreDirty = false;

        // Sorts by score, highest first; on equal scores the current user goes after the other
        // player, so a tie ranks the user lower. Example: user 50, other 50, third 30 gives other
        // 1, user 2, third 3. Ties between two other players have no fixed order, since List.Sort
        // is unstable.
        _battleList.Sort((x, y) =>
        {
            int score = y.Score.CompareTo(x.Score);
            if (score != 0)
            {
                return score;
            }

            if (x.UserId == userId)
            {
                return 1;
            }
            if (y.UserId == userId)
            {
                return -1;
            }
            return 0;
        });
        // Ranks 1 to MatchCount are rewritten after every rebuild, empty slots included.
        for (int i = 0; i < _battleList.Count; i++)
        {
            DailyPVPBattleData battleData = _battleList[i];
            battleData.Rank = i + 1;
        }

        return _battleList;
    }

    public List<object> GetRewardList(int rank)
    {
        List<object> rewards = RankConfig.listValue("rankRewards");

        if (IsFillUser(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId()))
        {
            // Fill users read the separate fillRankRewards table.
            rewards = RankConfig.listValue("fillRankRewards");
        }

        // Clamps rank - 1 into the table: rank 0 or below maps to the first entry and a rank past
        // the end maps to the last. Example: rank 12 with 10 entries gives index 9.
        int rewardId = rewards.intValue(Mathf.Min(Mathf.Max(0, rank - 1), rewards.Count - 1));
        return DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId).listValue("list");
    }

    /// <summary>
    /// Timer callback scheduled by the StartTime setter; only a round in Playing moves to Ending.
    /// </summary>
    protected void EndMatch(object param)
    {
        if (_status == DailyPVPDataStatus.Playing)
        {
            Status = DailyPVPDataStatus.Ending;
        }
    }
    /// <summary>
    /// Refreshes through GetBattleList before searching; returns null if the user has no row.
    /// </summary>
    public DailyPVPBattleData GetBattleData(int userId)
    {
        List<DailyPVPBattleData> battleList = GetBattleList();
        foreach (DailyPVPBattleData battleData in battleList)
        {
            if (battleData.UserId == userId)
            {
                return battleData;
            }
        }

        return null;
    }
    public int GetLastBattleRank(int userId)
    {
        if (_lastRankList == null || _lastRankList.Count <= 0)
        {
            // With no previous list the user counts as last, rank MatchCount (10).
            return MatchCount;
        }

        List<object> copyList = _lastRankList.copy();
        // Uses the same ordering as GetBattleList, including putting the user after equal scores,
        // so the old and new ranks can be compared.
        copyList.Sort((x, y) => 
        {
            Dictionary<string, object> dataOfX = x.toDictionary();
            Dictionary<string, object> dataOfY = y.toDictionary();

            int score = dataOfY.intValue("score").CompareTo(dataOfX.intValue("score"));
            if (score != 0)
            {
                return score;
            }

            if (dataOfX.intValue("userId") == userId)
            {
                return 1;
            }
            if (dataOfY.intValue("userId") == userId)
            {
                return -1;
            }
            return 0;
        });

        // Stays 0 if the user is not in the previous list.
        int rank = 0;
        for (int i = 0; i < copyList.Count; i++) 
        {
            Dictionary<string, object> data = copyList[i].toDictionary();
            if (data.intValue("userId") == userId)
            {
                rank = i + 1;
                break;
            }
        }

        return rank;
    }
    public DailyPVPBattleData GetBattleDataByRank(int rank)
    {
        List<DailyPVPBattleData> battleList = GetBattleList();
        foreach (DailyPVPBattleData battleData in battleList)
        {
            if (battleData.Rank == rank)
            {
                return battleData;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds the result payload: the user's previous and current rank plus the whole refreshed
    /// list as plain data. lastRank comes from the list saved before the latest rankList, so the
    /// two ranks show the movement across that update.
    /// </summary>
    public Dictionary<string, object> GetBattleResult()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();

        int userId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
        DailyPVPBattleData myselfBattleData = GetBattleData(userId);
        int lastRank = GetLastBattleRank(userId);
        result.Add("myself", new Dictionary<string, object>() { { "lastRank", lastRank }, { "rank", myselfBattleData.Rank } });

        List<DailyPVPBattleData> battleList = GetBattleList();
        List<object> battleListData = new List<object>();
        foreach (DailyPVPBattleData battleData in battleList)
        {
            battleListData.Add(battleData.GetData());
        }
        result.Add("rankList", battleListData);

        return result;
    }
    /// <summary>
    /// Ends the round by resetting status, battle id, timestamp and best score directly, bypassing
    /// the forward-only setter; the slot and rank lists stay as they are.
    /// </summary>
    public void ClaimMatchReward()
    {
        CleanBattleCache();

        _status = DailyPVPDataStatus.None;
        _battleId = 0;
        _statusTimeStamp = 0f;
        _maxScore = -1;
    }

    public void CleanBattleCache()
    {
    }
}
