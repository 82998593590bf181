/*
 * Renders one part row of the spaceship page and sends its upgrade and repair requests. Reload
 * picks the row's state page from the part status, the max-level flag, the social requirement and
 * whether item repair is unlocked, then fills the cost buttons and the progress bar. The cost and
 * resource-fix buttons share CostBtnEvent, which calls UpgradePart or FixPart and locks the
 * buttons until a later Reload re-enables them, e.g. on the ReloadData or SocialDataReload
 * notifications. SpaceShipData and ShipNode must be set before PartData, because the PartData
 * setter runs Reload, which reads the ship data, and a successful upgrade uses the ship node.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace Desc_SpaceShip
{
    public class SpaceShipPartNode : UI_SpaceShipPartNode
    {
        UI_SpaceShipPopupNode _shipNode;
        SpaceShipData _spaceShipData;
        SpaceShipPartData _partData;
        public SpaceShipPartNode()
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
            }
            get
            {
                return _spaceShipData;
            }
        }

        public SpaceShipPartData PartData
        {
            set
            {
                _partData = value;
                Reload();
            }
            get
            {
                return _partData;
            }
        }
        /// <summary>
        /// Toggles touch on all four action buttons together; it is set false while a request is
        /// pending and back to true at the start of every Reload.
        /// </summary>
        bool Touchable
        {
            set
            {
                m_costBtn.touchable = value;
                m_resourceFixButton.touchable = value;
                m_itemFixButton.touchable = value;
                m_upgradeButton.touchable = value;
            }
        }

        //==================reload setting==========
        public void Reload()
        {
            var costBtn = m_costBtn as Desc_Common.CostButton;
            Touchable = true;
            var partIcon = m_icon as SpaceShipPartIconNode;
            partIcon.PartData = _partData;
            m_nameLabel.text = Common.LocalizedStringForKey(_partData.Name);

            // Normal parts show the next level's cost, which is an upgrade; other parts show the
            // current level's cost, which is a repair.
            var isNormalStatus = _partData.Status == SpaceShipPartDataStatus.Normal;
            var nextConfig = _partData.GetNextLevelConfig();
            var currentConfig = _partData.GetCurrentLevelConfig();

            var currentLevelCostConfigs = DictionaryConvert.listValue(currentConfig, "cost");
            var nextLevelCostConfigs = DictionaryConvert.listValue(nextConfig, "cost");
            List<object> costConfigs = null;
            if (isNormalStatus)
            {
                costConfigs = nextLevelCostConfigs;
            }
            else
            {
                costConfigs = currentLevelCostConfigs;
            }


            // Whether the item-repair system is unlocked decides between the FixItem and Fix pages
            // for parts that are not Normal.
            var itemUncheck = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("fixItem");

            if (isNormalStatus)
            {
                m_status.selectedPage = "Upgrade";
                // At max level the cost button is hidden, and the full-level button shows the
                // part's fuel ability data.
                if (_partData.IsMaxLevel())
                {
                    m_costBtn.visible = false;
                    m_status.selectedPage = "fullLevel";
                    var btn = m_fullLevelButton as ShipPaFullLevelAbilityButton;
                    var dic = _partData.GetAbilityData();
                    btn.name = "fuel";
                    btn.BattleConfig = DictionaryConvert.objectValue(dic, "fuel");
                }
                else
                {
                    // CanSocial returns a string; any value other than "none" switches the row to
                    // the social page and puts the upgrade button in its bind state.
                    var isSocial = _spaceShipData.CanSocial(_partData.PartId);
                    m_costBtn.visible = true;
                    if (isSocial.Equals("none"))
                    {
                        m_status.selectedPage = "Upgrade";
                    }
                    else
                    {
                        m_status.selectedPage = "SocialUpgrade";
                        m_upgradeButton.m_status.selectedPage = "bind";
                    }
                }
            }
            else if (itemUncheck)
            {
                m_status.selectedPage = "FixItem";
                var costItem = DictionaryConvert.dictionaryValue(currentConfig, "costItem");
                var itemFixBtn = m_itemFixButton as SpaceShipFixButton;
                itemFixBtn.CostConfig = costItem;
            }
            else
            {
                m_status.selectedPage = "Fix";
            }


            if (costConfigs != null)
            {
                var recoverFixButton = m_resourceFixButton as SpaceShipFixButton;
                // Each pass overwrites the buttons' CostConfig, so when there are several cost
                // entries the last one is what stays shown.
                foreach (var config in costConfigs)
                {
                    // The entry is copied so the count scaling below leaves the level config
                    // unchanged.
                    var value = DictionaryConvert.copy(ObjectConvert.toDictionary(config));
                    if (isNormalStatus)
                    {
                        costBtn.CostConfig = value;
                    }
                    else
                    {
                        var recoverRate = DictionaryConvert.floatValue(currentConfig, "recoverRate", 0);
                        // Repair cost is the level cost times recoverRate, truncated; e.g. count
                        // 500 at rate 0.3 gives 150, and 333 at 0.5 gives 166. A missing
                        // recoverRate defaults to 0, which makes the cost 0.
                        value["count"] = (int)(DictionaryConvert.intValue(value, "count", 0) * recoverRate);
                        costBtn.CostConfig = value;
                        recoverFixButton.CostConfig = value;
                    }
                }
            }

            var partProgress = m_progress as SpaceShipPartUpgradeProgressNode;
            partProgress.PartData = _partData;
        }
        //==================event setting==========
        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            m_costBtn.onClick.Add(CostBtnEvent);
            // Both the cost button and the resource-fix button go through CostBtnEvent, which
            // chooses between upgrade and repair by the part's status.
            m_resourceFixButton.onClick.Add(CostBtnEvent);
            m_itemFixButton.onClick.Add(ItemFixBtnEvent);
            m_upgradeButton.onClick.Add(UpgradeBtnEvent);

            // Either notification re-renders the row, which also re-enables the buttons.
            NotificationCenter.Default.Register("ReloadData", this, (msg) =>
            {
                Reload();
            });
            NotificationCenter.Default.Register("SocialDataReload", this, (msg) =>
            {
                Reload();
            });
        }

        private void CostBtnEvent()
        {
            // These are posted before the null check, so they fire even when there is no part
            // data.
            NotificationCenter.Default.Post("TouchSpaceShipPartCostButtonNotification");
            NotificationCenter.Default.Post("GuideStepInUpgradeSpaceShipGuideNotification");

            if (PartData == null)
            {
                return;
            }
            // True when this request reaches the last level, e.g. Level 9 with MaxLevel 10. For
            // such a request, resource updates on the spaceship window are paused, and they are
            // resumed only if the request fails.
            var isMaxLevel = PartData.Level + 1 == PartData.MaxLevel;
            if (isMaxLevel)
            {
                StopUpdateResource();
            }
            // The buttons are locked before the request so a second tap cannot send it again.
            Touchable = false;
            var error = ServerErrorCode.NoError;
            if (PartData.Status == Desc_SpaceShip.SpaceShipPartDataStatus.Normal)
            {
                error = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.UpgradePart(PartData.PartId);
            }
            else
            {
                error = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.FixPart(PartData.PartId, "cost");
            }

            // On failure the error code is localized into an alert and the buttons unlock; on
            // success they stay locked until the next Reload.
            if (error != ServerErrorCode.NoError)
            {
                if (isMaxLevel)
                {
                    RecoverUpdateResource();
                }
                var win = new AlertWindow(null, Common.LocalizedStringForKey(ObjectConvert.toString(error)), AlertWindowStatus.OkTitle, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
                Touchable = true;
            }
            else
            {
                // After a successful upgrade, the ship popup stops taking touches while the ship
                // node plays its upgrade sequence.
                if (PartData.Status == Desc_SpaceShip.SpaceShipPartDataStatus.Normal)
                {
                    _shipNode.touchable = false;
                    var spaceShip2 = _shipNode.m_spaceShip as SpaceShipNode;
                    spaceShip2.PlayUpgradeUI1();
                }
            }
        }

        void StopUpdateResource()
        {
            // Does nothing when the spaceship window is not open.
            var spaceshipPopupNode = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetPopupWindow<SpaceShipWindow>("SpaceShipPopupNode");
            if (spaceshipPopupNode != null)
                spaceshipPopupNode.StopUpdateResource();
        }

        void RecoverUpdateResource()
        {
            var spaceshipPopupNode = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetPopupWindow<SpaceShipWindow>("SpaceShipPopupNode");
            if (spaceshipPopupNode != null)
                spaceshipPopupNode.RecoverUpdateResource();
        }

        private void UpgradeBtnEvent()
        {
            if (PartData == null)
            {
                return;
            }

            // Opens the bind-and-invite window used for social upgrades of this part.
            var window = new BindAndInviteWindow(_partData);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
        }

        private void ItemFixBtnEvent()
        {
            if (PartData == null)
            {
                return;
            }
            // Item repair sends the request before locking the buttons, and it locks them only on
            // success.
            var error = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.FixPart(PartData.PartId, "costItem");
            if (error != ServerErrorCode.NoError)
            {
                var win = new AlertWindow(null, Common.LocalizedStringForKey(ObjectConvert.toString(error)), AlertWindowStatus.OkTitle, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
            }
            else
            {
                Touchable = false;
            }
        }

        /// <summary>
        /// Used to find a part the player can upgrade now. It requires Normal status, a level below
        /// the count of configured levels, and enough resources for every next-level cost according
        /// to CheckEnough.
        /// </summary>
        public bool CanUpgradeButton()
        {
            if (PartData == null)
            {
                return false;
            }
            if (PartData.Status != Desc_SpaceShip.SpaceShipPartDataStatus.Normal)
            {
                return false;
            }
            var levels = DictionaryConvert.dictionaryValue(PartData.Config, "levels");
            // A part whose Level equals the number of entries in levels is at max, e.g. level 10
            // of 10.
            if (PartData.Level == levels.Count)
            {
                return false;
            }
            var nextConfig = PartData.GetNextLevelConfig();
            var costConfigs = ObjectConvert.toList(nextConfig["cost"]);
            var error1 = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(costConfigs);
            if (error1 != ServerErrorCode.NoError)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Passes the new level and the completion callback on to the progress bar.
        /// </summary>
        public void PlayUpgradeAnimation(int level, DG.Tweening.TweenCallback callback)
        {
            var partProgress = m_progress as SpaceShipPartUpgradeProgressNode;
            partProgress.PlayUpgradeAnimation(level, callback);
        }
    }
}
