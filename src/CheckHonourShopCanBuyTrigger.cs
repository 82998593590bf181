/*
 * Sets Triggered when any honour-shop product in the chosen sub-tab rewards an item whose key
 * appears in the configured objectNames list. The candidate products come from one of two sources,
 * picked by the config's subTabType. Each product's first reward entry is then compared by key
 * against every listed name. No notification is registered here.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class CheckHonourShopCanBuyTrigger : GuideTrigger
{
    public CheckHonourShopCanBuyTrigger()
    {
    }

    protected override void CheckTrigger()
    {
        // A missing objectNames list turns the trigger off and skips the whole scan.
        List<object> objectNames = DictionaryConvert.listValue<string, object>(this.GuideData.TriggerConfig, "objectNames");

        if (objectNames == null)
        {
            Triggered = false;
        }
        else
        {
            string subTabType = DictionaryConvert.stringValue<string, object>(this.GuideData.TriggerConfig, "subTabType");
       
            List<ShopProductData> allProducts = new List<ShopProductData>();

            // The value "normal" reads the shop slots and keeps unlocked slots whose product
            // exists with a nonzero id. Any other value filters the honour shop's unlocked
            // products by their Type string.
            if (subTabType.Equals("normal"))
            {
                List<ShopSlotData> slotList = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetShopSlotProducts();
                // A null slot list is treated as empty, so no candidates are collected.
                if (slotList == null)
                {
                    slotList = new List<ShopSlotData>();
                }
                for (int i = 0; i < slotList.Count; i++)
                {
                    ShopSlotData slot = slotList[i];
                    ShopProductData data = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(slot.productId);

                    if (data != null && data.ProductId != 0 && slot.isUnlock)
                    {
                        allProducts.Add(data);
                    }
                }
            }
            else
            {
                List<ShopProductData> all = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetUnlockProducts(ShopId.Honour);

                foreach (ShopProductData data in all)
                {
                    if (data.Type.Equals(subTabType))
                    {
                        allProducts.Add(data);
                    }
                }
            }

            for (int i = 0; i < allProducts.Count; i++)
            {
                ShopProductData product = allProducts[i];
            
                Dictionary<string, object> reward = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(product.RewardId);

                // Products whose reward config is not found are skipped.
                if (reward != null)
                {
                    List<object> rewardItems = DictionaryConvert.listValue<string, object>(reward, "list");

                    // Only the first item in the reward's list is compared against the names.
                    Dictionary<string, object> info = ListConvert.dictionaryValue<object>(rewardItems, 0);

                    string key = DictionaryConvert.stringValue<string, object>(info, "key");

                    for (int j = 0; j < objectNames.Count; j++)
                    {
                        string name = ListConvert.stringValue<object>(objectNames, j);

                        if (key.Equals(name))
                        {
                            // A match sets Triggered. The break leaves only the name loop, so
                            // later products are still scanned.
                            Triggered = true;
                            break;
                        }
                    }
                }
            }
        }
    }
}
