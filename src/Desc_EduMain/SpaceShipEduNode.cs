/*
 * Shows the current ship's Spine model and keeps the panel's controller pages and red dots in step
 * with ship, production, unlock and item data. ConstructFromResource connects the buttons to three
 * popup windows, starts a one-second timer and registers notification handlers. Dispose removes
 * both the timer and the handlers. Reload rebuilds the model from the current ship data, sets the
 * upgrade buttons from the state of the parts, then calls ReloadUnlock. ReloadUnlock picks the
 * panel page and refreshes the production and decoration slots, while the timer refreshes only the
 * production and decoration red dots.
 */
using System.Collections.Generic;
using Spine.Unity;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_Icon;

namespace Desc_EduMain {
    /// <summary>
    /// Main ship panel: shows the ship's Spine model and keeps the red dots on the upgrade,
    /// production and decoration buttons current.
    /// </summary>
    public class SpaceShipEduNode : UI_SpaceShipEduNode {
        /// <summary>
        /// Spine component created by Reload; it is null until the first Reload and is replaced by
        /// each later one.
        /// </summary>
        private SkeletonAnimation _spaceShipSa = null;
        override public void Dispose () {
            // Removes the once-a-second callback and every handler registered with this panel as
            // observer, so neither runs against a disposed panel.
            Timers.inst.Remove(this.OnUpdating);
            NotificationCenter.Default.RemoveRegister(this);
			base.Dispose ();
		}

		override public void ConstructFromResource () {
			base.ConstructFromResource ();
			// Both upgrade buttons and the no-production button open the same upgrade window, and
			// both production buttons open the same production window.
			m_attireUpgradeButton.onClick.Add(this.UpgradeEvent);
			m_attireProductionButton.onClick.Add(this.ProductionEvent);
			m_attireButton.onClick.Add(this.AttireBtnEvent);
			m_upgradeButton.onClick.Add(this.UpgradeEvent);
			m_productionButton.onClick.Add(this.ProductionEvent);
			m_noProductionButton.onClick.Add (this.UpgradeEvent);
			// Runs once a second for the panel's lifetime (-1 repeats without end); Dispose
			// removes it.
			Timers.inst.Add (1f, -1, this.OnUpdating);
			
			// Three of these notifications run a full Reload. "ReloadProduction" and "ReloadData"
			// only refresh the production and unlock state and leave the model alone; the
			// "ReloadData" notification calls ReloadUnlock, not the ReloadData method.
			NotificationCenter.Default.Register(
				"SpaceShipDataReloadNotification",
				this, 
				(msg) => {
					this.ReloadData();
				}
			);
			NotificationCenter.Default.Register(
				"SpaceShipRewardReloasStatusNotification",
				this, 
				(msg) => {
					this.ReloadData();
				}
			);

			NotificationCenter.Default.Register(
				"ReloadProduction",
				this,
				(msg)=>{
					this.ReloadProduction();
					this.ReloadUnlock();
				}
			);

			NotificationCenter.Default.Register(
				"ResourcesDataReloadNotification",
				this,
				(msg)=>{
					this.ReloadData();
				}
			);

			NotificationCenter.Default.Register(
				"ReloadData",
				this,
				(msg)=>{
					this.ReloadUnlock();
				}
			);
		}

		private void ReloadData(){
			this.Reload();
		}

		public void Reload () {
			// AreaId from the current ship data becomes the grade node's count.
			SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
			UI_GradeNode gradeNode = (UI_GradeNode)this.m_gradeNode;
			(gradeNode as GradeNode).Count = spaceShipData.AreaId;

			if(this._spaceShipSa != null)
			{
				// The previous Spine object is destroyed first, so reloading does not stack ship
				// models.
				GameObject.Destroy(this._spaceShipSa.gameObject);
				this._spaceShipSa = null;
			}

			// Scale is set to 2 before the model is attached and mirrored to -2 on X afterwards.
			m_icon.SetScale(2f, 2f);
			string spineName = "SpaceShip"+spaceShipData.SpaceShipId;
			this._spaceShipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineName, 0.5f, m_icon);
			m_icon.SetScale(-2f, 2f);
			bool isBroken = false;
			bool has = false;
			// The loop never stops early, so both flags see every part: any Broken part sets
			// isBroken and any part that can upgrade sets has.
			foreach(var part in spaceShipData.Parts)
			{
				if(part.Value.Status == Desc_SpaceShip.SpaceShipPartDataStatus.Broken)
				{
					isBroken = true;
				}
				//1、小红点：材料可升级，消耗足够
				if(part.Value.canUpgrade()){
					has = true;
				}
			}

			//2、小红点：玩家有可领取的奖励
			if(!has && !isBroken){
				// The reward check runs only when no part is upgradable or broken; one upgradable
				// part skips it, and a broken part would ignore its result anyway.
				has = DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.CanGetReward();
			}

