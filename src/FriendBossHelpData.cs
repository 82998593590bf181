/*
 * Holds one helper's record on a friend's boss, parsed from a server dictionary by Reload. The raw
 * dictionary stays available through Data.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendBossHelpData {
    private Dictionary<string, object> _data;
    public Dictionary<string, object> Data {
        get{ return this._data;}
    }

    private int _userId;
    public int UserId {
        get{ return this._userId;}
    }

    private int _avatar;
    public int Avatar {
        get{ return this._avatar;}
    }

    /// <summary>
    /// Public and writable so FriendBossData.UpdateHelpsData can change it after load; the owner
    /// counts records whose status is 2.
    /// </summary>
    public int Status;
    
    private int _timeStamp;
    public int TimeStamp {
        get{ return this._timeStamp;}
    }

    private int _score;
    public int Score {
        get{ return this._score;}
    }

    private string _userName;
    public string UserName {
        get{ return this._userName;}
    }

    private bool _hadVIP;
    public bool HadVIP {
        get{ return this._hadVIP;}
    }
    
    public void Reload(Dictionary<string, object> data) {
        this._data = data;
        this._userId = this._data.intValue("userId");
        this._avatar = this._data.intValue("userAvatar");
        // The record's helpTime becomes TimeStamp, which the owner sorts by and builds message ids
        // from.
        this._timeStamp = this._data.intValue("helpTime");
        this._score = this._data.intValue("score");
        this._userName = this._data.stringValue("userName");
        this._hadVIP = this._data.boolValue("hadVIP");

        this.Status = this._data.intValue("status");
    }
}
