/*
 * Hosts three child nodes built from the resource, namely the experience list, the unlock view and
 * the upgrade view. It reloads all of them together with the same hero and switches its status
 * page on request. It also shows short floating error text for HeroExpListNode, which finds this
 * node as its parent.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace Desc_EduHeroMonster
{
	public class HeroFeatureNode : UI_HeroFeatureNode
	{
		private HeroExpListNode _heroExpListNode;
		private HeroUnlockNode _heroUnlockNode;
		private HeroUpgradeNode _heroUpgradeNode;
		private string _status;
		
		public HeroExpListNode HeroExpListNode
		{
			get
			{
				return _heroExpListNode;
			}
		}
		
		public override void Dispose()
		{
			base.Dispose();
		}
		
		public override void ConstructFromResource() 
        {
            base.ConstructFromResource();

            _heroExpListNode = m_levelNode as HeroExpListNode;
            _heroUnlockNode = m_lockNode as HeroUnlockNode;
            _heroUpgradeNode = m_upgradeNode as HeroUpgradeNode;
        }
        
        public void ShowErrorTips(string errorTipsString)
        {
        	// The label starts fully transparent and is centred horizontally at half height before
        	// the tween starts.
        	Desc_Base.ShowInformationNode showInformationNode = UIPackage.CreateObject("Desc_Base", "ShowInformationNode") as Desc_Base.ShowInformationNode;
			showInformationNode.SetTextTitle(errorTipsString, 50);
			showInformationNode.alpha = 0;
			AddChild(showInformationNode);
			
			float x = (this.actualWidth - showInformationNode.actualWidth) / 2;
			showInformationNode.xy = new Vector2(x, this.actualHeight * 0.5f);
			
			// In total the label fades in over 0.2 s, rises to 40% height over 0.5 s and pauses
			// for 0.2 s. It then fades out while moving to 30% over 0.5 s, about 1.4 s in all, and
			// is then removed and disposed. SetTarget ties the tween to this node.
			var seq = DOTween.Sequence();
			seq.Append(showInformationNode.TweenFade(1, 0.2f))
				.Append(showInformationNode.TweenMove(new Vector2(x, this.actualHeight * 0.4f), 0.5f))
				.AppendInterval(0.2f)
				.Append(showInformationNode.TweenFade(0, 0.5f))
				.Join(showInformationNode.TweenMove(new Vector2(x, this.actualHeight * 0.3f), 0.5f))
				.OnComplete(() => {
					this.RemoveChild(showInformationNode, true);
				})
				.SetTarget(this);
        }
        
        public void ReloadData(EduHeroData heroData)
        {
        	_heroExpListNode.ReloadData(heroData);
        	_heroUnlockNode.ReloadData(heroData);
        	_heroUpgradeNode.ReloadData(heroData);
        }
        
        public void UpdateStatus(string status)
        {
        	m_status.selectedPage = status;
        }
	}
}
