/*
 * Shows a banner naming the stage whose reward was gained. The banner slides down from above,
 * holds, slides back up and hides.
 */
using FairyGUI;
using DG.Tweening;
using UnityEngine;

namespace AttackUI{
    public class FriendTipsNode:UI_FriendTipsNode
    {
        public FriendTipsNode(){
        }

        public void pickUp(int stage){
            // Stopping the tagged tween first lets a new pickUp restart the 2.6 s cycle (0.3 s in,
            // 2 s hold, 0.3 s out) instead of stacking sequences.
            this.stopActionByTag(CommonDefine.Animate);
            visible = true;
            position = new Vector3(position.x,-1f * m_bgLeft.height);

            Sequence sequence = DOTween.Sequence();
            sequence.target = this;
            sequence.id = CommonDefine.Animate;
            sequence.Append(TweenMoveY(0f,0.3f));
            sequence.AppendInterval(2f);
            sequence.Append(TweenMoveY(-1f * m_bgLeft.height,0.3f));
            sequence.OnComplete(this.hideCallBack());

            m_label.text = string.Format(Common.LocalizedStringForKey("恭喜你获得了第{0}阶段的奖励"),stage);
        }
    }
}
