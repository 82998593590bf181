/*
 * Shows the current spaceship's Spine animation, its production figures and a claim button, and
 * keeps them up to date. ConstructFromResource wires the claim click, a repeating one-second timer
 * and three notifications, and Dispose removes the timer and registrations. Reload pulls spaceship
 * and production data from the handler singletons, rebuilds the animation and the item title, then
 * calls ReloadProduction. The timer also calls ReloadProduction every tick to refresh labels,
 * countdown and button state. A claim turns off touch on the button until the result notification
 * arrives; that handler reloads and may open a reward window.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Desc_Common;
using Desc_Icon;
using QuavoLin.NotificationCenter;
using Spine.Unity;

namespace Desc_SpaceShip
{
	public class SpaceShipProductionNode : UI_SpaceShipProductionNode
	{
        private SkeletonAnimation _spaceShipSa;
        private SpaceShipData _spaceShipData;
        private SpaceShipProductionData _productionData;

		public SpaceShipProductionNode ()
		{
		}

        public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();

            m_claimButton.onClick.Add(ClaimBtnEvent);

            // A repeat count of -1 keeps the timer running until Dispose removes it. Each tick
            // reads _productionData, which only Reload assigns, so Reload is expected to run
            // before the first tick.
            Timers.inst.Add(1f, -1, new FairyGUI.TimerCallback(UpdateProduction));

            NotificationCenter.Default.Register("SpaceShipDataReloadNotification", this, delegate(NotificationMessage msg) {
                SpaceShipDataReload(msg);
            }); 

			NotificationCenter.Default.Register("AreaDataReloadNotification", this, delegate(NotificationMessage msg) {
                AreaDataReload(msg);
            }); 

            NotificationCenter.Default.Register("ClaimProductionResultNotification", this, delegate(NotificationMessage msg) {
                ClaimProductionResult(msg);
            }); 
		}

		public override void Dispose ()
		{
            Timers.inst.Remove(UpdateProduction);
            // Removes every registration made with this object as owner, which covers the three
            // made in ConstructFromResource.
            NotificationCenter.Default.RemoveRegister(this);

			base.Dispose ();
		}

        public void Reload()
        {
            // Destroys the previous skeleton object, so repeated reloads don't stack animations
            // under m_icon.
            if (_spaceShipSa != null)
            {
                UnityEngine.Object.Destroy(_spaceShipSa.gameObject);
                _spaceShipSa = null;
            }

            _spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
            m_titleLabel.text = Common.LocalizedStringForKey(_spaceShipData.Name);
            (m_grade as GradeNode).Count = _spaceShipData.AreaId;

            if (_spaceShipSa != null)
            {
                UnityEngine.Object.Destroy(_spaceShipSa.gameObject);
                _spaceShipSa = null;
            }

            // The skeleton name is built from the id; for example, SpaceShipId 3 gives
            // "SpaceShip3".
            string sname = "SpaceShip" + ObjectConvert.toString(_spaceShipData.SpaceShipId, null);
            m_icon.SetScale(2f, 2f);
            _spaceShipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(sname, 0.5f, m_icon);
            _spaceShipSa.setAnimationForTrack(0, "main_normal_hold", true, 0f);
            // The scale is 2 while the animation is created, then changes to a negative x scale,
            // which mirrors the icon horizontally at 1.5 size.
            m_icon.SetScale(-1.5f, 1.5f);    

            _productionData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.ProductionData;

            UI_ItemIconNode itemIconNode = m_iconNode as UI_ItemIconNode;
            Dictionary<string, object> itemConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig(_productionData.ObjectName);
            string itemType = DictionaryConvert.stringValue<string, object>(itemConfig, "type");
            string itemfId = DictionaryConvert.stringValue<string, object>(itemConfig, "fid");
            // Starts empty, so objects that are not "item" type, or items without an "addExp"
            // effect, clear any earlier title.
            string title = string.Empty;
            if (itemType.Equals("item"))
            {      
                ItemId itemId = (ItemId)itemfId.toInt();//get item id
                ItemData item = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(itemId);
                ItemEffectData addExpEffect = item.GetEffectData("addExp");
                if (addExpEffect != null)
                {
                    title = string.Format(Common.LocalizedStringForKey("EXP+{0}"), addExpEffect.Value.toInt());    
                }
            }

            itemIconNode.title = title;

            ReloadProduction();
        }

        private void ReloadProduction()
        {
            int storage = _productionData.Storage;
            int count = _productionData.EveryDayCount;
            int currentproduceCount = _productionData.CurrentProduceCount;
            int nextTime = _productionData.NextTime;

            string storageStr = string.Format(Common.LocalizedStringForKey("{0}{1}"), Common.LocalizedStringForKey("最大存储："), storage.ToString());
            m_storageCountLabel.text = storageStr;

            string countStr = string.Format(Common.LocalizedStringForKey("{0}{1}"), Common.LocalizedStringForKey("每日生产："), count.ToString());
            m_everydayCountLabel.text = countStr;

            string currentproducecountStr = string.Format(Common.LocalizedStringForKey("{0}{1}"), Common.LocalizedStringForKey("当前已产："), currentproduceCount.ToString());
            m_currentCountLabel.text = currentproducecountStr;

            // Clamped so the countdown stops at zero once NextTime has passed; for example,
            // NextTime 1000 and time 1030 gives 0 rather than -30.
            int remianTime = Mathf.Max(0, nextTime - NTPManger.Instance.time);
            UI_TimeNode timeNode = m_timeNode as UI_TimeNode;
            timeNode.m_timeLabel.text = Common.RemainingTimeHMS(remianTime, 3);

            UI_GreenButton3 claimButton = m_claimButton as UI_GreenButton3;
            // The disabled look only reflects an empty count; ClaimBtnEvent makes its own zero
            // check.
            if (currentproduceCount == 0)
            {
                claimButton.m_status.selectedPage = "disable";
            }
            else
            {
                claimButton.m_status.selectedPage = "normal";
            }

            // Centres the two labels as a pair with an 80 gap, treating each x as the label's
            // centre. For example, width 600 and label widths 200 and 160 give total 440 and
            // startx 80. The storage centre lands at 180 and the daily label's centre at
            // 180+100+80+80 = 440.
            float totalwidth = m_storageCountLabel.actualWidth + m_everydayCountLabel.actualWidth + 80;
            float startx = (this.actualWidth - totalwidth) / 2;
            //0.5 = m_storageCountLabel 居中 pivot中心
            m_storageCountLabel.x = startx + m_storageCountLabel.actualWidth / 2;
            m_everydayCountLabel.x = m_storageCountLabel.x + m_storageCountLabel.actualWidth / 2 + m_everydayCountLabel.actualWidth / 2 + 80;
        }


        private void ClaimBtnEvent()
        {
            // Reads the handler's current production data, not the cached field.
            SpaceShipProductionData production = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.ProductionData;
            int currentproduceCount = production.CurrentProduceCount;
            if (currentproduceCount == 0)
            {
                return;
            }         

            // Ignores further clicks until ClaimProductionResult turns touch back on.
            m_claimButton.touchable = false;

            DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.ClaimProduction(production.SpaceShipId); 
        }

        private void ClaimProductionResult(NotificationMessage msg)
        {
            // Turned back on first, so a result with no user info still leaves the button usable.
            m_claimButton.touchable = true;

            Dictionary<string, object> userInfo = msg.UserInfo.toDictionary();
            if (userInfo == null)
            {
                return;
            }

            Reload();

            // A single reward dictionary is wrapped into a one-entry list under a title. No window
            // opens when the reward is missing or empty.
            Dictionary<string, object> reward = DictionaryConvert.dictionaryValue<string, object>(userInfo, "reward");
            if (reward == null || reward.Count == 0)
            {       
                return;
            }

            Dictionary<string, object> data = new Dictionary<string,object>{
                {"title", Common.LocalizedStringForKey("获得")},
                {"rewards", new List<object>{reward}}
            };
            RewardWindow window = new RewardWindow(new List<object>{data});
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);        
        }

        /// <summary>
        /// Both reload notifications ignore their payload and rebuild the whole node.
        /// </summary>
        private void SpaceShipDataReload(NotificationMessage msg)
        {
            Reload();
        }

        private void AreaDataReload(NotificationMessage msg)
        {
            Reload();
        }

        /// <summary>
        /// The parameter exists only to match the timer callback signature.
        /// </summary>
        private void UpdateProduction(object param)
        {
            ReloadProduction();
        }
	}
}
