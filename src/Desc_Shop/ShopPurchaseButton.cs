/*
 * Shows the cost of a shop purchase, either as a resource icon and count or as a real-money price,
 * plus whether the player can afford the whole cost list. Reload runs whenever CostConfig or
 * Product is assigned and whenever ResourcesDataReloadNotification is posted, and Dispose removes
 * that registration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

namespace Desc_Shop
{
    public class ShopPurchaseButton : UI_ShopPurchaseButton
    {
        private List<object> _costConfig;
        private UnityEngine.Purchasing.Product _product;
        public ShopPurchaseButton()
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
            // Redraws on every resource reload so the affordability page follows the player's
            // current balance.
            NotificationCenter.Default.Register("ResourcesDataReloadNotification",
                this, (NotificationMessage a) =>
                {
                    this.Reload();
                }
            );
        }


        /// <summary>
        /// Does nothing until CostConfig is set. With
        /// several cost entries, the last non-money entry sets the icon and count. A "money" cost
        /// shows the store's localized price when a Product is set, and otherwise "$" with the
        /// configured amount.
        /// </summary>
        public void Reload()
        {
            if (this._costConfig == null)
            {
                return;
            }
            foreach (var value in this._costConfig)
            {
                var resourceData = ObjectConvert.toDictionary(value);
                string key = DictionaryConvert.stringValue<string, object>(resourceData, "key");

                if (key.Equals("money"))
                {
                    float money = DictionaryConvert.floatValue<string, object>(resourceData, "count", 0);
                    if (this._product == null)
                    {
                        // Without a store product, the configured amount is shown with a dollar
                        // sign, so 4.99 gives "$4.99"; a missing count reads as 0.
                        this.m_iapPriceLabel.text = "$" + money;
                    }
                    else
                    {
                        this.m_iapPriceLabel.text = this._product.metadata.localizedPriceString;
                    }
                }
                else
                {
                    int count = DictionaryConvert.intValue<string, object>(resourceData, "count");
                    Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);

                    var url = DictionaryConvert.stringValue<string, object>(objectUIConfig, "url");
                    this.m_icon.url = url;
                    this.m_countLabel.text = Common.simplifyNumber(count);
                }
            }

            // Affordability comes from CheckEnough over the whole list, and only NoError gives the
            // YES page.
            ServerErrorCode levelResult = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(this._costConfig);
            this.m_resourceEnough.selectedPage = (levelResult == ServerErrorCode.NoError ? "YES" : "NO");
        }
    }
}
