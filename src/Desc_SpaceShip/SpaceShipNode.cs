/*
 * Displays one spaceship entry: its Spine skeleton, its locked, unlocked or coming-soon state, its
 * star grade and a fuel ability item, judged against the player's current ship. Assigning
 * SpaceShipData rebuilds everything through Reload, and the ship-switch, ship-data and area
 * notifications trigger Reload again. Clicking the ability icon opens an info popup for three
 * seconds and posts PartIconOnClick with the icon's name, which part icon nodes use to highlight
 * the matching part. Upgrade and fix effects are spawned over the ship icon and report back
 * through callbacks.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_Icon;

namespace Desc_SpaceShip
{
    public class SpaceShipNode : UI_SpaceShipNode
    {
        private SkeletonAnimation _spaceShipSa;
        /// <summary>
        /// The ship being displayed, which may differ from the player's current ship.
        /// </summary>
        private SpaceShipData _spaceShipData;
        /// <summary>
        /// The info popup that is open, or null; it is reused while open.
        /// </summary>
        private SpaceShipAbilityInfoNode _infoNode;

        public SpaceShipData SpaceShipData {
            get { return _spaceShipData; }
            set
            {
                _spaceShipData = value;
                Reload();
            }
        }

        public void Reload()
        {
            // The old skeleton's GameObject is destroyed so that repeated reloads do not stack
            // ships inside m_icon.
            if(_spaceShipSa != null)
            {
                UnityEngine.Object.Destroy(_spaceShipSa.gameObject);
                _spaceShipSa = null;
            }
            
            m_icon.SetScale(2.0f, 2.0f);
            String spineName = "SpaceShip" + ObjectConvert.toString(_spaceShipData.SpaceShipId);
            _spaceShipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineName, 0.5f, m_icon);
            // The negative x scale mirrors the ship horizontally after it is attached.
            m_icon.SetScale(-1.5f, 1.5f);
            m_icon.visible = true;

            SpaceShipData playerSpaceShip = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
            ShipAbilityItem abilityItem = m_shipAbilityNode as ShipAbilityItem;
            // Both names are "fuel", so clicks post that key and the popup's Key matches the
            // ability config entry read below.
            abilityItem.name = "fuel";
            abilityItem.m_abilityNode.name = "fuel";
            // A ship counts as unlocked when the player's current ship grade is at least its
            // grade. For example, a player at grade 3 unlocks grades 1 to 3.
            if(playerSpaceShip.Grade >= _spaceShipData.Grade)
            {
                m_isUnlock.selectedPage = "YES";
                m_comingSoon.selectedPage = "NO";
                abilityItem.visible = true;

                Boolean needFix = false;
                // A single broken part is enough to select the broken idle loop.
                foreach (KeyValuePair<string, SpaceShipPartData> pair in _spaceShipData.Parts)
                {
                    SpaceShipPartData partData = pair.Value;
                    if (partData.Status == SpaceShipPartDataStatus.Broken)
                    {
                        needFix = true;
                    }
                }
                if (needFix)
                {
                    if(_spaceShipSa!=null)
                        _spaceShipSa.setAnimationForTrack(0, "upgrade_broken_hold", true);
                }
                else {
                    if (_spaceShipSa != null)
                        _spaceShipSa.setAnimationForTrack(0, "upgrade_normal_hold", true);
                }
            }
            else
            {
                abilityItem.visible = false;
                m_isUnlock.selectedPage = "NO";
                // Coming-soon ships also hide the skeleton, leaving only the coming-soon page
                // visible.
                if (_spaceShipData.ComingSoon) {
                    m_comingSoon.selectedPage = "YES";
                    m_icon.visible = false;
                } else {
                    m_comingSoon.selectedPage = "NO";
                }
                if (_spaceShipSa != null)
                    _spaceShipSa.setAnimationForTrack(0, "lock", true);
            }

            Desc_Icon.GradeNode grade = m_grade as Desc_Icon.GradeNode;
            grade.Count = _spaceShipData.Grade;

            // Coming-soon ships get no ability data and no click handler.
            if (!_spaceShipData.ComingSoon)
            {
                Dictionary<string, object> battleConfig = _spaceShipData.GetAbilityData();
                Common.Log("battleConfig " + JsonParse.SerializeObject(battleConfig));
                abilityItem.BattleConfig = DictionaryConvert.objectValue(battleConfig, "fuel");
                abilityItem.m_abilityNode.onClick.Add(IconBtnEvent);
            }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // Claimed parts are read from the player's current ship, not from SpaceShipData, which
            // is not set yet at this point.
            SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
            Dictionary<string, SpaceShipPartData> Parts = shipData.Parts;
            foreach (KeyValuePair<string, SpaceShipPartData> pair in Parts)
            {
                SpaceShipPartData partData = pair.Value;
                if (partData.Claimed)
                {
                    // The message id is the part id followed by "claimedAnimation"; for example,
                    // part 5 gives "5claimedAnimation".
                    string paramsString = partData.PartId + "claimedAnimation";
                    DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("spaceShipMaxReward", paramsString);
                }
            }

            // 切换太空船
            NotificationCenter.Default.Register(SpaceShipPartListNode.SwitchSpaceShipNotification, this, (msg) => {
                SwitchSpaceShip(msg);
            });

            // SpaceshipDataReload
            NotificationCenter.Default.Register("SpaceShipDataReloadNotification", this, (msg) => {
                SpaceShipDataReload(msg);
            });

            // AreaDataReload
            NotificationCenter.Default.Register("AreaDataReloadNotification", this, (msg) => {
                AreaDataReload(msg);
            });
        }

        public override void Dispose()
        {
            // Cancels a pending auto-hide so that it does not run after disposal.
            FairyGUI.Timers.inst.Remove(RemoveInfoNode);
            FairyGUIAction.stopAllChildActions(this);
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        private void IconBtnEvent(EventContext context)
        {
            UI_ShipAbilityNode clickNode = context.sender as UI_ShipAbilityNode;
            // A second click on the same icon closes the popup instead of moving it.
            if (_infoNode != null && (_infoNode.Key).Equals(clickNode.name))
            {
                RemoveInfoNode();
                return;
            }
            if (_infoNode == null)
            {
                _infoNode = UI_SpaceShipAbilityInfoNode.CreateInstance() as SpaceShipAbilityInfoNode;
                base.AddChild(_infoNode);
            }
            _infoNode.Key = clickNode.name;

            // Converts the clicked node's position from its parent's space, through the root, into
            // this node's space, then shifts it right by half the node's width to centre the popup
            // on the icon.
            Vector2 infoVector = clickNode.parent.TransformPoint(clickNode.xy, GRoot.inst);
            infoVector = GRoot.inst.TransformPoint(infoVector, this);
            _infoNode.xy = infoVector + new Vector2(clickNode.size.x / 2.0f, 0);

            FairyGUIAction.ShowMenu(_infoNode);
            // Removing the timer first restarts the three-second auto-hide on each click instead
            // of adding a second timer.
            FairyGUI.Timers.inst.Remove(RemoveInfoNode);
            FairyGUI.Timers.inst.Add(3.0f, 1, RemoveInfoNode);
            NotificationCenter.Default.Post("PartIconOnClick", null, clickNode.name);
        }

        private void RemoveInfoNode(object param = null)
        {
            
            if (_infoNode == null) { return; }
            FairyGUIAction.HideMenu(_infoNode);
            // Clearing the field makes the next click create a fresh popup.
            _infoNode = null;
        }

        private void SwitchSpaceShip(NotificationMessage msg)
        {
            SpaceShipData shipData = msg.UserInfo as SpaceShipData;
            this.SpaceShipData = shipData;
        }

        private void SpaceShipDataReload(NotificationMessage msg)
        {
            SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
            // When a different ship is shown, only the visuals are refreshed against the new
            // player data, and the shown ship is kept.
            if(this.SpaceShipData.SpaceShipId != shipData.SpaceShipId){
                Reload();
                return;
            }
            // For the same ship, the reloaded data replaces the old data, and the setter runs
            // Reload.
            this.SpaceShipData = shipData;
        }

        private void AreaDataReload(NotificationMessage msg)
        {
            Reload();
        }

        public void PlayUpgradeAnimation(SpaceShipPartData partData, Boolean bSuccess, DG.Tweening.TweenCallback callback) {
            if (bSuccess)
            {
                SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_147");
                base.AddChild(sa.graph);
                sa.graph.xy = m_icon.xy;
                TrackEntry te = sa.setAnimationForTrack(0, "ui2", false);
                FairyGUIAction.runRemoveAction(sa.graph, te.Animation.Duration);

                ShipAbilityItem abilityItem = m_shipAbilityNode as ShipAbilityItem;
                // The ability item receives the fuel values computed at the part's previous level,
                // Level - 1, together with the callback.
                Dictionary<string, object> formerAbilityData = _spaceShipData.GetAbilityDataWithPartLevel(partData.PartId, partData.Level - 1);
                abilityItem.PlayUpgradeAnimation(DictionaryConvert.objectValue(formerAbilityData, "fuel"), callback);
            }
            else
            {
                // A failed upgrade skips the effect and calls back at once.
                callback();
            }
        }

        public void PlayFixAnimation(SpaceShipPartData partData, DG.Tweening.TweenCallback callback) {
            SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_126");
            base.AddChild(sa.graph);
            sa.graph.xy = m_icon.xy;
            TrackEntry te = sa.setAnimationForTrack(0, "ui1", false);
            float duration = te.Animation.Duration;
            // The effect removes itself after its clip, and the callback waits for the same
            // duration.
            FairyGUIAction.runRemoveAction(sa.graph, duration);

            DG.Tweening.Sequence action = DG.Tweening.DOTween.Sequence();
            action.AppendInterval(duration);
            action.OnComplete(() =>
            {
                // The callback is optional here.
                if (callback != null)
                {
                    callback();
                }
            })
            .SetTarget(this);
        }

        /// <summary>
        /// Plays the "ui1" clip of the same effect used for a successful upgrade, with no callback.
        /// </summary>
        public void PlayUpgradeUI1() {
            SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_147");
            base.AddChild(sa.graph);
            sa.graph.xy = m_icon.xy;
        TrackEntry te = sa.setAnimationForTrack(0, "ui1", false);
        FairyGUIAction.runRemoveAction(sa.graph, te.Animation.Duration);
        }

    }
}
