/*
 * Drives the spaceship page for one ship. Assigning SpaceShipData picks the unlocked, coming-soon
 * or locked state by comparing grades with the current ship, lays out the locked-state production
 * preview, and fills the part list with SpaceShipPartNode items. The previous and next buttons
 * step through ships by id, reassign SpaceShipData and broadcast the switch. A data-reload
 * notification refreshes either only the parts or the whole view, depending on whether the current
 * ship is shown. One SpaceShipPartInfoNode popup is reused for part tooltips and hidden by a
 * three-second timer, which Dispose cancels along with the notification registrations.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_SpaceShip
{
    public class SpaceShipPartListNode : UI_SpaceShipPartListNode
    {
        /// <summary>
        /// Tooltip popup now on screen, or null; it is created on first use and cleared when
        /// hidden.
        /// </summary>
        SpaceShipPartInfoNode _infoNode;
        SpaceShipData _spaceShipData;

        UI_SpaceShipPopupNode _shipNode;
        public SpaceShipPartListNode()
        {
        }

        public UI_SpaceShipPopupNode ShipNode
        {
            set
            {
                _shipNode = value;
            }
            get
            {
                return _shipNode;
            }
        }

        public SpaceShipData SpaceShipData
        {
            set
            {
                _spaceShipData = value;
                Reload();
            }
            get
            {
                return _spaceShipData;
            }

        }
        public static string SwitchSpaceShipNotification = "SwitchSpaceShipNotification";
        public void Reload()
        {
            // Any ship whose grade is at or below the player's current ship counts as unlocked.
            var currentShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
            if (currentShipData.Grade >= _spaceShipData.Grade)
            {
                m_status.selectedPage = "unlocked";
            }
            else if (_spaceShipData.ComingSoon)
            {
                m_status.selectedPage = "comingSoon";
            }
            else
            {
                m_status.selectedPage = "locked";
                m_unlockNode.m_unlockAreaLabel.text = string.Format(Common.LocalizedStringForKey("开启第{0}个区域"), _spaceShipData.AreaId);
                var values = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetProductionConfig(_spaceShipData.SpaceShipId);
                if (values != null)
                {
                    var storage = DictionaryConvert.intValue(values, "storage");
                    var produceTime = DictionaryConvert.intValue(values, "produceTime");
                    var basicCount = DictionaryConvert.intValue(values, "basicCount");
                    // Daily output is the count per cycle times the seconds in a day, divided by
                    // the cycle length in seconds, with integer truncation; e.g. basicCount 2 and
                    // produceTime 600 give 2*86400/600 = 288.
                    var each_day_count = basicCount * 60 * 60 * 24 / produceTime;
                    m_unlockNode.m_everydayCountLabel.text = "+" + each_day_count;
                    m_unlockNode.m_storageCountLabel.text = "+" + storage;
                }
                // Each row's width is its label plus its count plus 20 of spacing. The wider row
                // is centred, and both labels take the same x shifted by half that row's label
                // width, so the two rows line up; e.g. width 600 and rows of 180 and 140 with a
                // 100-wide label give startX = (600-180)/2 + 50 = 260.
                var totalWidth = m_unlockNode.m_everydayLabel.actualWidth + m_unlockNode.m_everydayCountLabel.actualWidth + 20;
                var totalWidth1 = m_unlockNode.m_storageLabel.actualWidth + m_unlockNode.m_storageCountLabel.actualWidth + 20;
                var startX = 0f;
                if (totalWidth > totalWidth1)
                {
                    startX = (this.actualWidth - totalWidth) / 2;
                    startX = startX + m_unlockNode.m_everydayLabel.actualWidth / 2;
                }
                else
                {
                    startX = (this.actualWidth - totalWidth1) / 2;
                    startX = startX + m_unlockNode.m_storageLabel.actualWidth / 2;
                }
                m_unlockNode.m_everydayLabel.x = startX;
                m_unlockNode.m_storageLabel.x = startX;
            }

            // Button visibility follows grade, while the button handlers step by SpaceShipId.
            m_previousBtn.visible = _spaceShipData.Grade > currentShipData.Grade;
            m_nextBtn.visible = _spaceShipData.Grade < DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.SpaceShips.Count;
            m_titleLabel.text = Common.LocalizedStringForKey(_spaceShipData.Name);

            ReloadParts();
        }


        /// <summary>
        /// Setting numItems first makes the list hold one child per part id, so GetChildAt(index)
        /// returns an item for each index. ShipNode and SpaceShipData are set before PartData
        /// because the PartData setter reloads the item, and that reload reads the ship data.
        /// </summary>
        void ReloadParts()
        {
            var partsIds = _spaceShipData.GetPartIdStrings();
            m_list.numItems = partsIds.Count;
            for (var index = 0; index < partsIds.Count; index++)
            {
                var partId = partsIds[index];
                var item = m_list.GetChildAt(index) as SpaceShipPartNode;
                item.ShipNode = _shipNode;
                item.SpaceShipData = _spaceShipData;
                item.PartData = _spaceShipData.GetPartData(ObjectConvert.toInt(partId, 0));
            }
        }

        public override void Dispose()
        {
            // Cancels a pending auto-hide so it cannot fire on a disposed node.
            Timers.inst.Remove(RemoveInfoNode);
            FairyGUIAction.stopAllChildActions(this);
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            m_previousBtn.onClick.Add(PreviousBtnEvent);
            m_nextBtn.onClick.Add(NextBtnEvent);
            // The guide notification is posted before the reload runs.
            NotificationCenter.Default.Register("SpaceShipDataReloadNotification", this, (msg) =>
            {
                NotificationCenter.Default.Post("GuideStepInUpgradeShipPartNotification");
                SpaceShipDataReload(msg);
            });
        }

        private void PartIconBtnEvent(EventContext context)
        {
            var icon = context.sender as SpaceShipPartIconNode;
            // Tapping the icon whose part is already shown hides the popup; any other tap moves
            // and refills the same popup.
            if (_infoNode != null && _infoNode.PartData == icon.PartData)
            {
                RemoveInfoNode();
            }
            else
            {
                var center = Vector2.zero;
                // The attach point matches the arrow set by SpaceShipPartInfoNode: bottom centre
                // of the icon for parts below 4 (arrow up), top centre otherwise (arrow down).
                if (icon.PartData.PartId < 4)
                {
                    center = (icon.xy + new Vector2(icon.size.x / 2, icon.size.y));
                }
                else
                {
                    center = (icon.xy + new Vector2(icon.size.x / 2, 0));
                }
                if (_infoNode == null)
                {
                    _infoNode = UI_SpaceShipPartInfoNode.CreateInstance() as SpaceShipPartInfoNode;
                    AddChild(_infoNode);
                }
                _infoNode.PartData = icon.PartData;
                // Converts the point from the icon's parent space to this node's space through the
                // root, because the icon sits in a different container.
                _infoNode.xy = RootToLocal(icon.parent.LocalToRoot(center, GRoot.inst), GRoot.inst);

                FairyGUIAction.ShowMenu(_infoNode);
                _infoNode.TriggerBatchingState();
                // Removing first restarts the one-shot three-second auto-hide on every tap.
                Timers.inst.Remove(RemoveInfoNode);
                Timers.inst.Add(3, 1, RemoveInfoNode);
                var dic = icon.PartData.GetCurrentBattleConfig();
                var skillId = ListConvert.stringValue(DictionaryConvert.getKeysList(dic), 0);
                // Broadcasts the tapped part's skill id, taken from the first key of its current
                // battle config.
                NotificationCenter.Default.Post("PartIconOnClick", null, skillId);
            }
        }
        void RemoveInfoNode(object param = null)
        {
            if (_infoNode == null)
            {
                return;
            }
            FairyGUIAction.HideMenu(_infoNode);
            // Dropping the reference means the next tap creates a fresh popup rather than reusing
            // the hidden one.
            _infoNode = null;
        }


        void PreviousBtnEvent()
        {
            NotificationCenter.Default.Post("GuideStepInUpgradeSpaceShipGuideNotification");
            // Id is clamped to at least 1, so on the first ship this reloads the same ship and
            // still posts the switch.
            var index = Math.Max(1, _spaceShipData.SpaceShipId - 1);
            SpaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetSpaceShipDataById(index);
            NotificationCenter.Default.Post(SwitchSpaceShipNotification, null, SpaceShipData);
        }
        void NextBtnEvent()
        {
            NotificationCenter.Default.Post("GuideStepInUpgradeSpaceShipGuideNotification");
            // Id is clamped to the ship count, so on the last ship this reloads the same ship.
            var index = Math.Min(DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.SpaceShips.Count, _spaceShipData.SpaceShipId + 1);
            SpaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetSpaceShipDataById(index);
            NotificationCenter.Default.Post(SwitchSpaceShipNotification, null, SpaceShipData);
        }
        /// <summary>
        /// When another ship is on screen, only its parts refresh. When the current ship is shown,
        /// reassigning it reruns Reload, so the lock state and buttons update too.
        /// </summary>
        void SpaceShipDataReload(NotificationMessage msg)
        {
            var currentShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
            if (SpaceShipData.SpaceShipId != currentShipData.SpaceShipId)
            {
                ReloadParts();
            }
            else
            {
                SpaceShipData = currentShipData;
            }

        }

        /// <summary>
        /// Returns the first part item, in list order, whose upgrade is affordable now, or null
        /// when none is.
        /// </summary>
        public SpaceShipPartNode GetCanUpgradePartItem()
        {
            var partsIds = _spaceShipData.GetPartIdStrings();
            for (var index = 0; index < partsIds.Count; index++)
            {
                var item = m_list.GetChildAt(index) as SpaceShipPartNode;
                if (item.CanUpgradeButton())
                {
                    return item;
                }
            }
            return null;
        }
        public SpaceShipPartNode GetUpgradePartItem(int partId)
        {
            var partsIds = _spaceShipData.GetPartIdStrings();
            for (var index = 0; index < partsIds.Count; index++)
            {
                var item = m_list.GetChildAt(index) as SpaceShipPartNode;
                if (item.PartData.PartId == partId)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Plays the progress animation at the part's new level on the first item with the same
        /// part id; if no item matches, the callback is never invoked.
        /// </summary>
        public void PlayUpgradeAnimation(SpaceShipPartData partData, DG.Tweening.TweenCallback callback)
        {
            var partsIds = _spaceShipData.GetPartIdStrings();
            for (var index = 0; index < partsIds.Count; index++)
            {
                var partId = partsIds[index];
                var item = m_list.GetChildAt(index) as SpaceShipPartNode;
                if (item.PartData.PartId == partData.PartId)
                {
                    item.PlayUpgradeAnimation(partData.Level, callback);
                    break;
                }
            }
        }
    }

}
