/*
 * Holds one fostering record: the raw server dictionary, the fields parsed from it, and the
 * experience it earns over time. ReloadData stores the dictionary and parses it. ReloadExtraData
 * looks up the local monster instance and friend, adds any of their values the dictionary lacks,
 * and then parses again, so values sent by the server take priority. The experience methods
 * combine the FosterageDataHandler settings Cooldown, Exp, ExpInHour and LimitTime with SettleTime
 * or the start Time.
 */
using System.Collections.Generic;
using UnityEngine;

public class FosterageData
{
    private Dictionary<string, object> _config;
    private Dictionary<string, object> _data;

    private int _friendId;
    private int _instanceId;
    private int _time;
    private int _settleTime;
    private int _slot;

    /// <summary>
    /// Set by ReloadExtraData; null until it runs, or when no matching instance or friend exists
    /// locally.
    /// </summary>
    private MonsterInstanceData _instanceData;
    private FriendData _friendData;

    private string _friendName;
    private int _friendAvatar;
    private int _monsterId;
    private int _grade;
    private int _level;
    private int _exp;

    private bool _hadVIP;

    public FosterageData()
    {
    }

    public Dictionary<string, object> Config
    {
        get {
            return _config;
        }
    }

    public Dictionary<string, object> Data
    {
        get
        {
            return _data;
        }
    }

    public int FriendId
    {
        get
        {
            return _friendId;
        }
    }

    public int InstanceId
    {
        get
        {
            return _instanceId;
        }
    }

    public int Time
    {
        get
        {
            return _time;
        }
    }

    public int SettleTime
    {
        get
        {
            return _settleTime;
        }
        // Also writes into the stored dictionary, which is the caller's own object, so a later
        // Reload keeps the new settle time instead of restoring the old one.
        set {
            _settleTime = value;
            _data["settleTime"] = _settleTime;
        }
    }

    public int Slot
    {
        get
        {
            return _slot;
        }
    }

    public MonsterInstanceData InstanceData
    {
        get
        {
            return _instanceData;
        }
    }

    public FriendData FriendData
    {
        get
        {
            return _friendData;
        }
    }

    public string FriendName
    {
        get
        {
            return _friendName;
        }
    }

    public int FriendAvatar
    {
        get
        {
            return _friendAvatar;
        }
    }

    public int MonsterId
    {
        get
        {
            return _monsterId;
        }
    }

    public int Grade
    {
        get
        {
            return _grade;
        }
    }

    public int Level
    {
        get
        {
            return _level;
        }
    }

    public int Exp
    {
        get
        {
            return _exp;
        }
    }

    public bool HadVIP
    {
        get
        {
            return _hadVIP;
        }
    }

    /// <summary>
    /// True when GetAddExp at the current server time is positive, that is, at least one full
    /// cooldown has passed since the last settle and Exp is positive.
    /// </summary>
    public bool NeedSettle
    {
        get
        {
            int addExp = GetAddExp(NTPManger.Instance.time);
            return addExp > 0;
        }
    }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        _config = config;
    }

    /// <summary>
    /// Stores a reference to the dictionary, not a copy; ReloadExtraData and the SettleTime setter
    /// write into it.
    /// </summary>
    public void ReloadData(Dictionary<string, object> data)
    {
        _data = data;

        Reload();
    }

    private void Reload()
    {
        _friendId = _data.intValue("friendId");
        _instanceId = _data.intValue("instanceId");
        _settleTime = _data.intValue("settleTime");
        _time = _data.intValue("time");
        _slot = _data.intValue("slot");

        _friendName = _data.stringValue("friendName");
        _friendAvatar = _data.intValue("friendAvatar");
        _monsterId = _data.intValue("monsterId");
        _grade = _data.intValue("grade");
        _level = _data.intValue("level");
        _exp = _data.intValue("exp");
    }

    /// <summary>
    /// Needs ReloadData first, because it reads the parsed ids and writes into _data. Keys are
    /// added only when missing, so values the server already sent are never overwritten.
    /// </summary>
    public void ReloadExtraData()
    {
        _instanceData = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterInstanceData(_instanceId);
        if (_instanceData != null)
        {
            object value;
            if (!_data.TryGetValue("monsterId", out value))
            {
                _data.Add("monsterId", _instanceData.monsterData.monsterId);
            }
            if (!_data.TryGetValue("grade", out value))
            {
                _data.Add("grade", _instanceData.grade);
            }
            if (!_data.TryGetValue("level", out value))
            {
                _data.Add("level", _instanceData.level);
            }
            if (!_data.TryGetValue("exp", out value))
            {
                _data.Add("exp", _instanceData.exp);
            }
        }

        _friendData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetFriendById(_friendId);
        if (_friendData != null)
        {
            object value;
            if (!_data.TryGetValue("friendName", out value))
            {
                _data.Add("friendName", _friendData.UserName);
            }
            if (!_data.TryGetValue("friendAvatar", out value))
            {
                _data.Add("friendAvatar", _friendData.Avatar);
            }
        }

        Reload();
    }

    /// <summary>
    /// Experience for the whole cooldown periods since SettleTime. Example: Cooldown 3600, Exp 10
    /// and 7500 seconds elapsed give 2 periods and 20 experience; the leftover 300 seconds earn
    /// nothing.
    /// </summary>
    public int GetAddExp(int timestamp)
    {
        return Mathf.FloorToInt((timestamp - SettleTime) / DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Cooldown) * DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Exp;
    }

    /// <summary>
    /// Like GetAddExp, but also credits the leftover seconds at ExpInHour per 3600 seconds.
    /// Example: Cooldown 3600, Exp 10, ExpInHour 10 and 5400 seconds elapsed give 1 period (10)
    /// plus floor(1800 * 10 / 3600) = 5, for a total of 15.
    /// </summary>
    public int GetSimulateAddExp(int timestamp)
    {
        int hour = Mathf.FloorToInt((timestamp - SettleTime) / DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Cooldown);
        int remaindTime = (timestamp - SettleTime - hour * DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Cooldown);
        return hour * DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Exp + Mathf.FloorToInt(remaindTime * DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.ExpInHour / 3600f);
    }

    /// <summary>
    /// Experience over the whole fostering, counted from the start Time with elapsed time capped at
    /// LimitTime. Example: LimitTime 28800, Cooldown 3600, Exp 10 and 40000 seconds elapsed cap to
    /// 28800, which gives 8 periods and 80 experience.
    /// </summary>
    public int GetTotalAddExp(int timestamp)
    {
        return Mathf.FloorToInt(Mathf.Min(timestamp - Time, DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.LimitTime) / DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Cooldown) * DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Exp;
    }
}
