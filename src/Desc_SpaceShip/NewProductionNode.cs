/*
 * Shows a ship's production figures and lets the player claim them. ConstructFromResource wires
 * the claim button, a repeating one-second timer and the claim-result notification, and Dispose
 * removes the timer and the notification. Reload fetches the production data and item config, then
 * ReloadProduction fills in the counts, the remaining time and the button look. The timer reruns
 * ReloadProduction once data exists. A claim makes the button untouchable until
 * ClaimProductionResult, which reloads and shows any reward in a popup.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_SpaceShip
{
    /// <summary>
    /// Production of the current ship: what it makes, storage, daily and current counts, time to
    /// the next batch, and the button that claims what is made. A one-second timer keeps the
    /// figures fresh.
    /// </summary>
    public class NewProductionNode : UI_NewProductionNode
    {
        /// <summary>
        /// Set only in Reload; every other method reads it.
        /// </summary>
        private SpaceShipProductionData _productionData;

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            m_grabButton.onClick.Add(GrabBtnEvent);

            // A repeat of -1 keeps the timer running until Dispose removes it.
            Timers.inst.Add(1f, -1, UpdateProduction);

            // Registered under this node so that Dispose can drop it with RemoveRegister(this).
            NotificationCenter.Default.Register("ClaimProductionResultNotification", this, delegate(NotificationMessage msg) {
                ClaimProductionResult(msg);
            });
        }

        public override void Dispose()
        {
            // Both removals come before base.Dispose, so no tick or message reaches a disposed
            // node.
            Timers.inst.Remove(UpdateProduction);
            NotificationCenter.Default.RemoveRegister(this);

            base.Dispose();
        }

        public void Reload()
        {
            _productionData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.ProductionData;

            // itemConfig supplies type and fid. fid is parsed to an ItemId only when the type is
            // "item".
            Dictionary<string, object> itemConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig(_productionData.ObjectName);
            string itemType = DictionaryConvert.stringValue<string, object>(itemConfig, "type");
            string itemfId = DictionaryConvert.stringValue<string, object>(itemConfig, "fid");
            string title = string.Empty;
            // Only an item with an "addExp" effect gets an EXP caption.
            if (itemType.Equals("item"))
            {
                ItemData item = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData((ItemId)itemfId.toInt());
                // A null result leaves the title empty.
                ItemEffectData addExpEffect = item.GetEffectData("addExp");
                if (addExpEffect != null)
                {
                    // If the localized pattern is unchanged, an addExp value of 50 shows EXP+50.
                    title = string.Format(Common.LocalizedStringForKey("EXP+{0}"), addExpEffect.Value.toInt());
                }
            }
            // The icon URL comes from the object's UI config, not from itemConfig.
            m_iconNode.icon = DictionaryConvert.stringValue(DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(_productionData.ObjectName), "url");
            m_iconNode.title = title;

            ReloadProduction();
        }

        private void ReloadProduction()
        {
            // Read once, so the count text and the button page agree.
            int currentProduceCount = _productionData.CurrentProduceCount;

            m_storageCount.text = ObjectConvert.toString(_productionData.Storage);
            m_everydayCount.text = ObjectConvert.toString(_productionData.EveryDayCount);
            m_currentCount.text = ObjectConvert.toString(currentProduceCount);

            // An elapsed batch time shows as 0 rather than negative.
            int remainTime = Mathf.Max(0, _productionData.NextTime - NTPManger.Instance.time);
            // With NextTime 1000 and server time 1030, remainTime is 0 rather than -30. With
            // NextTime 1000 and server time 940, it is 60.
            m_timeNode.title = Common.RemainingTimeHMS(remainTime, 3);

            m_grabButton.m_status.selectedPage = currentProduceCount == 0 ? "disable" : "normal";
        }

        private void GrabBtnEvent()
        {
            // The disabled page only changes the look, so an empty claim is stopped here.
            if (_productionData.CurrentProduceCount == 0)
            {
                return;
            }

            // Blocks a second claim until the result arrives.
            m_grabButton.touchable = false;

            // The result comes back through ClaimProductionResultNotification, which
            // ClaimProductionResult handles.
            DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.ClaimProduction(_productionData.SpaceShipId);
        }

        private void ClaimProductionResult(NotificationMessage msg)
        {
            // Touch is restored first, so the button works again even when userInfo is missing and
            // the method returns early.
            m_grabButton.touchable = true;

            Dictionary<string, object> userInfo = msg.UserInfo.toDictionary();
            if (userInfo == null)
            {
                return;
            }

            // Reload fetches the production data again, so the new counts show before any reward
            // popup.
            Reload();

            // A missing or empty reward skips the popup, but the reload above has already run.
            Dictionary<string, object> reward = DictionaryConvert.dictionaryValue<string, object>(userInfo, "reward");
            if (reward == null || reward.Count == 0)
            {
                return;
            }

            // The window gets one entry whose rewards list holds the single reward dictionary.
            Dictionary<string, object> data = new Dictionary<string, object>{
                {"title", Common.LocalizedStringForKey("获得")},
                {"rewards", new List<object>{reward}}
            };
            RewardWindow window = new RewardWindow(new List<object>{data});
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
        }

        private void UpdateProduction(object param)
        {
            // The timer can tick before the first Reload.
            if (_productionData == null)
            {
                return;
            }
            ReloadProduction();
        }
    }
}
