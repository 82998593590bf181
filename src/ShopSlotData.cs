/*
 * Represents one shop slot. ReloadConfig reads its id, order and cost. UpdateShopSlotsCount is
 * then called with the number of open slots and the product ids, to set the unlock state, the
 * product shown and whether the slot appears locked.
 */
using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

public class ShopSlotData{

	private Dictionary<string, object> _config;

	public int slotId;
	public int order;
	public bool isUnlock;
    public List<object> costConfig;
    public int shopSlotsCount;

    public int productId;

    public bool needLock;

    public ShopSlotData(){}

	public Dictionary<string, object> Config{
		get{return this._config;}
	}

    public ServerErrorCode CheckResourceEnough{
        get{
            List<object> costConfig = DictionaryConvert.listValue(this._config, "cost", null);
            ServerErrorCode error = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(costConfig);
            return error;
        }
    }

    public void ReloadConfig(Dictionary<string, object> config){
        this._config = config;
        this.slotId = DictionaryConvert.intValue(config, "slotId", 0);
        this.order = DictionaryConvert.intValue(config, "order", 0);
        this.costConfig = DictionaryConvert.listValue(config, "cost", null);
        // The product is cleared until the next UpdateShopSlotsCount call assigns one.
        this.productId = 0;
    }

    public void UpdateShopSlotsCount(int count, List<object> productIds) {
        this.shopSlotsCount = count;
        // Once unlocked, a slot stays unlocked even if a later count is smaller.
        if(!this.isUnlock){
            this.isUnlock = this.shopSlotsCount >= this.slotId;
        }

        // slotId is 1-based, so slot 1 reads productIds[0]; slots past the list keep their previous
        // productId.
        int idx = this.slotId - 1;
        if (idx < productIds.Count) {
            this.productId = productIds.intValue(idx);
        }

        // With count 3, slots 1 to 3 are unlocked. Slot 4 is neither unlocked nor needLock, and
        // slots 5 and up are needLock.
        this.needLock = this.slotId >= (count + 2);
    }


}
