/*
 * Holds the monster exp list, forwards ReloadData and UpdateStatus to it and exposes it through
 * MonsterExpListNode. It also shows the short floating error tips that the list sends to its
 * parent.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using QuavoLin.NotificationCenter;

namespace Desc_EduHeroMonster
{
    public class MonsterFeatureNode : UI_MonsterFeatureNode
    {
        MonsterInstanceData _monsterData;
        MonsterExpListNode _monsterExpListNode;

        public MonsterExpListNode MonsterExpListNode
        {
            get
            {
                return _monsterExpListNode;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            _monsterExpListNode = m_monsterExpListNode as MonsterExpListNode;
        }

        /// <summary>
        /// Centers the tip horizontally at half height, fades it in over 0.2s, moves it up to 40%
        /// height over 0.5s and waits 0.2s. It then fades it out while moving it to 30% height over
        /// 0.5s, and removes and disposes it when done. SetTarget makes this node the sequence's
        /// tween target.
        /// </summary>
        public void ShowErrorTips(string errorTipsString)
        {
            Desc_Base.ShowInformationNode node = UIPackage.CreateObject("Desc_Base", "ShowInformationNode") as Desc_Base.ShowInformationNode;
            node.SetTextTitle(errorTipsString, 50);
            node.alpha = 0;
            this.AddChild(node);

            float posX = (this.actualWidth - node.actualWidth) / 2;
            node.xy = new Vector2(posX, this.actualHeight * 0.5f);
            Sequence seq = DOTween.Sequence();
            seq.Append(node.TweenFade(1, 0.2f)).Append(node.TweenMove(new Vector2(posX, this.actualHeight * 0.4f), 0.5f)).AppendInterval(0.2f).Append(node.TweenFade(0, 0.5f)).Join(node.TweenMove(new Vector2(posX, this.actualHeight * 0.3f), 0.5f));
            seq.OnComplete(delegate
            {
                this.RemoveChild(node, true);
            }).SetTarget(this);
        }

        /// <summary>
        /// Call before UpdateStatus, because the list's UpdateStatus reads this monster's data.
        /// </summary>
        public void ReloadData(MonsterInstanceData monsterData)
        {
            _monsterData = monsterData;
            _monsterExpListNode.ReloadData(_monsterData);
        }

        public void UpdateStatus(string status)
        {
            _monsterExpListNode.UpdateStatus(status);
        }
    }

}
