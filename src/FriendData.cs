/*
 * Holds one friend's profile as the client knows it. ReloadData parses a server dictionary and
 * only overwrites fields whose keys are present. ReloadFriendData merges another FriendData into
 * this one and skips values that look unset. The HasInit flags record whether avatar and status
 * were ever received, since their defaults (avatar 1, status false) are also valid values.
 */
using System.Collections.Generic;

public class FriendData
{
    private int _userId;
    private string _userName;
    /// <summary>
    /// Starts at 1 rather than 0; HasInitAvatar tells whether a real value has arrived.
    /// </summary>
    private int _avatar = 1;
    private bool _hasInitAvatar;
    private int _cup;
    private int _timeStamp;
    private bool _visited;
    /// <summary>
    /// Starts at 1, and ReloadData also turns a zero spaceShipId into 1.
    /// </summary>
    private int _spaceShipId = 1;
    private int _lastLoginTime;
    private bool _canFoster;
    private Dictionary<string, object> _usingTeam;
    private bool _status;
    private bool _hasInitStatus;
    private bool _hadVIP;

    private FriendDataDonateStatus _donateStatus;
    private FriendDataDonateStatus _acceptStatus;
    
    public FriendData()
    {
    }

    public int UserId
    {
        get
        {
            return _userId;
        }
    }

    public string UserName
    {
        get
        {
            return _userName;
        }
    }

    public int Avatar
    {
        get
        {
            return _avatar;
        }
    }

    public bool HasInitAvatar
    {
        get
        {
            return _hasInitAvatar;
        }
    }

    public bool HasInitStatus
    {
        get
        {
            return _hasInitStatus;
        }
    }

    public int Cup
    {
        get
        {
            return _cup;
        }
        set
        {
            _cup = value;
        }
    }

    public int TimeStamp
    {
        get
        {
            return _timeStamp;
        }
    }

    public bool Visited
    {
        get
        {
            return _visited;
        }
        set {
            _visited = value;
        }
    }

    public int SpaceShipId
    {
        get
        {
            return _spaceShipId;
        }
    }

    public int LastLoginTime
    {
        get
        {
            return _lastLoginTime;
        }
    }

    public bool CanFoster
    {
        get
        {
            return _canFoster;
        }
    }

    public Dictionary<string, object> UsingTeam
    {
        get
        {
            return _usingTeam;
        }
    }

    public bool Status
    {
        get
        {
            return _status;
        }
        set {
            _status = value;
        }
    }

    public FriendDataDonateStatus DonateStatus
    {
        get
        {
            return _donateStatus;
        }
        set
        {
            _donateStatus = value;
        }
    }

    public FriendDataDonateStatus AcceptStatus
    {
        get
        {
            return _acceptStatus;
        }
        set
        {
            _acceptStatus = value;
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
    /// Merge rule: text and dictionaries are taken only when non-null, numbers only when non-zero,
    /// and avatar and status only when their init flag is set; CanFoster and HadVIP are always
    /// copied. A zero cup in the source therefore cannot clear a known cup. UserId, Visited and the
    /// donate and accept statuses are not merged.
    /// </summary>
    public void ReloadFriendData(FriendData friendData)
    {
        if (friendData.UserName != null)
        {
            _userName = friendData.UserName;
        }
        if (friendData.HasInitAvatar)
        {
            _avatar = friendData.Avatar;
            _hasInitAvatar = true;
        }
        if (friendData.Cup != 0)
        {
            _cup = friendData.Cup;
        }
        if (friendData.TimeStamp != 0)
        {
            _timeStamp = friendData.TimeStamp;
        }
        if (friendData.SpaceShipId != 0)
        {
            _spaceShipId = friendData.SpaceShipId;
        }
        if (friendData.LastLoginTime != 0)
        {
            _lastLoginTime = friendData.LastLoginTime;
        }
        _canFoster = friendData.CanFoster;
        if (friendData.UsingTeam != null)
        {
            _usingTeam = friendData.UsingTeam;
        }
        if (friendData.HasInitStatus)
        {
            _status = friendData.Status;
        }
        _hadVIP = friendData.HadVIP;
    }

    public virtual void ReloadData(Dictionary<string, object> data)
    {
        object value;

        // Keys absent from the payload leave the current value as is, so partial payloads update
        // only what they carry.
        if (data.TryGetValue("userId", out value))
        {
            _userId = value.toInt(0);
        }

        if (data.TryGetValue("name", out value))
        {
            _userName = value.toString();
        }
        // Both name and userName are accepted; when both are present, userName wins because it is
        // read second.
        if (data.TryGetValue("userName", out value))
        {
            _userName = value.toString();
        }

        if (data.TryGetValue("avatar", out value))
        {
            _avatar = value.toInt(0);
            _hasInitAvatar = true;
        }
        // Likewise, userAvatar overrides avatar, and either one marks the avatar as received.
        if (data.TryGetValue("userAvatar", out value))
        {
            _avatar = value.toInt(0);
            _hasInitAvatar = true;
        }

        if (data.TryGetValue("cup", out value))
        {
            _cup = value.toInt(0);
        }

        if (data.TryGetValue("time", out value))
        {
            _timeStamp = value.toInt(0);
        }

        if (data.TryGetValue("spaceShip", out value))
        {
            // spaceShip is a nested dictionary, and only its spaceShipId is kept.
            _spaceShipId = value.toDictionary().intValue("spaceShipId");
            if (_spaceShipId == 0)
            {
                _spaceShipId = 1;
            }
        }

        if (data.TryGetValue("lastLoginTime", out value))
        {
            _lastLoginTime = value.toInt(0);
        }

        if (data.TryGetValue("canFoster", out value))
        {
            _canFoster = value.toBool(false);
        }

        if (data.TryGetValue("usingTeam", out value))
        {
            _usingTeam = value.toDictionary();
        }

        // Sets the flag that ReloadFriendData checks, so only a status actually received gets
        // merged; assigning through the Status property does not set it.
        if (data.TryGetValue("status", out value))
        {
            _status = value.toBool(false);
            _hasInitStatus = true;
        }

        // Unlike the other fields, this is assigned on every call, whether or not the key is
        // present.
        _hadVIP = data.boolValue("hadVIP");
    }
}
