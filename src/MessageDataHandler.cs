using System.Collections.Generic;
using MiviZo;
using QuavoLin.NotificationCenter;

/// <summary>
/// The "new" marks of the game and the server pushes. A mark is a message under a module (for
/// example "friendMessage") and a key (for example a user id); it is new until viewed. The table
/// "message" keeps { module: { "viewed": bool, "list": { key: { "viewed": bool } } } }, where
/// the module's "viewed" is false while any of its messages is new.
/// A push is a socket message without a request; its mod and act pick the handler:
///   system.serverStatus {status, closeTime}      -> ServerInterface.ReloadServerStatus
///   system.notice [{time, title, content}]       -> ServerInterface.ReloadNotifyData
///   spaceShip.surpriseAttack {changeObject}      -> SpaceShipDataHandler.SurpriseAttackMessage
///   spaceShip.revengeList {recordId: {...}}      -> SpaceShipDataHandler.AddRecordList
///   friend.addFriend {request: {...}}            -> FriendDataHandler.AddFriendMessage
///   friend.confirmFriend {userId, agree, ...}    -> FriendDataHandler.ConfirmFriendMessage
///   friend.friendBossInvite [...]                -> FriendDataHandler.ReloadMyFriendMessage
///   friend.friendBossHelpMe {key: {userId, ...}} -> FriendDataHandler.HelpMeMessage
///   fosterage.settle {changeObject, fostering}   -> FosterageDataHandler.SettleMessage
///   user.attackedReward {attackedReward: [...]}  -> UserDataHandler.SettleAttackedRewardMessage
///   LeagueRank.updateLeagueRankCycleTime         -> RankDataHandler.ClearCacheTime
/// </summary>
internal sealed class MessageDataHandler : DataHandler<MessageDataHandler, Dictionary<string, object>>
{
    public const string MessageViewedKey = "viewed";

    public const string MessageListKey = "list";

    public const string FriendMessageModule = "friendMessage";

    public const string FriendBossInviteModule = "friendBossInvite";

    public MessageDataHandler()
    {
        _tableName = "message";
        ReloadUserData();
    }

    public void ReceiveMessage(WebSocketMessage message)
    {
        Dictionary<string, object> payload = ObjectConvert.toDictionary(message.Data);
        List<object> payloadList = ObjectConvert.toList(message.Data);
        string push = message.Module + "." + message.Action;
        switch (push)
        {
            case "system.serverStatus":
                ServerInterface.Instance.ReloadServerStatus(payload);
                break;
            case "system.notice":
                ServerInterface.Instance.ReloadNotifyData(payloadList ?? new List<object>());
                break;
            case SpaceShipDataHandler.WebSocketModuleSpaceShip + ".surpriseAttack":
                SpaceShipDataHandler.Instance.SurpriseAttackMessage(payload);
                break;
            case SpaceShipDataHandler.WebSocketModuleSpaceShip + ".revengeList":
                SpaceShipDataHandler.Instance.AddRecordList(payload);
                break;
            case FriendDataHandler.WebSocketModuleFriend + ".addFriend":
                FriendDataHandler.Instance.AddFriendMessage(payload);
                break;
            case FriendDataHandler.WebSocketModuleFriend + ".confirmFriend":
                FriendDataHandler.Instance.ConfirmFriendMessage(payload);
                break;
            case FriendDataHandler.WebSocketModuleFriend + "." + FriendBossInviteModule:
                FriendDataHandler.Instance.ReloadMyFriendMessage(payloadList);
                break;
            case FriendDataHandler.WebSocketModuleFriend + ".friendBossHelpMe":
                FriendDataHandler.Instance.HelpMeMessage(payload);
                break;
            case "fosterage.settle":
                FosterageDataHandler.Instance.SettleMessage(payload);
                break;
            case UserDataHandler.WebSocketModuleUser + ".attackedReward":
                UserDataHandler.Instance.SettleAttackedRewardMessage(payload);
                break;
            case RankDataHandler.WebSocketModuleRank + "." + RankDataHandler.WebSocketActionUpdateLeagueRankCycleTime:
                RankDataHandler.Instance.ClearCacheTime();
                break;
            default:
                UnityEngine.Debug.LogWarning("MessageDataHandler: no handler for push " + push);
                return;
        }
        NotificationCenter.Default.Post(MessageNotification.ReceiveMessageNotification, null, message);
    }

