/*
 * Shows one timed or counted item (buff) icon and a small info popup on tap. Assigning ItemId
 * looks up ItemData; assigning ItemData adds a spine effect for gold buffs, then calls Reload.
 * Reload hides the node unless the data is active. Otherwise it sets the icon and background, then
 * either writes the owned count or starts a one-second timer that redraws the remaining time. An
 * "ItemDataReloadNotification" makes the node re-pick whichever gold buff is active. Dispose
 * removes both timers, the notification registration and child actions.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;

namespace Desc_Icon
{
    public class ItemUseNode : UI_ItemUseNode
    {

        /// <summary>
        /// Non-null while a popup menu is shown; a tap closes the menu when this is set and opens
        /// one when it is not.
        /// </summary>
        private Desc_SplitUI.PopupMenu _menu;

        private ItemId _itemId;

        private ItemData _itemData;

        /// <summary>
        /// When false, Reload returns at once, leaving visibility, icon, title and timer as they
        /// were.
        /// </summary>
        private bool _canReload = true;

        public ItemUseNode()
        {

        }

        public ItemId ItemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                _itemId = value;
                // Both 0 and NotFound mean no item, which clears ItemData; the Reload that follows
                // then hides the node.
                if (_itemId != 0 && _itemId != ItemId.NotFound)
                {
                    ItemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(_itemId);
                }
                else
                {
                    ItemData = null;
                }
            }
        }

        public ItemData ItemData
        {
            get
            {
                return _itemData;
            }
            set
            {
                _itemData = value;
                // Gold buffs get a looping "ui1" spine effect centred on the background.
                if (_itemData != null && (_itemData.ItemId == (int)ItemId.GoldBuff || _itemData.ItemId == (int)ItemId.GoldFifthBuff))
                {
                    Spine.Unity.SkeletonAnimation sa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_151", 2f, null);
                    AddChild(sa.graph);
                    sa.graph.xy = new Vector2(m_background.x + m_background.size.x / 2, m_background.y + m_background.size.y / 2);
                    sa.setAnimationForTrack(0, "ui1", true, 0f);
                    sa.wrapper.supportStencil = true;
                }
                Reload();
            }
        }

        public bool CanReload
        {
            get
            {
                return _canReload;
            }
            set
            {
                _canReload = value;
            }
        }

        public override void Dispose()
        {
            FairyGUIAction.stopAllChildActions(this, false);
            // Removes the auto-hide timer started on tap and the countdown timer started by
            // Reload.
            Timers.inst.Remove(HideMenu);
            Timers.inst.Remove(UpdateItem);
            NotificationCenter.Default.RemoveRegister(this);

            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            onClick.Add(ItemUseEvent);

            // Any item data reload re-evaluates the gold buffs. The result goes straight into
            // _itemData, bypassing the ItemData setter and leaving _itemId unchanged.
            NotificationCenter.Default.Register("ItemDataReloadNotification", this, (msg) =>
            {
                CheckHadGoldBuff();
            });
        }

        /// <summary>
        /// The fifth buff wins over the plain gold buff when both are active. If neither is active,
        /// _itemData becomes null and Reload hides the node. GetItemData must return an object for
        /// both ids.
        /// </summary>
        public void CheckHadGoldBuff()
        {
            ItemData itemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(ItemId.GoldFifthBuff);
            if (itemData.IsActive)
            {
                _itemData = itemData;
            }
            else
            {
                itemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(ItemId.GoldBuff);
                if (itemData.IsActive)
                {
                    _itemData = itemData;
                }
                else
                {
                    _itemData = null;
                }
            }
            Reload();
        }

        public void Reload()
        {
            if (!_canReload)
            {
                return;
            }

            // Clearing any existing timer first means repeated Reload calls never run more than
            // one countdown at once.
            Timers.inst.Remove(UpdateItem);

            if (_itemData == null || !_itemData.IsActive)
            {
                visible = false;
            }
            else
            {
                visible = true;

                Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("item", _itemData.ItemId.ToString());
                m_icon.url = DictionaryConvert.stringValue(uiConfig, "url");

                if (_itemData.ItemId == (int)ItemId.GoldBuff || _itemData.ItemId == (int)ItemId.GoldFifthBuff)
                {
                    m_background.url = UIPackage.NormalizeURL("ui://Resource_Icon/ItemUseBg1");
                }
                else
                {
                    m_background.url = UIPackage.NormalizeURL("ui://Resource_Icon/ItemUseBg2");
                }

                // Called once right away so the title is correct before the first tick. A repeat
                // count of 0 keeps the timer firing every second until it is removed.
                if (_itemData.IsContinuous)
                {
                    UpdateItem(null);
                    Timers.inst.Add(1f, 0, UpdateItem);
                }
                else
                {
                    // Non-continuous items show the localized owned label followed by the count in
                    // red-orange markup.
                    title = string.Format("{0} [color=#ff431e]{1}[/color]", Common.LocalizedStringForKey("已拥有"), _itemData.Count);
                }
            }
        }

        private void ItemUseEvent()
        {
            if (_itemData == null)
            {
                return;
            }

            // A pending auto-hide is cancelled before toggling, so an old timer cannot close a
            // menu opened later.
            Timers.inst.Remove(HideMenu);

            if (_menu != null)
            {
                HideMenu(null);
            }
            else
            {
                ShowMenu();
                // Repeat count 1: the menu closes itself once, three seconds after opening.
                Timers.inst.Add(3f, 1, HideMenu);
            }
        }

        /// <summary>
        /// Content depends on the item. Gold buffs show the gold rate; the two stimulants show
        /// their localized description. Any other item gets an empty menu at its default size.
        /// </summary>
        private void ShowMenu()
        {
            _menu = Desc_SplitUI.UI_PopupMenu.CreateInstance() as Desc_SplitUI.PopupMenu;
            AddChild(_menu);
            _menu.AsRoot = true;

            if (_itemData.ItemId == (int)ItemId.GoldBuff || _itemData.ItemId == (int)ItemId.GoldFifthBuff)
            {
                UI_GoldBuffInfoNode infoNode = UI_GoldBuffInfoNode.CreateInstance();
                // The effect value is read as an int and multiplied by 100, so a value of 1 shows
                // "+100%".
                infoNode.m_desc2.text = string.Format("+{0}%", ObjectConvert.toInt(_itemData.GetEffectData("addGoldRate").Value, 0) * 100);
                _menu.AddChild(infoNode);
                _menu.size = new Vector2(668, 224);
                _menu.Direction = Desc_SplitUI.ArrowDirection.Left;
                // The anchor's y of 112 is half the 224 height, so the left-pointing arrow sits at
                // the menu's vertical middle. The stimulant branch uses 86 for a height of 171 in
                // the same way.
                _menu.AnchorPoint = new Vector2(0, 112);
            }
            else if (_itemData.ItemId == (int)ItemId.Stimulant_Speed || _itemData.ItemId == (int)ItemId.Stimulant)
            {
                Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("item", _itemData.ItemId.ToString());
                string desc = DictionaryConvert.stringValue(uiConfig, "desc");
                Desc_SpaceShipBattle.UI_SuperItemInfoNode infoNode = Desc_SpaceShipBattle.UI_SuperItemInfoNode.CreateInstance();
                infoNode.m_title.text = Common.LocalizedStringForKey(desc);
                _menu.AddChild(infoNode);
                _menu.size = new Vector2(540, 171);
                _menu.Direction = Desc_SplitUI.ArrowDirection.Left;
                _menu.AnchorPoint = new Vector2(0, 86);
            }

            // Places the menu at this node's right edge, vertically centred, which matches the
            // left arrow.
            _menu.xy = new Vector2(size.x, size.y / 2);
            FairyGUIAction.ShowMenu(_menu);
        }

        /// <summary>
        /// The object parameter matches the timer callback signature. _menu is cleared even when
        /// already null, so the next tap opens a fresh menu.
        /// </summary>
        private void HideMenu(object param = null)
        {
            if (_menu != null)
            {
                FairyGUIAction.HideMenu(_menu);
            }
            _menu = null;
        }

        private void UpdateItem(object param = null)
        {
            if (_itemData == null)
            {
                return;
            }

            // Seconds left, counted against NTP time. Under 86400 (one day) the title uses
            // hours:minutes:seconds; 90000 or more switches to days:hours:minutes. Negative values
            // are clamped to 0 for formatting.
            int remaining = _itemData.EffectiveTimeStamp - NTPManger.Instance.time;
            if (remaining < 86400)
            {
                title = Common.RemainingTimeHMS(Mathf.Max(0, remaining), 3);
            }
            else
            {
                title = Common.RemainingTimeDHM(Mathf.Max(0, remaining), 3);
            }

            // Once expired, the title reads zero. Reload removes this timer and hides the node if
            // the item is no longer active.
            if (remaining < 0)
            {
                title = "00:00:00";
                Reload();
            }
        }
    }
}
