/*
 * Describes one shop product. ReloadConfig reads the static product settings, looks up its unlock
 * config and reads the first entry of its reward. ReloadData applies server state: bought count,
 * refresh timestamp and unlock flag. NeedRefresh, CanBuy and Buy then answer purchase questions
 * from these values. Limit and RefreshTime are set from outside, through their setters.
 */
using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

public class ShopProductData{
    private Dictionary<string, object> _config;
    private int _productId;
    private string _productIdentifier;
    private ShopId _shopId;
    private string _type;
    private int _rewardId;
    private int _order;
    private bool _visible;
    private int _limit;
    private int _refreshTime;
    private int _refreshTimeStamp;
    private int _buyCount;
    private int _areaId;
    private bool _unlock;
    private string _key;
    private int _count;
    private Dictionary<string, object> _unlockConfig;

    public ShopProductData(){}

    public Dictionary<string, object> Config{
        get{return this._config;}
    }

    public int ProductId{
        get{return this._productId;}
    }

    public string ProductIdentifier{
        get{return this._productIdentifier;}
    }

    public ShopId ShopId{
        get{return this._shopId;}
    }

    public string Type{
        get{return this._type;}
    }

    public int RewardId{
        get{return this._rewardId;}
    }

    public int Order{
        get{return this._order;}
    }

    public bool Visible{
        get{return this._visible;}
    }

    public int Limit{
        get{return this._limit;}
        set{this._limit = value;}
    }

    public int RefreshTime{
        get{return this._refreshTime;}
        set{this._refreshTime = value;}
    }

    public int RefreshTimeStamp{
        get{return this._refreshTimeStamp;}
    }

    public int BuyCount{
        get{return this._buyCount;}
    }

    public int AreaId{
        get{return this._areaId;}
        set{this._areaId = value;}
    }

    public bool Unlock{
        get{return this._unlock;}
    }

    public string Key{
        get{return this._key;}
    }

    public int Count{
        get{return this._count;}
    }

    public Dictionary<string, object> UnlockConfig{
        get{return this._unlockConfig;}
    }

    public ServerErrorCode CheckResourceEnough{
        get{
            List<object> costConfig = DictionaryConvert.listValue(this._config, "cost", null);
            // Passes the product's "cost" list to ObjectDataHandler and returns the error code it
            // reports.
            ServerErrorCode error = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(costConfig);
            return error;
        }
    }

    public void ReloadConfig(Dictionary<string, object> config){
        this._config = config;
        this._productId = DictionaryConvert.intValue(this._config, "productId", 0);
        this._productIdentifier = DictionaryConvert.stringValue(this._config, "productIdentifier", null);
        this._shopId = (ShopId)DictionaryConvert.intValue(this._config, "shopId", 0);
        this._type = DictionaryConvert.stringValue(this._config, "type", null);
        this._order = DictionaryConvert.intValue(this._config, "order", 0);
        this._visible = DictionaryConvert.boolValue(this._config, "visible", false);
        this._rewardId = DictionaryConvert.intValue(this._config, "rewardId", 0);

        // The unlock config is fetched by product id, so it depends on productId being read just
        // above.
        this._unlockConfig = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.GetProductUnlockConfig(this._productId);

        Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(this._rewardId);
        List<object> rewardList = DictionaryConvert.listValue(rewardConfig, "list", null);
        // Only the first reward in the list gives Key and Count. These describe the main item the
        // product grants.
        Dictionary<string, object> reward = rewardList.dictionaryValue(0);
        this._key = DictionaryConvert.stringValue(reward, "key", null);
        this._count = DictionaryConvert.intValue(reward, "count", 0);
    }

    public void ReloadData(Dictionary<string, object> data){
        object temp;
        // Each field is updated only if its key is present, so partial server updates leave the
        // other fields as they were.
        if(data.TryGetValue("boughtCount", out temp)){
            this._buyCount = temp.toInt();
        }
        if(data.TryGetValue("refreshTime", out temp)){
            // The server's "refreshTime" goes into the timestamp field. RefreshTime itself is only
            // set through its property.
            this._refreshTimeStamp = temp.toInt();
        }
        if(data.TryGetValue("unlock", out temp)){
            this._unlock = temp.toBool();
        }
    }

    public bool NeedRefresh(){
        // A RefreshTime of 0 turns refreshing off. Otherwise, a refresh is due once the stored
        // timestamp is earlier than server time.
        if(this._refreshTime == 0) return false;
        int now = NTPManger.Instance.time;
        return this._refreshTimeStamp < now;
    }

    public bool CanBuy(){
        // A limit of 0 means unlimited. For example, with limit 3 and 3 bought, this returns
        // false.
        return this._limit == 0 || this._limit > this._buyCount;
    }

    public int Buy(){
        // Only the local count is raised, and the reward id is returned for the caller to grant.
        // The limit is not checked here.
        this._buyCount++;
        return this._rewardId;
    }
}
