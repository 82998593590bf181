/*
 * Displays one reward tile and plays its reveal animation. ConstructFromResource records the
 * icon's resting position and registers a per-frame callback that invalidates batching state;
 * Dispose removes that callback. Assigning RewardConfig runs Reload, which fills the icon, title,
 * tips and count and switches to the VIP or gold-buff variant when they apply. PlayShowOutStatus
 * moves the icon below its rest position and shrinks the icon and labels to zero.
 * PlayShowOutAnimation then tweens them back, so the two are meant to be called in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Desc_Reward
{
    public class RewardIconNode : UI_RewardIconNode
    {
        private Dictionary<string, object> _rewardConfig;
        public Dictionary<string, object> RewardConfig
        {
            get { return _rewardConfig; }
            set
            {
                _rewardConfig = value;
                Reload();
            }
        }

        private string _rewardType = "normal";
        public string RewardType
        {
            get
            {
                return _rewardType;
            }
            set
            {
                _rewardType = value;
                this.m_status.selectedPage = _rewardType;
            }
        }
        /// <summary>
        /// Resting position of the icon, captured once in ConstructFromResource; both animations
        /// are offset from its y.
        /// </summary>
        private Vector2 _originalPoint;
        public void Reload()
        {
            if (_rewardConfig == null)
            {
                return;
            }
            string key = DictionaryConvert.stringValue(_rewardConfig, "key");
            int count = DictionaryConvert.intValue(_rewardConfig, "count");

            Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            string url = DictionaryConvert.stringValue(objectUIConfig, "url");
            string title = DictionaryConvert.stringValue(objectUIConfig, "title");
            string tips = DictionaryConvert.stringValue(objectUIConfig, "tips");
            string type = DictionaryConvert.stringValue(objectUIConfig, "type");
            string fid = DictionaryConvert.stringValue(objectUIConfig, "fid");

            this.m_icon.url = url;
            this.m_title.text = Common.LocalizedStringForKey(title);
            // Tips from the object's config are localized; if there are none, the label is
            // cleared.
            if (!string.IsNullOrEmpty(tips))
            {
                m_tipsLabel.text = Common.LocalizedStringForKey(tips);
            }
            else
            {
                m_tipsLabel.text = string.Empty;
            }
            object showTip = null;
            // A "tips" entry in the reward config itself overrides that text. It is shown without
            // localization, and the label is tinted a fixed colour.
            if (_rewardConfig.TryGetValue("tips", out showTip))
            {
                m_tipsLabel.text = ObjectConvert.toString(showTip);
                m_tipsLabel.color = new Color(0/255.0f,255/255.0f,240/255.0f);
            }

            if (count > 0)
            {
                this.m_countLabel.text = "+" + count;
            }
            else
            {
                this.m_countLabel.text = string.Empty + count;
            }

            // Visibility is reset on every reload, because a reused tile may last have been drawn
            // as the VIP reward.
            this.m_icon.visible = true; ;
            this.m_VIPIcon.visible = false;
            // The "itemVIP" reward swaps the plain icon for the VIP node, hides that node's small
            // label, uses a fixed localized title and shows no count.
            if (key.Equals("itemVIP"))
            {
                this.m_icon.visible = false;
                this.m_VIPIcon.visible = true;
                Desc_Icon.UI_VIPNode node = m_VIPIcon as Desc_Icon.UI_VIPNode;
                node.m_smallLabelNode1.visible = false;
                this.m_title.text = Common.LocalizedStringForKey("avatar border reward");
                this.m_countLabel.text = string.Empty;
            }

            // Only item types can get the gold-buff look, and only for the two gold buff ids; any
            // other item id leaves the type page as it was. Non-item rewards show "common" and
            // clear the graph's native object.
            if (type.Equals("item"))
            {
                ItemData item = null;
                if (ObjectConvert.toInt(fid) == (int)ItemId.GoldBuff)
                {
                    item = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(ItemId.GoldBuff);
                }
                else if(ObjectConvert.toInt(fid) == (int)ItemId.GoldFifthBuff)
                {
                    item = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(ItemId.GoldFifthBuff);
                }
                if (item != null)
                {
                    this.m_type.selectedPage = "goldBuff";
                    // Remaining time scales with the amount: a count of 3 shows three times the
                    // item's EffectiveTime.
                    this.m_timeLabel.text =  Common.RemainingTimeText(item.EffectiveTime * count, 3);
                    // Attaches the "eft_ui_151" Spine effect to the graph and loops its "ui1"
                    // animation on track 0.
                    var skeletonAnimation = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_151", 2f, m_graph);
                    skeletonAnimation.setAnimationForTrack(0, "ui1", true, 0f);
                    m_graph.scale = new Vector2(1.7f, 1.7f);
                    skeletonAnimation.wrapper.supportStencil = true;
                }
            }
            else
            {
                this.m_type.selectedPage = "common";
                this.m_graph.SetNativeObject(null);
            }
        }
        public override void Dispose()
        {
            // Removes the per-frame callback added in ConstructFromResource before the node is
            // destroyed.
            Timers.inst.Remove(this.UpdateInvalidateBatchingState);
            base.Dispose();
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Registers a per-frame callback that invalidates batching state until Dispose removes
            // it.
            Timers.inst.AddUpdate(UpdateInvalidateBatchingState);
            // Read after base construction, when the icon child exists.
            _originalPoint = this.m_icon.xy;
        }
        private void UpdateInvalidateBatchingState(object param)
        {
            this.InvalidateBatchingState();
        }
        public void PlayShowOutStatus()
        {
            // Start state for the reveal: the icon sits 42 units below its rest y, and the icon,
            // title, count and tips are all at zero scale.
            m_icon.y = _originalPoint.y + 42;
            this.m_icon.scale = new Vector2(0f, 0f);
            this.m_title.scale = new Vector2(0f, 0f);
            this.m_countLabel.scale = new Vector2(0f, 0f);
            this.m_tipsLabel.scale = new Vector2(0f, 0f);
        }
        public void PlayShowOutAnimation()
        {
            PlayIconAnimation();
            Sequence seq = DOTween.Sequence();
            seq.SetTarget(this);
            // After a 0.6 s wait, the title, count and tips grow to full size together over 0.1 s
            // and finish at 0.7 s. SetTarget(this) ties the sequence to this node as its DOTween
            // target.
            seq.AppendInterval(0.6f).Append(this.m_title.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine)).Join(this.m_countLabel.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine)).Join(this.m_tipsLabel.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine));
        }

        private void PlayIconAnimation()
        {
            // The icon moves to rest y −92, then to +24, +40 and +22, pauses 0.1 s, moves to −10,
            // and returns to rest. This y path and the scale sequence each last 0.8 s and run side
            // by side.
            float s1_y = _originalPoint.y - 92;
            float s2_y = _originalPoint.y + 24;
            float s3_y = _originalPoint.y + 40;
            float s4_y = _originalPoint.y + 22;
            float s5_y = _originalPoint.y - 10;
            Sequence scale_seq = DOTween.Sequence();
            scale_seq.SetTarget(this);
            // Scale reaches 0.4 after about 0.23 s and holds for about 0.37 s. It then steps to
            // 0.69 and to 1, each step taking 0.1 s.
            scale_seq.Append(FairyGUIAction.setCurveEase(this.m_icon.TweenScale(new Vector2(0.4f, 0.4f), 0.23333333f), 0.15f, 0.2f, 0.523f, 1)).AppendInterval(0.36666667f).Append(FairyGUIAction.setCurveEase(this.m_icon.TweenScale(new Vector2(0.69f, 0.69f), 0.1f), 0.238f, 0f, 0.753f, 1)).Append(FairyGUIAction.setCurveEase(this.m_icon.TweenScale(new Vector2(1f, 1f), 0.1f), 0.238f, 0f, 0.753f, 1));
            Sequence y_seq = DOTween.Sequence();
            y_seq.SetTarget(this);
            y_seq.Append(FairyGUIAction.setCurveEase(this.m_icon.TweenMoveY(s1_y, 0.13333334f), 0.076f, 0.45f, 0.476f, 1)).Append(FairyGUIAction.setCurveEase(this.m_icon.TweenMoveY(s2_y, 0.1f), 0.469f, 0f, 0.7769f, 0.41f)).Append(FairyGUIAction.setCurveEase(this.m_icon.TweenMoveY(s3_y, 0.13333334f), 0.238f, 0f, 0.753f, 1)).Append(FairyGUIAction.setCurveEase(this.m_icon.TweenMoveY(s4_y, 0.13333334f), 0.238f, 0f, 0.753f, 1)).AppendInterval(0.1f).Append(FairyGUIAction.setCurveEase(this.m_icon.TweenMoveY(s5_y, 0.1f), 0.238f, 0f, 0.753f, 1)).Append(FairyGUIAction.setCurveEase(this.m_icon.TweenMoveY(_originalPoint.y, 0.1f), 0.238f, 0f, 0.753f, 1));
        
        }
    }
}