			// A broken part sets every upgrade button to the fix page with no red dot, overriding
			// any reward.
			if(isBroken)
			{
				m_attireUpgradeButton.m_status.selectedPage = "upgradeFix";
				m_attireUpgradeButton.m_hasNew.selectedPage = "NO";

				m_upgradeButton.m_status.selectedPage = "upgradeFix";
				m_upgradeButton.m_hasNew.selectedPage = "NO";

				m_noProductionButton.m_status.selectedPage = "upgradeFix";
				m_noProductionButton.m_hasNew.selectedPage = "NO";

				// The guard keeps the page changes even if no Spine object was returned for this
				// ship id.
				if(this._spaceShipSa != null)
				{
					this._spaceShipSa.setAnimationForTrack(0, "main_broken_hold", true, 0);
				}
			}else
			{
				m_attireUpgradeButton.m_status.selectedPage = "upgradeLevel";
				m_attireUpgradeButton.m_hasNew.selectedPage = has ? "YES": "NO";

				m_upgradeButton.m_status.selectedPage = "upgradeLevel";
				m_upgradeButton.m_hasNew.selectedPage = has ? "YES": "NO";

				m_noProductionButton.m_status.selectedPage = "upgradeLevel";
				m_noProductionButton.m_hasNew.selectedPage = has ? "YES": "NO";
				if(this._spaceShipSa != null)
				{
					this._spaceShipSa.setAnimationForTrack(0, "main_normal_hold", true, 0);
				}
			}

			//玩家有可生产部件后也有小红点
			this.ReloadUnlock();
		}

		private void UpgradeEvent () {
            // The guide notification is posted on every click before a new SpaceShipWindow is
            // created and shown.
            NotificationCenter.Default.Post("GuideStepInUpgradeSpaceShipGuideNotification");
			SpaceShipWindow spaceShipWindow = new SpaceShipWindow ();
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(spaceShipWindow);
		}

		private void ProductionEvent()
		{
			NewProductionWindow productionWindow = new NewProductionWindow ();
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(productionWindow);
		}

		private void AttireBtnEvent()
		{
			SpaceShipAttireWindow spaceShipAttireWindow = new SpaceShipAttireWindow ();
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(spaceShipAttireWindow);
		}

		/// <summary>
		/// The timer argument is unused. The model and upgrade pages change only through Reload,
		/// not on this tick.
		/// </summary>
		private void OnUpdating (object param) {
			this.ReloadProduction();
			this.ReloadAttireNew();
		}


		private void ReloadUnlock()
		{
			// Page order matters: "HasAll" overrides NoProduce/HasProduce whenever decoration is
			// unlocked.
			SpaceShipProductionData productionData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.ProductionData;
			// With no production data ReloadProduction is skipped, so the production red dots keep
			// whatever page they last had.
			if(productionData == null)
			{
				m_status.selectedPage = "NoProduce";
			}else
			{
				m_status.selectedPage = "HasProduce";
				this.ReloadProduction();
			}

			// With production data present and decoration unlocked, one call sets "HasProduce" and
			// then "HasAll", and runs both the production refresh and the decoration reload.
			bool isUnlocked = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("spaceShipAttire");
			if(isUnlocked)
			{
				m_status.selectedPage = "HasAll";
				this.ReloadAttire();
			}
		}

		private void ReloadProduction()
		{
			SpaceShipProductionData productionData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.ProductionData;
			// Null production data leaves both production red dots unchanged.
			if(productionData != null)
			{
				int count = productionData.CurrentProduceCount;
				// Red dot whenever at least one item is currently produced, e.g. count 1 gives
				// "YES", 0 gives "NO".
				m_productionButton.m_hasNew.selectedPage = (count > 0 ? "YES": "NO");
				m_attireProductionButton.m_hasNew.selectedPage = (count > 0 ? "YES": "NO");
			}
		}

		private void ReloadAttire()
		{
            // The direct casts throw InvalidCastException if either slot is not a
            // SpaceShipAttireNode.
            SpaceShipAttireNode slogan = (SpaceShipAttireNode)this.m_sloganItem;
            // Setting ItemType makes each slot reload its item at once.
            slogan.ItemType = "item.slogan";

            SpaceShipAttireNode model = (SpaceShipAttireNode)this.m_spaceShipItem;
            model.ItemType = "item.spaceShip";
		}
		
		private void ReloadAttireNew()
		{
			bool hasSlogan = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetHasNewItem("item.slogan");
			bool hasSpaceShip = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetHasNewItem("item.spaceShip");
			// Either category with a new item lights the dot, so a new slogan and no new ship
			// gives "YES".
			m_attireButton.m_hasNew.selectedPage = (hasSlogan || hasSpaceShip ? "YES": "NO");
		}

    }
}
