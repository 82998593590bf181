/*
 * Holds one inventory item built from two dictionaries. ReloadConfig reads the static definition:
 * id, name, type, category, stack limit, effectiveTime and the effect list. ReloadData reads the
 * per-user state: the count and an expiry stamp. An item with a positive config effectiveTime
 * counts as timed, and its state is checked against NTPManger.Instance.time. Any other item
 * depends only on its count. ChangeCount writes the new count back into the data dictionary, so
 * ReloadData has to run before it.
 */
using System.Collections.Generic;


public class ItemData
{
    public const string EffectTypeNone = "none";
    public const string EffectTypeAddExp = "addExp";
    public const string EffectTypeAddGoldRate = "addGoldRate";
    public const string EffectTypeAddScoreRate = "addScoreRate";

    public const string EffectSceneAll = "all";
    public const string EffectSceneSurprise = "surprise";
    public const string EffectScenePvp = "pvp";
    public const string EffectSceneDailyPVP = "dailyPVP";

    private Dictionary<string, object> _config;
    /// <summary>
    /// Fallback source for ReloadData when it is given no data. It is copied there, so later count
    /// changes do not reach it.
    /// </summary>
    private Dictionary<string, object> _initData;
    private Dictionary<string, object> _data;
    private int _itemId;
    private string _itemName;
    private string _itemType;
    private string _itemCategory;
    private int _count;
    private int _limit;
    private int _effectiveTime;
    /// <summary>
    /// Filled from the "effectiveTime" key of the data dictionary. _effectiveTime reads the same
    /// key name from the config dictionary.
    /// </summary>
    private int _effectiveTimeStamp;
    private List<ItemEffectData> _effects = new List<ItemEffectData>();
    private bool _isContinuous;
    private bool _isEnabled;

    public Dictionary<string, object> Config
    {
        get { return _config; }
    }

    public Dictionary<string, object> Data
    {
        get { return _data; }
    }

    public Dictionary<string, object> InitData
    {
        get { return _initData; }
        set { _initData = value; }
    }

    public int ItemId
    {
        get { return _itemId; }
    }

    public string ItemName
    {
        get { return _itemName; }
    }

    public string ItemType
    {
        get { return _itemType; }
    }

    public string ItemCategory
    {
        get { return _itemCategory; }
    }

    public int Count
    {
        get { return _count; }
    }

    public int Limit
    {
        get { return _limit; }
    }

    public int EffectiveTime
    {
        get { return _effectiveTime; }
    }

    public int EffectiveTimeStamp
    {
        get { return _effectiveTimeStamp; }
    }

    public List<ItemEffectData> Effects
    {
        get { return _effects; }
    }

    public bool IsContinuous
    {
        get
        {
            // Worked out again on every read from the config value, so it follows the latest
            // ReloadConfig.
            _isContinuous = _effectiveTime > 0;

            return _isContinuous;
        }
    }
    public bool IsActive
    {
        get
        {
            // A timed item is active only until its stamp, whatever its count. For example, count
            // 3 with a stamp already past gives false.
            if (IsContinuous)
            {
                return NTPManger.Instance.time < _effectiveTimeStamp;
            }
            else
            {
                return _count > 0;
            }
        }
    }

    public bool IsEnabled
    {
        get
        {
            if (IsContinuous)
            {
                // A timed item is enabled while stock remains or while it is still running. For
                // example, count 0 with a future stamp gives true.
                _isEnabled = _count > 0 || NTPManger.Instance.time < _effectiveTimeStamp;
                return _isEnabled;
            }
            else
            {
                return _count > 0;
            }
        }
    }

    public ItemEffectData GetEffectData(string type)
    {
        // A linear scan that returns the first effect whose Type equals the argument. It returns
        // null when nothing matches.
        for (int index = 0; index < _effects.Count; index++)
        {
            var effectObj = _effects.objectValue(index);
            if (effectObj.Type.Equals(type))
            {
                return effectObj;
            }
        }
        return null;
    }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        _config = config;
        _itemId = config.intValue("itemId");
        _limit = config.intValue("limit");
        _itemName = config.stringValue("name");
        _itemType = config.stringValue("type");
        _itemCategory = config.stringValue("category");
        _effectiveTime = config.intValue("effectiveTime");
        // The list is cleared first so a repeated reload replaces the effects instead of appending
        // to them. When "effect" is absent, the list stays empty.
        _effects.Clear();

        List<object> effects = config.listValue("effect");
        if (effects != null)
        {
            foreach (object effect in effects)
            {
                Dictionary<string, object> effect_ = effect.toDictionary();
                var effectData =
                    new ItemEffectData(
                        effect_.stringValue("type"),
                        effect_.stringValue("scene"),
                        effect_.objectValue("value")
                        );
                _effects.Add(effectData);
            }
        }
    }

    public void ReloadData(Dictionary<string, object> data)
    {
        if (data == null)
        {
            if (InitData != null)
            {
                // A copy of InitData, so later writes by ChangeCount leave InitData unchanged.
                _data = new Dictionary<string, object>(InitData);
            }
            else
            {
                _data = new Dictionary<string, object>();
            }
        }
        else
        {
            // Kept by reference, so ChangeCount writes its "count" into the caller's dictionary.
            _data = data;
        }

        object count;
        // If a key is absent, the previous value of the field is kept.
        if (_data.TryGetValue("count", out count))
        {
            _count = count.toInt();
        }

        object effectiveTime;
        if (_data.TryGetValue("effectiveTime", out effectiveTime))
        {
            _effectiveTimeStamp = effectiveTime.toInt();
        }
    }

    public bool CheckEnough(int cost)
    {
        // Equal counts are enough. For example, count 5 with cost 5 gives true.
        return cost <= _count;
    }

    public int ChangeCount(int change, bool checkLimit)
    {
        int tmp = _count;
        _count = tmp + change;

        // The count is capped only when a positive limit exists and the caller asks for it. For
        // example, count 8, change +5 and limit 10 give 10. The lower end is not clamped.
        if (_limit > 0 && checkLimit)
        {
            _count = System.Math.Min(_count, _limit);
        }

        // Needs _data to be set by ReloadData, or the write has no dictionary.
        _data["count"] = _count;

        return _count;
    }

}
