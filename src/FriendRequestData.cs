/*
 * Holds one friend request read from a string-keyed dictionary. ReloadData is the only way the
 * fields get values, so every property stays null, zero or false until it runs; a later call
 * overwrites all of them from the new dictionary.
 */
using System.Collections.Generic;

public class FriendRequestData {
    private Dictionary<string, object> _data;
    private string _requestId;
    private string _requestType;
    private int _requestTime;
    private string _platform;
    private string _platformId;
    private bool _complete;
    public Dictionary<string, object> Data {
        get { return _data; }
    }
    public string RequestId {
        get { return _requestId; }
    }
    public string RequestType {
        get { return _requestType; }
    }
    public int RequestTime {
        get { return _requestTime; }
    }
    public string Platform {
        get { return _platform; }
    }
    public string PlatformId {
        get { return _platformId; }
    }
    public bool Complete {
        get { return _complete; }
    }

    /// <summary>
    /// Each field comes from the dictionary key of the same name without the underscore, for
    /// example "requestTime" fills _requestTime.
    /// </summary>
    public virtual void ReloadData(Dictionary<string, object> data) {
        _requestId = DictionaryConvert.stringValue(data, "requestId");
        _requestType = DictionaryConvert.stringValue(data, "requestType");
        _requestTime = DictionaryConvert.intValue(data, "requestTime");
        _platform = DictionaryConvert.stringValue(data, "platform");
        _platformId = DictionaryConvert.stringValue(data, "platformId");
        _complete = DictionaryConvert.boolValue(data, "complete");
        // Stores the caller's dictionary reference itself, so later changes to that dictionary
        // show through Data but not through the other properties.
        _data = data;
    }
}
