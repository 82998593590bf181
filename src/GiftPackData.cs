/*
 * Describes one gift pack. ReloadConfig fills its static settings, and ReloadUserData fills the
 * player's progress and marks the pack unlocked. The state properties compare the two, where -1 in
 * Limit, DurationTime or PopupCount means no cap.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftPackData : NSObject {

    public GiftPackData() {
        this.Unlock = false;
        this.Config = null;
        this.UserData = null;
    }

    public Dictionary<string, object> Config;
    public Dictionary<string, object> UserData;

    public int GiftPackId;
    public int PopupCount;
    public int ProductId;
    public int DurationTime;
    public int Limit;
    
    public int Order;


    public int ExpireTime;
    public int CurrentPopupCount;
    public int BoughtCount;
    public bool Unlock;

    public bool IsTakeEffect {
        get {
            // Any nonzero ExpireTime makes this true, including one already in the past.
            if (ExpireTime == 0) {
                return false;
            } else {
                return true;
            }
        }
    }

    public bool IsBought {
        get {
            // With Limit 3 and BoughtCount 3 this reports bought; a Limit of -1 never does.
            if (this.BoughtCount >= this.Limit && this.Limit != -1) {
                return true;
            }
            return false;
        }
    }

    public bool IsExpire {
        get {
            // A duration of -1 never expires. Otherwise an ExpireTime of 0, as before user data
            // loads, counts as expired whenever the clock time is positive.
            if (ExpireTime <= NTPManger.Instance.time && this.DurationTime != -1) {
                return true;
            }

            return false;
        }
    }

    public bool IsPopup {
        get {
            // True once the popup cap is reached: PopupCount 2 with two popups shown gives true,
            // and -1 means unlimited.
            if (this.CurrentPopupCount >= PopupCount && PopupCount != -1) {
                return true;
            }

            return false;
        }
    }


    public void ReloadConfig(Dictionary<string, object> config) {
        this.Config = config;
        this.GiftPackId = this.Config.intValue("giftPackId");
        PopupCount = this.Config.intValue("popupCount");
        this.ProductId = this.Config.intValue("productId");
        DurationTime = this.Config.intValue("durationTime");
        Limit = this.Config.intValue("limit");
        Order = this.Config.intValue("order");
    }

    public void ReloadUserData(Dictionary<string, object> userData) {
        this.UserData = userData;

        // Receiving any user data marks the pack unlocked. Only the constructor sets it to false.
        this.Unlock = true;

        ExpireTime = this.UserData.intValue("expireTime");
        CurrentPopupCount = this.UserData.intValue("popupCount");
        BoughtCount = this.UserData.intValue("boughtCount");

    }


}
