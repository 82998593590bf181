/*
 * Tracks one player resource that refills over time. ReloadConfig supplies the cap, the seconds
 * per refill step and the amount per step. ReloadData supplies the current count and the time at
 * which the resource becomes full. ChangeResource and CheckRecover combine these values with the
 * server time from NTPManger to shift the full time or to estimate the recovered count.
 */
using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

public class ResourceData{
    private Dictionary<string, object> _config;
    private Dictionary<string, object> _data;

    private string _key;
    private int _count;
    private int _limit;
    private int _fullTime;
    private int _cooldown;
    private int _cooldownCount;

    public ResourceData(){}

    public Dictionary<string, object> Config{
        get{return this._config;}
    }

    public Dictionary<string, object> Data{
        get{return this._data;}
    }

    public string Key{
        get{return this._key;}
        set{this._key = value;}
    }

    public int Count{
        get{return this._count;}
    }

    public int Limit{
        get{return this._limit;}
    }

    public int FullTime{
        get{return this._fullTime;}
    }

    public int Cooldown{
        get{return this._cooldown;}
    }

    public int CooldownCount{
        get{return this._cooldownCount;}
    }

    public int RecoverTimes(int count){
        // Gives the number of refill steps needed to reach the cap. For example, limit 10, count 7
        // and CooldownCount 2 give ceil(1.5) = 2. At or above the cap the result is 0.
        int times = Mathf.CeilToInt((this._limit - count) / (float)this.CooldownCount);
        return Mathf.Max(0, times);
    }

    public int NextTime(){
        // Steps back from the full time by all but the last step. For example, fullTime 1000,
        // cooldown 60 and 3 steps remaining give 1000 - 2*60 = 880.
        int nextTime = this._fullTime - Mathf.Max(0, this.RecoverTimes(this._count) - 1) * this._cooldown;
        return Mathf.Max(0, nextTime);
    }

    public void ReloadConfig(Dictionary<string, object> config){
        if(config == null) return;
        this._config = config;
        Dictionary<string, object> areaConfig = DictionaryConvert.dictionaryValue(config, "areaConfig", null);
        if(areaConfig != null){
            // When a per-area table exists, the cap comes from the entry keyed by the current area
            // id as a string.
            int areaId = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.AreaId;
            Dictionary<string, object> currConfig = DictionaryConvert.dictionaryValue(areaConfig, areaId.toString(), null);
            this._limit = DictionaryConvert.intValue(currConfig, "limit", 0);
        }
        else{
            this._limit = DictionaryConvert.intValue(config, "limit", 0);
        }
        this._cooldown = DictionaryConvert.intValue(config, "cooldown", 0);
        this._cooldownCount = DictionaryConvert.intValue(config, "count", 0);
        // A count of 0 becomes 1, so the division in RecoverTimes never uses zero.
        if(this._cooldownCount == 0){
            this._cooldownCount = 1;
        }
    }

    public void ReloadData(Dictionary<string, object> data){
        if(data == null) return;
        this._data = data;
        this._count = DictionaryConvert.intValue(data, "count", 0);
        this._fullTime = DictionaryConvert.intValue(data, "fullTime", 0);
        // Key must be set before this call, because it is compared here.
        if(this._key.Equals("energy")){
            SingletonData<NotificationDataHandler>.Instance.ScheduleEnergyRecover();
        }
        if(this._key.Equals("gold")){
            NotificationCenter.Default.Post("ResourcesGoldNowGuideNotification", null);
        }
    }

    public bool CheckEnough(int cost){
        return cost <= this._count;
    }

    public int ChangeResource(int change, bool checkLimit){
        int oldCount = this._count;
        this._count = this._count + change;
        if(this._limit > 0 && checkLimit){
            this._count = System.Math.Min(this._count, this._limit);
        }
        // Writes into _data, so ReloadData must have stored a dictionary first.
        this._data["count"] = this._count;
        if(this._cooldown > 0){
            // While a refill is still running, the full time moves by the change in remaining
            // steps. For example, with count 5 to 3, limit 10, step 1 and cooldown 60, the delta
            // is 7 - 5 = 2, so the full time grows by 120. Otherwise, the countdown restarts from
            // now.
            if(this._fullTime > NTPManger.Instance.time){
                int dealta = this.RecoverTimes(this._count) - this.RecoverTimes(oldCount);
                this._fullTime = this._fullTime + (dealta * this._cooldown);
            }
            else{
                this._fullTime = NTPManger.Instance.time + this.RecoverTimes(this._count) * this._cooldown;
            }
            this._data["fullTime"] = this._fullTime;
        }
        return this._count;
    }

    public int CheckRecover(){
        if(this._cooldown == 0)
            return this._count;
        if(this._count >= this._limit)
            return this._count;
        // Counts the steps still pending before the full time, then adds the steps already
        // elapsed. For example, limit 10, count 4, step 2 and cooldown 60, with 70 s left, give 4
        // + (3 - 2)*2 = 6.
        int recoverTimes = Mathf.CeilToInt((this._fullTime - NTPManger.Instance.time) / (float)this._cooldown);
        recoverTimes = Mathf.Max(0, recoverTimes);
        return this._count + (this.RecoverTimes(this._count) - recoverTimes) * this._cooldownCount;
    }
}
