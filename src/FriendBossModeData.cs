/*
 * Holds the local player's friend boss record, which Reload loads from a dictionary, and answers
 * status and reward queries from it. Status combines the area's unlock state, the NTP clock
 * compared with the record's CloseTime, and the area's CanOpen flag. Reward lists come from area
 * configuration: the record's AreaId picks the area when the record has data, and the current area
 * is used otherwise. Most members dereference _friendBossOfMine, so Reload has to run before them.
 */
using System.Collections.Generic;

/// <summary>
/// Friend boss event state for the local player, with rewards taken from area configuration.
/// </summary>
public class FriendBossModeData
{
    /// <summary>
    /// Null until Reload assigns it. Each reload replaces it rather than updating it.
    /// </summary>
    private FriendBossData _friendBossOfMine;

    public FriendBossModeData()
    {
    }

    public int CloseTime
    {
        get
        {
            return _friendBossOfMine.CloseTime;
        }
    }
    public bool IsFree
    {
        get
        {
            return _friendBossOfMine.IsFree;
        }
    }

    /// <summary>
    /// Closed once the current time reaches CloseTime. Reload must have been called first, since
    /// this reads _friendBossOfMine.
    /// </summary>
    public bool Closed
    {
        get
        {
            // A close time strictly later than the NTP time means the event is still running. For
            // example, CloseTime 1000 with time 900 is open, while time 1000 already counts as
            // closed.
            bool isTimeout = CloseTime > NTPManger.Instance.time;
            return !isTimeout;
        }
    }
    public bool CanOpen
    {
        get
        {
            // Reads only the current area's configuration and never touches the loaded boss
            // record, so it works before Reload.
            AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
            bool want = areaData.GetCanOpen("friendBoss");
            return want;
        }
    }

    public FriendBossData FriendBossOfMine
    {
        get
        {
            return _friendBossOfMine;
        }
    }

    /// <summary>
    /// Checks in order: mode not unlocked gives None, still inside the close time gives Opened,
    /// then CanOpen, then the boss data's own Closed flag, and otherwise Cooldown.
    /// </summary>
    public FriendBossModeStatus Status
    {
        get
        {
            AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
            if (areaData.HasUnlockMode("friendBoss") != UnlockStatus.Unlocked)
            {
                return FriendBossModeStatus.None;
            }

            // Despite its name, true here means the close time has not yet passed.
            bool isTimeout = !Closed;
            if (isTimeout)
            {
                return FriendBossModeStatus.Opened;
            }

            bool want = CanOpen;
            if (want)
            {
                return FriendBossModeStatus.CanOpen;
            }

            // This is the record's own Closed flag, separate from this class's time-based Closed.
            // It is reached only when time has run out and the area cannot open a new boss.
            if (!_friendBossOfMine.Closed)
            {
                return FriendBossModeStatus.Opened;
            }
            
            return FriendBossModeStatus.Cooldown;   
        }
    }

    public void Reload(Dictionary<string, object> data)
    {
        // A fresh instance on every call, so no field from an earlier payload survives into the
        // new one.
        _friendBossOfMine = new FriendBossData();
        _friendBossOfMine.ReloadData(data);
    }

    public List<object> FriendBossEnterRewards
    {
        get
        {
            // Without boss data, rewards come from the current area. Otherwise they come from the
            // area the boss was opened in.
            if (_friendBossOfMine.IsNoneData)
            {
                AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
                return areaData.GetFriendBossEnterReward();
            }
            else
            {
                AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetAreaData(_friendBossOfMine.AreaId);
                return areaData.GetFriendBossEnterReward();
            }
        }
    }

    public List<object> FriendBossHelpRewards
    {
        get
        {
            // Unlike the other reward lists, help rewards ignore the record's AreaId and always
            // use the current area.
            AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
            return areaData.GetFriendBossHelpReward();
        }
    }

    public List<object> FriendBossMateBonusRewards
    {
        get
        {
            // Same area choice as the enter rewards: the record's AreaId when it has data,
            // otherwise the current area.
            if (_friendBossOfMine.IsNoneData)
            {
                AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
                return areaData.GetFriendBossMateBonusReward();
            }
            else
            {
                AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetAreaData(_friendBossOfMine.AreaId);
                return areaData.GetFriendBossMateBonusReward();
            }
        }
    }

    public List<object> FriendBossKillBossRewards
    {
        get
        {
            // Follows the same branching, so kill rewards come from the boss's own area whenever a
            // record is loaded.
            if (_friendBossOfMine.IsNoneData)
            {
                AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
                return areaData.GetFriendBossKillBossReward();
            }
            else
            {
                AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetAreaData(_friendBossOfMine.AreaId);
                return areaData.GetFriendBossKillBossReward();
            }
        }
    }
}
