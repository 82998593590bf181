/*
 * Drives one cell of a shop list: it renders either a product or, for the "normal" sub-shop, a
 * purchasable slot, and routes taps on the info and purchase controls to popups, server calls or
 * store purchases. Assigning ProductData or ShopSlotData calls Reload, which picks the slot view
 * or the product view from ShopSubName. Outside the "normal" sub-shop, Reload also reads and then
 * consumes the product's unviewed-message flag. The pages written by ReloadView and ReloadSlotData
 * (m_status and the purchase button's m_status) are read back by PurchseBtnEvent and InfoBtnEvent
 * to decide what a tap does. A one-second timer started in ConstructFromResource keeps the refresh
 * countdown current and is removed in Dispose.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using QuavoLin;
using QuavoLin.NotificationCenter;
using BraleTro;

namespace Desc_Shop
{
    /// <summary>
    /// ShopName and ShopSubName must be assigned before ProductData or ShopSlotData, because
    /// Reload, ReloadView and the tap handlers call Equals on them; ShopName and ShopSubName also
    /// forward to the item cell, so ConstructFromResource must have run first.
    /// </summary>
    public class ShopCellNode2 : UI_ShopCellNode2
    {
        /// <summary>
        /// Reward config of the product last drawn by ReloadView; only its first "list" entry is
        /// used for the key, type and description.
        /// </summary>
        private Dictionary<string, object> _rewardConfig;
        /// <summary>
        /// The inner item display, taken from m_node in ConstructFromResource; the ShopName and
        /// ShopSubName setters and both reload paths dereference it, so they need that call to have
        /// happened.
        /// </summary>
        private Desc_Common.ItemCellNode2 _itemCellNode;

        private ShopData _shopData;
        private ShopProductData _productData;
        public ShopSlotData _shopSlotData;
        private GComponent _shopNode;
        /// <summary>
        /// Whether the product still has an unviewed shop message; once true, ReloadHasNew keeps it
        /// until RemoveNew clears it.
        /// </summary>
        private bool _hasNew = false;
        private string _shopName = null;
        private string _shopSubName = null;

        public ShopCellNode2()
        {
        }

        public ShopData ShopData
        {
            get
            {
                return _shopData;
            }
            set
            {
                _shopData = value;
            }
        }

        public ShopProductData ProductData
        {
            get
            {
                return _productData;
            }
            set
            {
                _productData = value;
                // Assigning null only stores the value and does not redraw, so the cell keeps
                // showing what it drew before.
                if (_productData != null)
                {
                    Reload();
                }
            }
        }

        public ShopSlotData ShopSlotData
        {
            get
            {
                return _shopSlotData;
            }
            set
            {
                _shopSlotData = value;
                // Same rule as ProductData: a non-null slot triggers Reload, while null only
                // clears the field.
                if (_shopSlotData != null)
                {
                    Reload();
                }
            }
        }

        public GComponent ShopNode
        {
            get
            {

                return _shopNode;
            }
            set
            {
                _shopNode = value;
            }
        }

        public bool HasNew
        {
            get
            {
                return _hasNew;
            }
            set
            {
                _hasNew = value;
            }
        }

        public string ShopName
        {
            get
            {
                return _shopName;
            }
            set
            {
                _shopName = value;
                // Passed on to the item cell, which needs _itemCellNode from
                // ConstructFromResource.
                _itemCellNode.ShopName = _shopName;
            }
        }

        public string ShopSubName
        {
            get
            {
                return _shopSubName;
            }
            set
            {
                _shopSubName = value;
                _itemCellNode.ShopSubName = _shopSubName;
            }
        }

        public override void Dispose()
        {
            // Removes the per-second countdown callback so the shared timer stops calling into
            // this disposed cell.
            Timers.inst.Remove(this.OnUpdating);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Calls OnUpdating every second for the life of the cell; Dispose removes it.
            Timers.inst.Add(1.0f, -1, this.OnUpdating);
            // m_node is expected to be an ItemCellNode2, because the lines after it dereference
            // the cast result.
            _itemCellNode = this.m_node as Desc_Common.ItemCellNode2;
            m_purchaseButton.onClick.Add(this.PurchseBtnEvent);
            m_infoBtn.onClick.Add(this.InfoBtnEvent);
            // Tapping the product icon or the VIP cell opens the same info popup as the info
            // button.
            _itemCellNode.m_productIcon.onClick.Add(this.InfoBtnEvent);
            _itemCellNode.m_vipCellNode.onClick.Add(this.InfoBtnEvent);
        }

        private void Reload()
        {
            ShopProductData temporaryProductData = null;
            // The "normal" sub-shop is slot based: the product is looked up from the slot's
            // productId rather than taken from ProductData.
            if (_shopSubName.Equals("normal"))
            {
                temporaryProductData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(_shopSlotData.productId);
                // The product view needs a found product with a non-zero id on an unlocked slot;
                // anything else shows the slot as waiting to be unlocked.
                if (temporaryProductData != null && temporaryProductData.ProductId != 0 && _shopSlotData.isUnlock)
                {
                    //已经解锁
                    this.ReloadView(temporaryProductData);
                }
                else
                {
                    //等待解锁
                    this.ReloadSlotData();
                }
            }
            else
            {
                temporaryProductData = _productData;
                this.ReloadView(temporaryProductData);
                // ReloadHasNew reads the viewed flag before ViewNew marks the message viewed, so
                // the badge reflects the state before this load; swapping the two would read the
                // flag after it is marked.
                this.ReloadHasNew();
                this.ViewNew();
            }
        }

        private void ReloadSlotData()
        {
            // Slot cells never show the new badge; the lock page and hidden limit and effect rows
            // are forced, and the button shows the slot's own unlock cost.
            _itemCellNode.HasNew = false;      
            m_status.selectedPage = "slotLock";
            m_limit.selectedPage = "NO";
            m_effectStatus.selectedPage = "NO";
            m_purchaseButton.m_status.selectedPage = "buy";
            ShopPurchaseButton2 purchaseButton = this.m_purchaseButton as ShopPurchaseButton2;
            purchaseButton.CostConfig = _shopSlotData.costConfig;

            // needLock replaces the buy page, and PurchseBtnEvent then answers a tap with an alert
            // instead of an unlock request.
            if (_shopSlotData.needLock)
            {
                this.m_purchaseButton.m_status.selectedPage = "needLock";
            }
        }

        private void ReloadView(ShopProductData productData)
        {
            _itemCellNode.HasNew = false;
            // Re-enables the purchase button that a successful buy or unlock disabled, so the
            // button only becomes tappable again when this method runs.
            m_purchaseButton.touchable = true;
            _rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(productData.RewardId);
            var rewardList = DictionaryConvert.listValue<string, object>(_rewardConfig, "list");
            // Only the first reward entry is shown, even when the reward lists several.
            Dictionary<string, object> rewardDic = ListConvert.dictionaryValue<object>(rewardList, 0);
            string key = DictionaryConvert.stringValue<string, object>(rewardDic, "key");
            int count = DictionaryConvert.intValue<string, object>(rewardDic, "count");
            Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            var type = DictionaryConvert.stringValue<string, object>(objectUIConfig, "type");
            string fid = DictionaryConvert.stringValue<string, object>(objectUIConfig, "fid");
            string info = DictionaryConvert.stringValue<string, object>(objectUIConfig, "desc", string.Empty);
            string background = DictionaryConvert.stringValue<string, object>(objectUIConfig, "background", string.Empty);

            // In onlyShop a resource shows its amount, for example count 500 gives "+500"; that
            // text still passes through LocalizedStringForKey when Desc is set below.
            if (this.ShopName.Equals("onlyShop") && type.Equals("resource"))
            {
                info = "+" + count;
            }
            else if (this.ShopName.Equals("onlyShop") && type.Equals("heroPiecePack"))
            {
                info = Common.LocalizedStringForKey("获得");
            }

            object temporaryValue = null;
            // A missing url or title is written as null so that a reload does not keep the
            // previous product's icon or title.
            if (productData.Config.TryGetValue("url", out temporaryValue))
            {
                string url = UIPackage.NormalizeURL(ObjectConvert.toString(temporaryValue));
                _itemCellNode.Url = url;
            }
            else
            {
                _itemCellNode.Url = null;
            }
            if (productData.Config.TryGetValue("title", out temporaryValue))
            {
                _itemCellNode.TitleName = ObjectConvert.toString(temporaryValue);
            }
            else
            {
                _itemCellNode.TitleName = null;
            }
            _itemCellNode.Desc = Common.LocalizedStringForKey(info);
            _itemCellNode.Background = background;
            _itemCellNode.ObjectName = key;
            // Resets every page and label this method can change, so the branches below only set
            // what differs from the plain buy state.
            m_purchaseButton.m_status.selectedPage = "buy";
            m_effectStatus.selectedPage = "NO";
            m_effectXYStatus.selectedPage = "text";
            m_limit.selectedPage = "NO";
            m_currentLabel.text = string.Empty;
            _itemCellNode.m_grayStatus.selectedPage = "NO";
            if (type.Equals("item"))
            {
                ItemData itemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData((ItemId)ObjectConvert.toInt(fid));
                // With a limit, the owned text is count over limit, so 2 owned of 5 shows (2/5);
                // without a limit, only items with no effect time show a count, and timed items
                // leave the label empty.
                if (itemData.Limit > 0)
                {
                    m_currentLabel.text = string.Format("{0} [color=#7051af]({1}/{2})[/color]", Common.LocalizedStringForKey("已拥有"), itemData.Count, itemData.Limit);
                }
                else if (itemData.EffectiveTime == 0)
                {
                    m_currentLabel.text = string.Format("{0} [color=#7051af]{1}[/color]", Common.LocalizedStringForKey("已拥有"), itemData.Count);
                }

                // A limited item at or above its limit shows full; otherwise a timed item that is
                // enabled shows bought, which PurchseBtnEvent turns into the refresh window.
                if (itemData.Limit > 0 && itemData.Count >= itemData.Limit)
                {
                    m_purchaseButton.m_status.selectedPage = "full";
                }
                else if (itemData.EffectiveTime > 0 && itemData.IsEnabled)
                {
                    m_purchaseButton.m_status.selectedPage = "bought";
                }

                if (itemData.EffectiveTime > 0)
                {
                    m_effectStatus.selectedPage = "YES";
                    m_effectValueLabel.text = Common.RemainingTimeWDH(itemData.EffectiveTime);
                }
                else
                {
                    m_effectStatus.selectedPage = "NO";
                }

                if (itemData.ItemType.Equals("item.slogan"))
                {
                    m_effectXYStatus.selectedPage = "slogan";
                }
                else
                {
                    m_effectXYStatus.selectedPage = "text";
                }

                // VIP overrides the pages set above: it stays buyable, hides the effect row and
                // shows the remaining days instead of an owned count.
                if (itemData.ItemId == (int)ItemId.VIP)
                {
                    m_effectStatus.selectedPage = "NO";
                    m_purchaseButton.m_status.selectedPage = "buy";
                    if (itemData.IsEnabled)
                    {
                        int temporaryTime = itemData.EffectiveTimeStamp - NTPManger.Instance.time;
                        // Days are rounded up, so 90000 seconds left gives 90000 / 86400 = 1.04,
                        // shown as 2; a VIP that is not enabled shows 0.
                        int day = Mathf.CeilToInt(temporaryTime / (float)(24 * 60 * 60));
                        m_currentLabel.text = string.Format(Common.LocalizedStringForKey("OWN [color=#7051af]{0}[/color] DAYS"), day);
                    }
                    else
                    {
                        m_currentLabel.text = string.Format(Common.LocalizedStringForKey("OWN [color=#7051af]{0}[/color] DAYS"), 0);
                    }
                }

                // For the two stimulant items, the effect row shows the duration of the whole
                // reward stack, so EffectiveTime 600 with count 3 shows 1800.
                if (itemData.ItemId == (int)ItemId.Stimulant_Speed || itemData.ItemId == (int)ItemId.Stimulant)
                {
                    m_effectValueLabel.text = Common.RemainingTimeText(itemData.EffectiveTime * count);
                }
            }
            else if (type.Equals("monsterEgg"))
            {
                MonsterEggData eggData = DataHandler<MonsterEggDataHandler, Dictionary<string, object>>.Instance.GetMonsterEggData(ObjectConvert.toInt(fid));
                this.m_currentLabel.text = string.Format("{0} [color=#7051af]{1}[/color]", Common.LocalizedStringForKey("已拥有"), eggData.count);
            }
            else if (type.Equals("heroPiecePack"))
            {
                HeroPiecePackData eggData = DataHandler<HeroPiecePackDataHandler, Dictionary<string, object>>.Instance.GetHeroPiecePackData(ObjectConvert.toInt(fid));
                this.m_currentLabel.text = string.Format("{0} [color=#7051af]{1}[/color]", Common.LocalizedStringForKey("已拥有"), eggData.count);
            }
            else if (type.Equals("heroPiece"))
            {
                HeroPieceData heroPieceData = DataHandler<HeroPieceDataHandler, Dictionary<string, object>>.Instance.GetHeroPieceData(ObjectConvert.toInt(fid));
                this.m_currentLabel.text = string.Format("{0} [color=#7051af]{1}[/color]", Common.LocalizedStringForKey("已拥有"), heroPieceData.count);
            }

            // Status priority is locked first, then a sold-out product with a refresh timestamp
            // (counted down by OnUpdating), then sold out, then buy. A Limit of 0 never sells out;
            // Limit 3 with BuyCount 3 and a timestamp gives refresh.
            if (productData.Unlock == false)
            {
                m_status.selectedPage = "lock";
                m_purchaseButton.m_status.selectedPage = "lock";
                _itemCellNode.m_grayStatus.selectedPage = "YES";
            }
            else if ((productData.Limit > 0 && productData.Limit <= productData.BuyCount) && productData.RefreshTimeStamp > 0)
            {
                m_status.selectedPage = "refresh";
            }
            else if ((productData.Limit > 0 && productData.Limit <= productData.BuyCount))
            {
                m_status.selectedPage = "soldOut";
            }
            else
            {
                m_status.selectedPage = "buy";
            }

            // Only the unique sub-shop shows the remaining-purchases row, and the remainder is
            // clamped at 0, so Limit 5 with BuyCount 7 gives (0/5).
            if (productData.Limit > 0 && _shopSubName.Equals("unique"))
            {
                m_limit.selectedPage = "YES";
                m_limitLabel.text = String.Format(Common.LocalizedStringForKey("每{0}可购买数量"), Common.RemainingTimeWDH(productData.RefreshTime));
                m_countLabel.text = string.Format("({0}/{1})", Mathf.Max(0, productData.Limit - productData.BuyCount), productData.Limit);
            }
            else
            {
                m_limit.selectedPage = "NO";
            }



            var tempCostConfig = DictionaryConvert.listValue<string, object>(productData.Config, "cost");
            var purchaseButton = this.m_purchaseButton as ShopPurchaseButton2;
            // Assigning the product's "cost" list makes the button redraw its price and
            // affordability page.
            purchaseButton.CostConfig = tempCostConfig;
            // This runs last, so a product with a store identifier always ends on the iap page,
            // replacing any buy, full, bought or lock page set above; the store Product lets the
            // button show the localized price.
            if (productData.ProductIdentifier != null)
            {
                this.m_purchaseButton.m_status.selectedPage = "iap";
                Product product = SingletonData<IAPManager>.Instance.GetProduct(productData.ProductIdentifier);
                purchaseButton.Product = product;
            }


        }

        private void ReloadHasNew()
        {
            // A cell already flagged new stays new here; only RemoveNew clears the flag before
            // this recomputes it.
            if (_hasNew)
            {
                return;
            }

            ShopProductData temporaryProductData = null;
            if (_shopSubName.Equals("normal"))
            {
                temporaryProductData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(_shopSlotData.productId);
            }
            else
            {
                temporaryProductData = _productData;
            }

            // Messages are keyed by "shop" and the product id as a string, and the cell counts as
            // new when that message's "viewed" value is false.
            Dictionary<string, object> message = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData("shop", ObjectConvert.toString(temporaryProductData.ProductId, null));
            _hasNew = !DictionaryConvert.boolValue<string, object>(message, "viewed");

            _itemCellNode.HasNew = _hasNew;
        }

        private void ViewNew()
        {
            ShopProductData temporaryProductData = null;
            if (_shopSubName.Equals("normal"))
            {
                temporaryProductData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(_shopSlotData.productId);
            }
            else
            {
                temporaryProductData = _productData;
            }

            // Marks the message viewed and asks the owning shop node to recount its badges;
            // ShopNode must be an OnlyShopNode for onlyShop and a HonourShopNode otherwise,
            // because the cast results are used without checks.
            DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("shop", ObjectConvert.toString(temporaryProductData.ProductId, null));
            if (this.ShopName.Equals("onlyShop"))
            {
                OnlyShopNode tempShopNode = this.ShopNode as OnlyShopNode;
                tempShopNode.ReloadHasNew();
            }
            else
            {
                HonourShopNode tempShopNode = this.ShopNode as HonourShopNode;
                tempShopNode.ReloadHasNew();
            }
        }

        private void OnUpdating(object param)
        {
            // Only cells on the refresh page have a countdown to update.
            if (!m_status.selectedPage.Equals("refresh"))
            {
                return;
            }

            ShopProductData temporaryProductData = _shopSubName.Equals("normal") ? DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(_shopSlotData.productId) : _productData;
            // Remaining seconds are clamped at 0. Under a day uses hours-minutes-seconds, for
            // example 3600; a day or more uses days-hours-minutes, for example 90000; and 0 shows
            // a zero-seconds text.
            int temporaryTime = Mathf.Max(0, temporaryProductData.RefreshTimeStamp - NTPManger.Instance.time);

            string text = string.Empty;
            if (temporaryTime <= 0)
            {
                text = "0" + Common.LocalizedStringForKey("秒");
            }
            else if (temporaryTime < 24 * 60 * 60)
            {
                text = Common.RemainingTimeHMS(temporaryTime);
            }
            else
            {
                text = Common.RemainingTimeDHM(temporaryTime);
            }
            m_timeLabel.text = string.Format(Common.LocalizedStringForKey("刷新时间：{0}"), text);
        }

        private void RemoveNew()
        {
            // The flag is cleared first because ReloadHasNew returns early while it is set, so
            // only then is it recomputed from the message store.
            HasNew = false;
            this.ReloadHasNew();
        }

        private void InfoBtnEvent()
        {
            ShopProductData temporaryProductData = null;
            if (_shopSubName.Equals("normal"))
            {
                temporaryProductData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(_shopSlotData.productId);
            }
            else
            {
                temporaryProductData = _productData;
            }

            Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(temporaryProductData.RewardId);
            // onlyShop explains the product by its first reward entry, while other shops use the
            // reward key that ReloadView stored on the item cell.
            if (_shopName.Equals("onlyShop"))
            {
                var rewardList = DictionaryConvert.listValue<string, object>(rewardConfig, "list");
                Dictionary<string, object> rewardDic = ListConvert.dictionaryValue<object>(rewardList, 0);
                string key = DictionaryConvert.stringValue<string, object>(rewardDic, "key");

                Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                var type = DictionaryConvert.stringValue<string, object>(objectUIConfig, "type");
                string fid = DictionaryConvert.stringValue<string, object>(objectUIConfig, "fid");
                var title = DictionaryConvert.stringValue<string, object>(objectUIConfig, "title", string.Empty);
                string itemInfo = DictionaryConvert.stringValue<string, object>(objectUIConfig, "itemInfo", string.Empty);
                string desc = DictionaryConvert.stringValue<string, object>(temporaryProductData.Config, "desc");
                // A non-empty "desc" on the product config replaces the object's own item info in
                // the popup.
                if (desc != null && !desc.Equals(string.Empty))
                {
                    itemInfo = desc;
                }

                //resource
                if (type.Equals("resource") || type.Equals("item"))
                {
                    // Resource and item rewards get a plain alert; reward types not named in this
                    // chain open nothing.
                    AlertWindow alertWindow = new AlertWindow(Common.LocalizedStringForKey(title), Common.LocalizedStringForKey(itemInfo), AlertWindowStatus.OnlyOkBtn, null, null);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
                }
                //heropiecepack
                else if (type.Equals("heroPiecePack"))
                {
                    HeroPiecePackData heroPiecePack = DataHandler<HeroPiecePackDataHandler, Dictionary<string, object>>.Instance.GetHeroPiecePackData(ObjectConvert.toInt(fid));
                    BoxInfoMianWindow boxInfoMianWindow = new BoxInfoMianWindow(heroPiecePack);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(boxInfoMianWindow);
                }
                //monsterEgg
                else if (type.Equals("monsterEgg"))
                {
                    MonsterEggData monsterEggData = DataHandler<MonsterEggDataHandler, Dictionary<string, object>>.Instance.GetMonsterEggData(ObjectConvert.toInt(fid));
                    BoxInfoMianWindow boxInfoMianWindow = new BoxInfoMianWindow(monsterEggData);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(boxInfoMianWindow);
                }
            }
            else
            {
                Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(_itemCellNode.ObjectName);
                var type = DictionaryConvert.stringValue<string, object>(objectUIConfig, "type");
                string fid = DictionaryConvert.stringValue<string, object>(objectUIConfig, "fid");

                if (type.Equals("monster"))
                {
                    MonsterData monsterdata = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterData(ObjectConvert.toInt(fid));
                    // Builds a preview monster that is not owned: instance id -1, level 1, no
                    // experience, at its default grade.
                    MonsterInstanceData data = new MonsterInstanceData()
                    {
                        monsterId = monsterdata.monsterId,
                        monsterData = monsterdata,
                        instanceId = -1,
                        grade = monsterdata.defaultGrade,
                        isNew = false,
                        level = 1,
                        exp = 0,
                    };

                    InfoViewMainWindow infoViewMainWindow = new InfoViewMainWindow(data, string.Empty);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(infoViewMainWindow);
                }
                else if (type.Equals("heroPiece"))
                {
                    Common.Log("fid" + fid);
                    HeroPieceData heroPieceData = DataHandler<HeroPieceDataHandler, Dictionary<string, object>>.Instance.GetHeroPieceData(ObjectConvert.toInt(fid));
                    if (heroPieceData != null)
                    {
                        EduHeroData heroData = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(heroPieceData.relateId);
                        if (heroData != null)
                        {
                            // A locked product adds its unlock requirement to the hero popup,
                            // using the same text as the locked branch of PurchseBtnEvent.
                            if (m_status.selectedPage.Equals("lock"))
                            {
                                string unlockString = string.Empty;
                                // Without an unlock config, the requirement is the product's area
                                // id formatted into a localized, colored ship name; otherwise the
                                // unlock system writes the condition in that same color.
                                if (temporaryProductData.UnlockConfig == null)
                                {
                                    var scName = string.Format(Common.LocalizedStringForKey("{0}星飞船"), temporaryProductData.AreaId);
                                    var scNameString = string.Format("[color=#ff431e]{0}[/color]", scName);
                                    unlockString = string.Format(Common.LocalizedStringForKey("需要{0}解锁"), scNameString);
                                }
                                else
                                {
                                    string unlockCondition = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.GetUnlockString("ff431e", temporaryProductData.UnlockConfig, false);
                                    unlockString = string.Format(Common.LocalizedStringForKey("需要{0}解锁"), unlockCondition);
                                }
              
                                InfoViewMainWindow infoViewMainWindow = new InfoViewMainWindow(heroData, unlockString);
                                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(infoViewMainWindow);
                            }
                            else
                            {
                                InfoViewMainWindow infoViewMainWindow = new InfoViewMainWindow(heroData, string.Empty);
                                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(infoViewMainWindow);
                            }
                        }
                    }
                }
                else
                {
                    ShopInfoWindow shopInfoWindow = new ShopInfoWindow(temporaryProductData);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(shopInfoWindow);
                }
            }


            //统计点击商品信息
            if (this._shopData.ShopId == ShopId.Normal)
            {
                var statisticData = new Dictionary<string, object>() { { "productId", _productData.ProductId } };
                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd("Statistic_ShopProductInfoClickCount", statisticData);
            }

            // Every info tap clears the new badge, whichever popup was opened.
            this.RemoveNew();
        }

        private void PurchseBtnEvent()
        {
            ShopProductData temporaryProductData = null;
            if (_shopSubName.Equals("normal"))
            {
                temporaryProductData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(_shopSlotData.productId);
            }
            else
            {
                temporaryProductData = _productData;
            }

            // Checks run in order: previous-slot lock, slot unlock, product status, button status
            // and then the purchase itself, and each earlier case returns.
            if (this.m_purchaseButton.m_status.selectedPage.Equals("needLock"))
            {
                AlertWindow alertWindow = new AlertWindow(null, Common.LocalizedStringForKey("需要解锁上一个槽位"), AlertWindowStatus.OnlyOkBtn, null, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
                return;
            }

            //需要先购买
            if (m_status.selectedPage.Equals("slotLock"))
            {
                // The unlock request is sent with the slot id; success disables the button until
                // ReloadView re-enables it.
                ServerErrorCode result = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.WebUnlockHonourSlot(_shopSlotData.slotId);
                if (result == ServerErrorCode.NoError)
                {
                    m_purchaseButton.touchable = false;
                }
                else if (result == ServerErrorCode.GEM_NOT_ENOUGH)
                {
                    // The IAP alert takes the needed amount from the first slot cost entry, and
                    // its callback reruns this whole handler so the unlock is retried.
                    Dictionary<string, object> resourceData = ListConvert.dictionaryValue<object>(_shopSlotData.costConfig, 0);

                    IAPAlertWindow iapAlertWindow = new IAPAlertWindow(
                        DictionaryConvert.intValue<string, object>(resourceData, "count"),
                        delegate ()
                        {
                            this.PurchseBtnEvent();
                        },
                        null
                        );
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(iapAlertWindow);
                }
                else
                {
                    // Any other error code is shown as the localized text of its name.
                    AlertWindow alertWindow = new AlertWindow(string.Empty, Common.LocalizedStringForKey(ObjectConvert.toString(result)), AlertWindowStatus.OkTitle, null, null);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
                }

                return;
            }

            //按钮状态为购买才可以操作
            if (!m_status.selectedPage.Equals("buy"))
            {
                // Only the lock status explains itself in an alert; taps on refresh or soldOut
                // cells do nothing.
                if (m_status.selectedPage.Equals("lock"))
                {
                    string unlockString = string.Empty;
                    if (temporaryProductData.UnlockConfig == null)
                    {
                        var scName = string.Format(Common.LocalizedStringForKey("{0}星飞船"), temporaryProductData.AreaId);
                        var scNameString = string.Format("[color=#ff431e]{0}[/color]", scName);
                        unlockString = string.Format(Common.LocalizedStringForKey("需要{0}解锁"), scNameString);
                    }
                    else
                    {
                        string unlockCondition = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.GetUnlockString("ff431e", temporaryProductData.UnlockConfig, false);
                        unlockString = string.Format(Common.LocalizedStringForKey("需要{0}解锁"), unlockCondition);
                    }

                    AlertWindow alertWindow = new AlertWindow(Common.LocalizedStringForKey("UNLOCK NEED"), unlockString, AlertWindowStatus.OkTitle, null, null);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
                }
                return;
            }


            //如果需要购买
            if (!m_purchaseButton.m_status.selectedPage.Equals("buy") && !m_purchaseButton.m_status.selectedPage.Equals("iap"))
            {
                // A full button does nothing, and a bought one opens the refresh window for the
                // timed item.
                if (m_purchaseButton.m_status.selectedPage.Equals("bought"))
                {
                    ShopRefreshWindow shopRefreshWindow = new ShopRefreshWindow(temporaryProductData);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(shopRefreshWindow);
                }
                return;
            }

            if (temporaryProductData.ProductIdentifier == null)
            {
                // Products without a store identifier are bought through the shop handler with
                // this cell's sub-shop name; a gem shortfall reuses the IAP alert with the
                // product's first cost entry.
                ServerErrorCode result = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.BuyProduct(_shopData.ShopId, temporaryProductData.ProductId, _shopSubName);
                if (result == ServerErrorCode.NoError)
                {
                    m_purchaseButton.touchable = false;
                }
                else if (result == ServerErrorCode.GEM_NOT_ENOUGH)
                {
                    Dictionary<string, object> resourceData = ListConvert.dictionaryValue<object>(DictionaryConvert.listValue<string, object>(temporaryProductData.Config, "cost"), 0);

                    IAPAlertWindow iapAlertWindow = new IAPAlertWindow(
                        DictionaryConvert.intValue<string, object>(resourceData, "count"),
                        delegate ()
                        {
                            this.PurchseBtnEvent();
                        },
                        null
                        );
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(iapAlertWindow);
                }
                else
                {
                    AlertWindow alertWindow = new AlertWindow(string.Empty, Common.LocalizedStringForKey(ObjectConvert.toString(result)), AlertWindowStatus.OkTitle, null, null);
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
                }
            }
            else
            {
                // The button is disabled and the loading notification posted only when
                // PurchaseProduct returns true.
                bool result = SingletonData<IAPManager>.Instance.PurchaseProduct(temporaryProductData.ProductIdentifier);
                if (result)
                {
                    m_purchaseButton.touchable = false;
                    NotificationCenter.Default.Post("OnlyShopShowWebLoadingShow");
                }
            }

            //统计点击商品信息
            if (this._shopData.ShopId == ShopId.Normal)
            {
                var tempDict = new Dictionary<string, object>() { { "productId", _productData.ProductId } };
                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd("Statistic_ShopProductBuyClickCount", tempDict);
            }
            // Every path that reaches here clears the new badge, while the early returns above do
            // not.
            this.RemoveNew();
        }
    }
}
