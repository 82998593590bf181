/*
 * Shows the same cost display as ShopPurchaseButton and is the type ShopCellNode2 casts its
 * purchase button to. Reload redraws the icon, count or store price and the affordability page
 * whenever CostConfig or Product is set or ResourcesDataReloadNotification is posted, and Dispose
 * removes that registration. Unlike ShopPurchaseButton, a failure while reading a non-money entry
 * is logged together with the whole cost list instead of being passed on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

namespace Desc_Shop
{
    public class ShopPurchaseButton2 : UI_ShopPurchaseButton2
    {
        private List<object> _costConfig;
        private UnityEngine.Purchasing.Product _product;
        public ShopPurchaseButton2()
        {
        }

        public List<object> CostConfig
        {
            get
            {
                return _costConfig;
            }
            set
            {
                _costConfig = value;
                this.Reload();
            }
        }

        public UnityEngine.Purchasing.Product Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
                this.Reload();
            }
        }

        public override void Dispose()
        {
            // Drops the notification registration so Reload is no longer called on a disposed
            // button.
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            NotificationCenter.Default.Register("ResourcesDataReloadNotification",
                this, (NotificationMessage a) =>
                {
                    this.Reload();
                }
            );
        }


        /// <summary>
        /// Does nothing until CostConfig has been set. Registration in ConstructFromResource can call
        /// this on a notification before any cost has been assigned.
        /// </summary>
        public void Reload()
        {
            if (this._costConfig == null)
            {
                return;
            }
            // Each non-money entry overwrites the icon and count, so with several entries the last
            // one is shown.
            foreach (var value in this._costConfig)
            {
                var resourceData = ObjectConvert.toDictionary(value);
                string key = DictionaryConvert.stringValue<string, object>(resourceData, "key");

                if (key.Equals("money"))
                {
                    float money = DictionaryConvert.floatValue<string, object>(resourceData, "count", 0);
                    if (this._product == null)
                    {
                        // Without a store product, the configured amount gets a dollar sign, so
                        // 4.99 shows "$4.99".
                        this.m_iapPriceLabel.text = "$" + money;
                    }
                    else
                    {
                        this.m_iapPriceLabel.text = this._product.metadata.localizedPriceString;
                    }
                }
                else
                {
                    // A failing entry is logged with the serialized cost list and skipped, so the
                    // remaining entries and the affordability check still run.
                    try
                    {
                        int count = DictionaryConvert.intValue<string, object>(resourceData, "count");
                        Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);

                        var url = DictionaryConvert.stringValue<string, object>(objectUIConfig, "url");
                        this.m_icon.url = url;
                        this.m_countLabel.text = Common.simplifyNumber(count);
                    }catch(Exception e)
                    {
                        Debug.LogError("获取金币个数报错 " + e + " 数据 " + JsonParse.SerializeObject(_costConfig));
                    }

                }
            }

            // Only NoError from CheckEnough over the whole list shows the YES page.
            ServerErrorCode levelResult = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(this._costConfig);
            this.m_resourceEnough.selectedPage = (levelResult == ServerErrorCode.NoError ? "YES" : "NO");
        }
    }
}
