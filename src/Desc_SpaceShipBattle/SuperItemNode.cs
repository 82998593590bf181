/*
 * Shows an owned item's icon together with either a remaining-time countdown or an owned count,
 * chosen through the m_status pages time and count. The node starts hidden. ReloadItemData shows
 * it for a given item id and ReloadRevengeView for RevengeItemId, and both cache the item data in
 * _itemData. For continuous items a FairyGUI timer calls UpdateTime each second to refresh the
 * countdown and to hide the node once the effective time stamp passes. Dispose removes that timer.
 */
using FairyGUI;

namespace Desc_SpaceShipBattle
{

    public class SuperItemNode : UI_SuperItemNode
    {
        ItemData _itemData;
        public bool IsRevenge;
        public ItemId RevengeItemId;

        public SuperItemNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            visible = false;
        }

        public override void Dispose()
        {
            Timers.inst.Remove(this.UpdateTime);

            base.Dispose();
        }

        /// <summary>
        /// Hides the node for ItemId.None, unknown items, expired continuous items and items with a
        /// count of zero.
        /// </summary>
        public void ReloadItemData(ItemId itemId = ItemId.None)
        {
            if (itemId != ItemId.None)
            {
                var itemData = ItemDataHandler.Instance.GetItemData(itemId);
                if (itemData != null)
                {
                    _itemData = itemData;
                    if (_itemData.IsContinuous)
                    {

                        if (NTPManger.Instance.time >= itemData.EffectiveTimeStamp)
                        {
                            visible = false;
                        }
                        else
                        {
                            visible = true;
                            // Registers the per-second refresh and calls UpdateTime once right
                            // away, so the label is filled before the first tick.
                            Timers.inst.Add(1, -1, UpdateTime);
                            UpdateTime(null);
                        }

                        m_status.selectedPage = "time";
                    }
                    else
                    {
                        visible = true;
                        m_status.selectedPage = "count";
                        m_countLabel.text = string.Format("{0} [color=#ff431e]{1}[/color]", Common.LocalizedStringForKey("已拥有"), itemData.Count);
                        if (itemData.Count == 0)
                        {
                            visible = false;
                        }
                    }
                    // The icon is set whenever item data exists, even when the node ends up
                    // hidden.
                    string itemIdStr = ((int)itemId).ToString();
                    var uiconfig = ObjectDataHandler.Instance.GetObjectUIConfig("item", itemIdStr);
                    string url = uiconfig.stringValue("url");

                    m_icon.url = url;
                }
                else
                {
                    visible = false;
                }

            }
            else
            {
                visible = false;
            }
        }

        /// <summary>
        /// Unlike ReloadItemData, an expired continuous item stays visible showing 00:00:00. The
        /// count shown is the owned count plus one, and a count of zero does not hide the node.
        /// </summary>
        public void ReloadRevengeView()
        {
            var itemData = ItemDataHandler.Instance.GetItemData(RevengeItemId);
            if (itemData != null)
            {
                _itemData = itemData;
                if (_itemData.IsContinuous)
                {

                    if (NTPManger.Instance.time >= itemData.EffectiveTimeStamp)
                    {
                        visible = true;
                        m_remainLabel.text = "00:00:00";
                    }
                    else
                    {
                        visible = true;
                        Timers.inst.Add(1, -1, UpdateTime);
                        UpdateTime(null);
                    }

                    m_status.selectedPage = "time";
                }
                else
                {
                    visible = true;
                    m_status.selectedPage = "count";
                    m_countLabel.text = string.Format("{0} [color=#ff431e]{1}[/color]", Common.LocalizedStringForKey("已拥有"), itemData.Count + 1);
                }
                string itemIdStr = _itemData.ItemId.ToString();
                var uiconfig = ObjectDataHandler.Instance.GetObjectUIConfig("item", itemIdStr);
                string url = uiconfig.stringValue("url");

                m_icon.url = url;

            }
            else
            {
                visible = false;
            }
        }

        /// <summary>
        /// Refreshes the count label from the cached item data without reloading, showing the plain
        /// count. Continuous items and an empty cache are left unchanged.
        /// </summary>
        public void SetCountView()
        {
            if (_itemData != null)
            {
                if (!_itemData.IsContinuous)
                {
                    m_countLabel.text = string.Format("{0} [color=#ff431e]{1}[/color]", Common.LocalizedStringForKey("已拥有"), _itemData.Count);
                }
            }
        }

        void UpdateTime(object param)
        {
            if (_itemData == null)
            {
                visible = false;
                return;
            }
            if (_itemData.IsContinuous)
            {
                if (NTPManger.Instance.time >= _itemData.EffectiveTimeStamp)
                {
                    visible = false;
                }
                else
                {
                    var leftTime = _itemData.EffectiveTimeStamp - NTPManger.Instance.time;
                    // With less than 86400 left (one day in seconds) the label uses hours, minutes
                    // and seconds; otherwise it uses days, hours and minutes. For example, 3700
                    // left uses the first format and 90000 the second.
                    if (leftTime < 60 * 60 * 24)
                        m_remainLabel.text = Common.RemainingTimeHMS(leftTime);
                    else
                        m_remainLabel.text = Common.RemainingTimeDHM(leftTime);
                }
            }
        }
    }
}
