/*
 * Holds one friend's boss event state read from server dictionaries: the area and stage it opened
 * in, close time, score, rank, and three lists of helpers, invited user ids and team entries.
 * ReloadData stores the raw record and reads the scalar fields while emptying the lists.
 * UpdataFriendBossData, ReloadHelpDatas, ReloadInviteData and the Add variants then refill those
 * lists from separate payloads. Loading helpers and invites also registers entries in the message
 * handler, keyed by user id and help time, or by friend id and close time. The query methods
 * derive invite status, helpers newer than a timestamp, and message wrappers from these lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendBossData {
    /// <summary>
    /// The raw record last passed to ReloadData. IsNoneData checks it to tell whether any record
    /// was loaded.
    /// </summary>
    private Dictionary<string, object> _data;

    private int _areaId;
    public int AreaId {
        get { return this._areaId; }
    }

    private int _stageId;
    public int StageId {
        get { return this._stageId; }
    }

    public StageData StageData {
        // Looked up from the stage handler on every read, so it follows the current StageId
        // instead of a cached copy.
        get{ return DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.getStageData (this.StageId);}
    }

    private int _closeTime;
    public int CloseTime {
        get { return this._closeTime; }
    }
    public int friendId;
    /// <summary>
    /// Stays at -1 until UpdateData reads a rank from the record.
    /// </summary>
    public int Rank = -1;
    public bool Status;
    /// <summary>
    /// Read from the record in UpdateData and overwritten by UpdataFriendBossData. That method
    /// prefers the nested user dictionary, falls back to the top level, and sets false for a null
    /// payload.
    /// </summary>
    public bool IsFree;
    public int Score;

    //Bosshelper
    private List<FriendBossHelpData> _helpDatas = new List<FriendBossHelpData>();
    /// <summary>
    /// Sorted by TimeStamp ascending after each ReloadHelpDatas or AddHelpDatas call, so readers
    /// see helps oldest first.
    /// </summary>
    public List<FriendBossHelpData> HelpDatas {
        get{ return this._helpDatas;}
    }

    /// <summary>
    /// ReloadInviteData replaces this whole list, while AddInviteData appends to it without
    /// checking for repeats.
    /// </summary>
    private List<int> _invitedList = new List<int> ();
    public List<int> InvitedList {
        get { return this._invitedList; }
    }

    /// <summary>
    /// Entries are copied as-is from the user payload's teamList, and their shape is not read here.
    /// </summary>
    private List<object> _teamList = new List<object> ();
    public List<object> TeamList {
        get{ return this._teamList;}
    }

    public bool Closed {
        get {
            // Compares against the NTP-synced time, so a close time equal to the current time
            // already counts as closed.
            return this._closeTime <= NTPManger.Instance.time;
        }
    }

    public bool IsNoneData {
        get {
            // True when no record was loaded or the loaded one lacks a nonzero area or stage id.
            // ReloadData(null) also makes this true, though it leaves the earlier parsed fields in
            // place.
            if (this._areaId == 0
                || this._stageId == 0
                    || this._data == null) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Returns friends whose help is newer than timeStamp and moves timeStamp to the newest help
    /// seen, so passing the same variable again yields only later helps. Example: helps at 100, 150
    /// and 200 with timeStamp 120 give the friends for 150 and 200 and set timeStamp to 200. With
    /// no newer helps, timeStamp is unchanged.
    /// </summary>
    public List<FriendData> GetHelpFriendsAfter(ref int timeStamp) {
        List<FriendData> result = new List<FriendData>();
        // Copied into a local because a ref parameter cannot be captured by the lambda below.
        int oldTime = timeStamp;

        List<FriendBossHelpData> newHelps = this._helpDatas.FindAll((FriendBossHelpData x) => x.TimeStamp > oldTime);
        int newTime = oldTime;
        for (int i = 0; i < newHelps.Count; i++) {
            FriendBossHelpData helpData = newHelps.objectValue(i);
            // One lookup per help record, so a user with several newer helps appears once per
            // help.
            FriendData friend = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetFriendById(helpData.UserId);
            result.Add(friend);

            newTime = Mathf.Max(newTime, helpData.TimeStamp);
        }

        timeStamp = newTime;
        return result;
    }

    public bool HasInviteFriend(int friendId) {
        if (this.InvitedList == null) {
            return false;
        }
        bool result = this.InvitedList.Contains(friendId);
        return result;
    }

    public bool HasFriendHelpMe(int friendId) {
        var datas = this.HelpDatas;
        foreach(FriendBossHelpData data in datas){
            if (data.UserId == friendId) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Helping outranks inviting: a friend who was invited and then helped reports Helped.
    /// </summary>
    public FriendInviteStatus GetFriendInviteStatus(int friendId) {
        if (this.HasFriendHelpMe(friendId)) {
            return FriendInviteStatus.Helped;
        } else if (this.HasInviteFriend(friendId)) {
            return FriendInviteStatus.Invited;
        } else {
            return FriendInviteStatus.None;
        }
    }

    /// <summary>
    /// Wraps every help record, in the list's timestamp order, together with this boss.
    /// </summary>
    public List<FriendBossMessageData> GetMessageData() {
        List <FriendBossMessageData> result = new List<FriendBossMessageData>();

        foreach(FriendBossHelpData helpData in this._helpDatas) {
            FriendBossMessageData message = new FriendBossMessageData(this, helpData);
            result.Add(message);
        }

        return result;
    }

    /// <summary>
    /// Returns the given user's help records as messages. When that user has none, it returns one
    /// message with a null HelpData so the caller still gets an entry carrying this boss.
    /// </summary>
    public List<FriendBossMessageData> GetMessageData(int helpUserId) {
        List <FriendBossMessageData> result = new List<FriendBossMessageData>();

        List<FriendBossHelpData> userHelpData = new List<FriendBossHelpData>();
        foreach(FriendBossHelpData helpData in this._helpDatas) {
            if (helpData.UserId != helpUserId) {
                continue;
            }
            userHelpData.Add(helpData);
        }

        if (userHelpData.Count == 0) {
            FriendBossMessageData message = new FriendBossMessageData(this, null);
            result.Add(message);
        } else {
            foreach(FriendBossHelpData helpData in userHelpData) {
                FriendBossMessageData message = new FriendBossMessageData(this, helpData);
                result.Add(message);
            }
        }

        return result;
    }

    /// <summary>
    /// Passing null keeps all earlier parsed fields and lists and only drops the raw record.
    /// </summary>
    public void ReloadData(Dictionary<string, object> data) {
        this._data = data;
        if (this._data != null) {
            UpdateData();
        }
    }

    /// <summary>
    /// Refreshes the free flag, invite list, help list and team list from a combined payload. The
    /// help records come from the top-level helpInfo section, while invites and team entries are
    /// read from the user section.
    /// </summary>
    public void UpdataFriendBossData(Dictionary<string, object> data) {
        if (data == null) {
            this.IsFree = false;
            return;
        }

        Dictionary<string, object> user = data.dictionaryValue("user");

        if (user != null) {
            this.IsFree = user.boolValue("isFree");
        } else {
            this.IsFree = data.boolValue("isFree");
        }

        List<object> allInvited = user.listValue("allInvited");
        this.ReloadInviteData(allInvited);

        Dictionary<string, object> helpInfo = data.dictionaryValue("helpInfo");
        this.ReloadHelpDatas(helpInfo);

        // Cleared before refilling, so a payload without teamList leaves the list empty.
        this._teamList.Clear();
        List<object> teamList = user.listValue("teamList");
        if (teamList != null) {
            this._teamList.AddRange(teamList);
        }
    }

    /// <summary>
    /// Reads the scalar fields and empties the three lists, which later calls must refill.
    /// CheckMessage then runs with no helps or invites. For an open boss it adds nothing, and for a
    /// closed one it marks the invite message viewed.
    /// </summary>
    private void UpdateData() {
        this.friendId = this._data.intValue("userId");
        this._areaId = this._data.intValue("openAreaId");

        this._stageId = this._data.intValue("stageId");
        this._closeTime = this._data.intValue("closeTime");
        this.IsFree = this._data.boolValue("isFree");
        this.Status = this._data.boolValue("status");
        this.Score = this._data.intValue("score");
        this.Rank = this._data.intValue("rank");

        this._helpDatas.Clear();
        this._invitedList.Clear();
        this._teamList.Clear();

        this.CheckMessage();
    }

    /// <summary>
    /// Replaces the help list with one record per dictionary value, ignoring the keys, then sorts
    /// by TimeStamp.
    /// </summary>
    public void ReloadHelpDatas(Dictionary<string, object> helpeds) {
        this._helpDatas.Clear();

        if (helpeds != null) {
            foreach (KeyValuePair<string, object> entry in helpeds) {
                Dictionary<string, object> helpData = ObjectConvert.toDictionary(entry.Value, null);
                FriendBossHelpData data = new FriendBossHelpData();
                data.Reload(helpData);
                this._helpDatas.Add(data);

                // The message id is the user id, a hyphen and the help time, e.g. 42-500. A
                // message is added only when that id is absent, so reloading the same helps
                // creates no second entry.
                string helpUid = data.UserId + "-" + data.TimeStamp;
                if(!DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasMessageData(
                    "friendBossHelpMe", helpUid)) {
                    DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.AddViewMessage("friendBossHelpMe", helpUid);
                }
            }
                
            this._helpDatas.Sort((FriendBossHelpData o1, FriendBossHelpData o2)=>o1.TimeStamp.CompareTo(o2.TimeStamp));
        }
    }

    /// <summary>
    /// Unlike ReloadHelpDatas, this merges. An incoming record for a user already in the list
    /// overwrites that user's first record instead of adding another.
    /// </summary>
    public void AddHelpDatas(Dictionary<string, object> helpeds) {
        if (helpeds != null) {
            foreach (KeyValuePair<string, object> entry in helpeds) {
                Dictionary<string, object> helpData = ObjectConvert.toDictionary(entry.Value, null);

                int userId = helpData.intValue("userId");
                FriendBossHelpData data = GetFriendBossHelpData(userId);
                if (data == null) {
                    data = new FriendBossHelpData();
                    data.Reload(helpData);
                    this._helpDatas.Add(data);
                } else {
                    data.Reload(helpData);
                }
                string helpUid = data.UserId + "-" + data.TimeStamp;
                if(!DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasMessageData(
                    "friendBossHelpMe", helpUid)) {
                    DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.AddViewMessage("friendBossHelpMe", helpUid);
                }
            }
                
            this._helpDatas.Sort((FriendBossHelpData o1, FriendBossHelpData o2)=>o1.TimeStamp.CompareTo(o2.TimeStamp));
        }
    }

    /// <summary>
    /// Linear search that returns the first help with this user id, or null.
    /// </summary>
    private FriendBossHelpData GetFriendBossHelpData( int userId) {
        foreach (FriendBossHelpData data in this._helpDatas) {
            if (userId == data.UserId) {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Only the first matching help record gets the new status; later records for the same user
    /// keep theirs.
    /// </summary>
    public void UpdateHelpsData(int userId, int status) {
        for (int i = 0; i < this._helpDatas.Count; i++) {
            FriendBossHelpData data = this._helpDatas[i];
            if (data.UserId == userId) {
                data.Status = status;
                break;
            }
        }
    }

    /// <summary>
    /// Null input empties the list. Each entry is converted to int with 0 as the fallback, so an
    /// unreadable entry becomes user id 0.
    /// </summary>
    public void ReloadInviteData(List<object> inviteData) {
        if (inviteData == null) {
            inviteData = new List<object>();
        }

        this._invitedList.Clear();
        foreach (var d in inviteData) {
            this._invitedList.Add(ObjectConvert.toInt(d,0));
        }

        CheckMessage();
    }

    /// <summary>
    /// Appends to the current list, then reruns the message check against the grown list.
    /// </summary>
    public void AddInviteData(List<object> inviteData) {
        if (inviteData != null) {
            foreach (var d in inviteData) {
                this._invitedList.Add(ObjectConvert.toInt(d,0));
            }
        }

        CheckMessage();
    }

    /// <summary>
    /// Keeps the current user's invite message in step with this boss, and does nothing when the
    /// boss is the user's own. For a closed boss the user never helped, the invite message is
    /// marked viewed. For an open boss that invited the user, an invite message is added once per
    /// friend id and close time.
    /// </summary>
    private void CheckMessage()
    {
        int myselfUserId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
        if (myselfUserId == this.friendId) {
            return;
        }

        bool closed = this.Closed;
        bool hadHelpMe = this.HasFriendHelpMe(myselfUserId);
        bool hadInviteMe = this.HasInviteFriend(myselfUserId);
        // Identifies one boss run, so a later run by the same friend with a new close time gets
        // its own message.
        string curFriendBossTId = this.friendId +
            "-" + this.CloseTime;

        if (closed) {
            if (!hadHelpMe) {
                DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage(
                    "friendBossInvite", 
                    curFriendBossTId);
            }
        } else {
            if (hadInviteMe) {
                if (!DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasMessageData(
                    "friendBossInvite",
                    curFriendBossTId)) {
                    DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.AddViewMessage(
                        "friendBossInvite", 
                        curFriendBossTId);
                }
            }
        }
    }

    /// <summary>
    /// Returns the current user's help messages on this boss, or one message with a null HelpData
    /// when that user has not helped.
    /// </summary>
    public List<FriendBossMessageData> GetFriendMessageData() {
        int myselfUserId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
        List<FriendBossMessageData> messageDatas = new List<FriendBossMessageData> ();
        messageDatas.AddRange(GetMessageData (myselfUserId));

        return messageDatas;
    }

    //grad
    public bool CheckHadGrad() {

        // Any help record with status 2 makes this true, and the scan stops at the first one.
        List <FriendBossMessageData> messages = GetMessageData();
        bool hadGrad = false;
        foreach (FriendBossMessageData mData in messages) {
            FriendBossHelpData hData = mData.HelpData;
            if (hData != null && hData.Status == 2) {
                hadGrad = true;
                break;
            }
        }

        return hadGrad;
    }

    /// <summary>
    /// Counts the help records with status 2, which is the same condition CheckHadGrad tests. A
    /// count of 0 matches CheckHadGrad returning false.
    /// </summary>
    public int HadGradCount() {
        List <FriendBossMessageData> messages = GetMessageData();
        int gradCount = 0;
        foreach (FriendBossMessageData mData in messages) {
            FriendBossHelpData hData = mData.HelpData;
            if (hData != null && hData.Status == 2) {
                gradCount++;
            }
        }

        return gradCount;
    }
}
