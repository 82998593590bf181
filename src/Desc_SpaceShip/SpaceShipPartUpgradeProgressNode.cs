/*
 * Draws a part's level as a row of up to ten segment images and animates the newest segment after
 * an upgrade. ConstructFromResource collects the ten loaders in order, so slot i shows level i +
 * 1. The PartData setter then shows one segment per level, using side images for the ends and a
 * broken image for the current level when the part is not Normal. PlayUpgradeAnimation flashes an
 * effect over the new segment and, when it is the tenth, marks the max-level reward message viewed
 * and runs the caller's callback.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_SpaceShip
{
    public class SpaceShipPartUpgradeProgressNode : UI_SpaceShipPartUpgradeProgressNode
    {
        SpaceShipPartData _partData;
        /// <summary>
        /// Segment loaders in level order; the fixed count of ten is also the top level assumed by
        /// GetUrl, PlayUpgradeAnimation and PlayGetMaxLevelReward.
        /// </summary>
        List<GLoader> _progresses;
        public SpaceShipPartUpgradeProgressNode()
        {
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
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            _progresses = new List<GLoader>();
            _progresses.Add(m_n1);
            _progresses.Add(m_n2);
            _progresses.Add(m_n3);
            _progresses.Add(m_n4);
            _progresses.Add(m_n5);
            _progresses.Add(m_n6);
            _progresses.Add(m_n7);
            _progresses.Add(m_n8);
            _progresses.Add(m_n9);
            _progresses.Add(m_n10);
        }


        /// <summary>
        /// Level 1 and level 10 or above use the side image, and the others use the middle image.
        /// The broken variant applies only to the segment equal to the current level when the part
        /// is not Normal; e.g. a broken Level 4 gives side, middle, middle, broken middle.
        /// </summary>
        public string GetUrl(int level, bool normal)
        {
            var currentLevel = PartData.Level;
            if (level == 1 || level >= _progresses.Count)
            {
                if (currentLevel == level && !normal)
                {
                    return UIPackage.NormalizeURL("ui://Resource_SpaceShip/SpaceShipPartBrokenSide");
                }
                else
                {
                    return UIPackage.NormalizeURL("ui://Resource_SpaceShip/SpaceShipPartLevelSide");
                }
            }
            else
            {
                if (currentLevel == level && !normal)
                {
                    return UIPackage.NormalizeURL("ui://Resource_SpaceShip/SpaceShipPartBrokenMiddle");
                }
                else
                {
                    return UIPackage.NormalizeURL("ui://Resource_SpaceShip/SpaceShipPartLevelMiddle");
                }
            }

        }

        //==================reload setting==========
        public void Reload()
        {
            var partDataStatus = PartData.Status;
            var currentLevel = PartData.Level;
            var normal = partDataStatus == Desc_SpaceShip.SpaceShipPartDataStatus.Normal;
            // The first Level slots are shown and the rest hidden, so Level is expected to lie
            // between 0 and 10.
            for (var index = 0; index < currentLevel; index++)
            {
                var item = _progresses[index];
                item.url = GetUrl(index + 1, normal);
                item.visible = true;
            }
            for (var index = currentLevel; index < _progresses.Count; index++)
            {
                var item = _progresses[index];
                item.visible = false;
            }
            var claimed = PartData.Claimed;
            // The key is the part id joined with the suffix, e.g. part 3 gives
            // "3claimedAnimation"; the same key is marked viewed when the tenth level is reached.
            var viewKey = PartData.PartId + "claimedAnimation";
            var messageData = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData("spaceShipMaxReward", viewKey);
            var viewed = DictionaryConvert.boolValue(messageData, "viewed", false);
            if (viewed)
            {
                m_iconNode.visible = !claimed;
            }
            else
            {
                m_iconNode.visible = true;
            }

            m_iconNode.visible = false;
        }

        public void PlayUpgradeAnimation(int level, DG.Tweening.TweenCallback callback)
        {
            // Slot for the new level, so level must be between 1 and 10.
            var itemNode = _progresses[level - 1];
            var image = UIObjectFactory.NewObject("image").asImage;
            if (level == 1 || level >= _progresses.Count)
            {
                image.texture = UIPackage.GetItemAsset("Resource_SpaceShip", "SpaceShipPartEffectSide") as NTexture; ;
            }
            else
            {
                image.texture = UIPackage.GetItemAsset("Resource_SpaceShip", "SpaceShipPartEffectMiddle") as NTexture; ;
            }
            // The pivot at the centre is used as the anchor, so the xy set below is the centre of
            // the segment after scaling.
            image.SetPivot(0.5f, 0.5f, true);
            image.scaleX = itemNode.scaleX;
            image.scaleY = itemNode.scaleY;
            image.xy = itemNode.xy + new Vector2(itemNode.scaleX * itemNode.size.x / 2, itemNode.scaleY * itemNode.size.y / 2);
            AddChild(image);
            // The segment is hidden here and handed to the show callback 5 frames later, while the
            // effect image fades over it.
            itemNode.visible = false;
            image.alpha = 0;
            // Timings are in frames at 30 per second: wait 5 (about 0.17 s), run the segment's
            // show callback, fade in over 3 (0.1 s), fade out over 37 (about 1.23 s), then run the
            // image's remove callback. Both sequences target this node.
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(5f / 30).AppendCallback(FairyGUIAction.showCallBack(itemNode)).Append(image.TweenFade(1, 3f / 30).setCurveEase(0.25f, 0, 0.75f, 1)).Append(image.TweenFade(0, 37f / 30).setCurveEase(0.25f, 0, 0.75f, 1)).AppendCallback(FairyGUIAction.removeCallBack(image)).SetTarget(this);
            var sequence1 = DOTween.Sequence();
            // Runs 8 frames (about 0.27 s) after the start, while the flash is still fading.
            sequence1.AppendInterval(8f / 30).AppendCallback(() =>
            {
                PlayGetMaxLevelReward(level, callback);
            }).SetTarget(this);
        }
        void StopUpdateResource()
        {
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

        void PlayGetMaxLevelReward(int level, DG.Tweening.TweenCallback callback)
        {
            // Only the tenth level marks the message viewed and calls back; for lower levels the
            // callback is not invoked.
            if (_progresses.Count == level)
            {
                var viewKey = PartData.PartId + "claimedAnimation";
                DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("spaceShipMaxReward", viewKey);
                callback();
            }
        }
        void PlayMaxLevelAnimation(DG.Tweening.TweenCallback callback)
        {
        }
        void OnMoveComplete(Desc_Base.ResourceUI resourceUI, DG.Tweening.TweenCallback callback)
        {
            // Resumes resource updates on the spaceship window, resets the icon's sorting order
            // and marks the max-level reward message viewed before the effect plays.
            RecoverUpdateResource();
            m_iconNode.sortingOrder = 0;
            m_iconNode.m_iconNode.visible = false;
            var viewKey = PartData.PartId + "claimedAnimation";
            DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("spaceShipMaxReward", viewKey);
            {
                //播放动画
                var base_resouceNode = resourceUI.m_resourceNode;
                // The effect is added inside the resource node and centred on its resource image.
                var impact = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_170");
                resourceUI.m_resourceNode.AddChild(impact.graph);
                impact.graph.xy = new Vector2(base_resouceNode.m_resource.x + base_resouceNode.m_resource.actualWidth / 2, base_resouceNode.m_resource.y
                    + base_resouceNode.m_resource.actualHeight / 2);
                var track = impact.setAnimationForTrack(0, "impact1", false);
#pragma warning disable 0618, 0219
                // The sequence only waits out the length of the impact animation; its completion
                // step then hides the icon, runs the callback and posts the guide notification.
                var SkeletonSequence = DOTween.Sequence();
                SkeletonSequence.SetTarget(impact);
                SkeletonSequence.AppendInterval(track.Animation.Duration);
                SkeletonSequence.OnComplete(() =>
                {
                    m_iconNode.visible = false;
                    callback();
#pragma warning disable 0618, 0219                
                    FairyGUIAction.removeCallBack(impact.graph);
                    NotificationCenter.Default.Post("GuideInDashEndMoveFinishNotification");

                });
            }
        }
    }
}