    /// <summary>
    /// The module's record ({"viewed", "list"}), or null when it has no messages.
    /// </summary>
    public Dictionary<string, object> GetMessageData(string module, bool create = false)
    {
        Dictionary<string, object> moduleData = DictionaryConvert.dictionaryValue(_userData, module);
        if (moduleData == null && create)
        {
            moduleData = new Dictionary<string, object>();
            moduleData[MessageViewedKey] = true;
            moduleData[MessageListKey] = new Dictionary<string, object>();
            _userData[module] = moduleData;
            SaveUserData();
        }
        return moduleData;
    }

    /// <summary>
    /// The message's record ({"viewed"}), or null when there is none; with create a missing
    /// message is added as new.
    /// </summary>
    public Dictionary<string, object> GetMessageData(string module, string key, bool create = false)
    {
        Dictionary<string, object> messageData = DictionaryConvert.dictionaryValue(GetMessageList(module, false), key);
        if (messageData == null && create)
        {
            AddViewMessage(module, key);
            messageData = DictionaryConvert.dictionaryValue(GetMessageList(module, false), key);
        }
        return messageData;
    }

    public bool HasMessageData(string module, string key)
    {
        return DictionaryConvert.containsKey(GetMessageList(module, false), key);
    }

    /// <summary>
    /// Adds the message as new (again, if it was viewed), which makes its module new as well.
    /// </summary>
    public void AddViewMessage(string module, string key)
    {
        Dictionary<string, object> messageData = new Dictionary<string, object>();
        messageData[MessageViewedKey] = false;
        GetMessageList(module, true)[key] = messageData;
        GetMessageData(module)[MessageViewedKey] = false;
        SaveUserData();
        NotificationCenter.Default.Post(MessageNotification.AddViewMessageNotification, null, module);
    }

    /// <summary>
    /// Marks every message of the module viewed.
    /// </summary>
    public void ViewMessage(string module)
    {
        Dictionary<string, object> moduleData = GetMessageData(module, true);
        foreach (object messageData in GetMessageList(module, true).Values)
        {
            ObjectConvert.toDictionary(messageData)[MessageViewedKey] = true;
        }
        moduleData[MessageViewedKey] = true;
        SaveUserData();
        NotificationCenter.Default.Post(MessageNotification.ViewMessageNotification, null, module);
    }

    /// <summary>
    /// Marks the message viewed (adding it as viewed if it was not there); the module stops being
    /// new once none of its messages is.
    /// </summary>
    public void ViewMessage(string module, string key)
    {
        Dictionary<string, object> moduleData = GetMessageData(module, true);
        Dictionary<string, object> messageList = GetMessageList(module, true);
        Dictionary<string, object> messageData = DictionaryConvert.dictionaryValue(messageList, key);
        if (messageData == null)
        {
            messageData = new Dictionary<string, object>();
            messageList[key] = messageData;
        }
        messageData[MessageViewedKey] = true;
        bool allViewed = true;
        foreach (object other in messageList.Values)
        {
            allViewed = allViewed && DictionaryConvert.boolValue(ObjectConvert.toDictionary(other), MessageViewedKey);
        }
        moduleData[MessageViewedKey] = allViewed;
        SaveUserData();
        NotificationCenter.Default.Post(MessageNotification.ViewMessageNotification, null, module);
    }

    public bool HasFriendMessage()
    {
        return HasNewMessage(FriendMessageModule);
    }

    public bool HasFriendBossInviteMessage()
    {
        return HasNewMessage(FriendBossInviteModule);
    }

    private bool HasNewMessage(string module)
    {
        Dictionary<string, object> moduleData = GetMessageData(module);
        return moduleData != null && !DictionaryConvert.boolValue(moduleData, MessageViewedKey);
    }

    private Dictionary<string, object> GetMessageList(string module, bool create)
    {
        Dictionary<string, object> moduleData = GetMessageData(module, create);
        Dictionary<string, object> messageList = DictionaryConvert.dictionaryValue(moduleData, MessageListKey);
        if (messageList == null && create)
        {
            messageList = new Dictionary<string, object>();
            moduleData[MessageListKey] = messageList;
        }
        return messageList;
    }
}
