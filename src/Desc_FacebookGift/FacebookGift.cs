/*
 * Builds two list cells for friend-invite rewards. Each cell is driven by a config whose "count"
 * is the number of invites needed. Setting Config runs Reload. Reload looks up the reward for that
 * count, shows its first item's icon and amount, and switches pages by the reward status (None,
 * HasCompleted, HasClaimed). Pressing the claim button disables it and asks the friend data
 * handler to claim that count. The cell refreshes by running Reload again: InviteFriendCellNode
 * does this when a "ClaimInviteRewardResult" notification arrives. ClaimedButton can also animate
 * the change of state.
 */
namespace Desc_FacebookGift
{
	using FairyGUI;
	using FairyGUI.Utils;
	using DG.Tweening;

	using QuavoLin.NotificationCenter;

	public class ClaimedButton : UI_ClaimedButton {

		private System.Collections.Generic.Dictionary<string, object> _config;

		/// <summary>
		/// Set to true when ClaimedButtonAnimation starts. Reload, and therefore every Config
		/// assignment, sets it back to false.
		/// </summary>
		public bool Playing = false;

		public ClaimedButton(){
		}

		public System.Collections.Generic.Dictionary<string, object> Config{
			get{ return _config;}
			set{
				_config = value;
				Reload();
			}
		}

		public override void Dispose ()
		{
			base.Dispose ();
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			m_claimedButton.onClick.Add (ClaimButtonEvent);
		}
		
		private void Reload(){
			Playing = false;

			// Every later lookup is keyed by this count. For example, a count of 5 selects the
			// reward and status for the 5-invite tier.
			int realCount = DictionaryConvert.intValue(_config, "count");

			FriendRequestRewardData friendRewardData = DataHandler<FriendDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.InviteRewardData;

			System.Collections.Generic.Dictionary<string, object> reward = friendRewardData.GetCountReward(realCount);

			// Only the first entry of the reward's "list" is shown. That entry supplies the object
			// key and the amount, such as "+100".
			System.Collections.Generic.Dictionary<string, object> rewardInfo = ListConvert.dictionaryValue(DictionaryConvert.listValue(reward, "list"), 0);

			System.Collections.Generic.Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.GetObjectUIConfig(DictionaryConvert.stringValue(rewardInfo, "key"));
			
			m_icon.url = DictionaryConvert.stringValue(objectConfig, "url");
			m_status.selectedPage = "icon";
			m_countLabel.text = "+"+DictionaryConvert.intValue(rewardInfo, "count");

			// The icon and amount are copied onto the green claim button's own icon and label, so
			// the reward is visible whichever page is shown.
			Desc_Common.UI_GreenButton6 greenButton = m_claimedButton as Desc_Common.UI_GreenButton6;

			greenButton.m_iconNode.url = DictionaryConvert.stringValue(objectConfig, "url");
			greenButton.m_countLabel.text = "+"+DictionaryConvert.intValue(rewardInfo, "count");

			// The claim button is touchable only in HasCompleted, when the reward is earned but
			// not taken. In None and HasClaimed it shows the icon or point page and ignores taps.
			// An unknown status keeps the "icon" page set above.
			switch (friendRewardData.GetCountRewardStatus(realCount)) {
				case FriendRequestRewardStatus.None:
					m_status.selectedPage = "icon";
					m_claimedButton.touchable = false;
					break;
				case FriendRequestRewardStatus.HasCompleted:
					m_status.selectedPage = "button";
					m_claimedButton.touchable = true;
					break;
				case FriendRequestRewardStatus.HasClaimed:
					m_status.selectedPage = "point";
					m_claimedButton.touchable = false;
					break;
				default:
					break;
			}
		}

		public FriendRequestRewardStatus GetRewardStatus(){
			int realCount = DictionaryConvert.intValue(_config, "count");
			FriendRequestRewardData friendRewardData = DataHandler<FriendDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.InviteRewardData;
			FriendRequestRewardStatus status = friendRewardData.GetCountRewardStatus(realCount);
			return status;
		}
		
		private void ClaimInviteRewardResult(NotificationMessage msg){
			Reload();
		}
		
		private void ClaimButtonEvent(){
			// Touch is turned off straight away so repeated taps cannot send duplicate claims. It
			// is only restored when Reload or the animation's final callback sees HasCompleted
			// again.
			m_claimedButton.touchable = false;
			int realCount = DictionaryConvert.intValue(_config, "count");
			// The claim request carries a list holding only this cell's count.
			System.Collections.Generic.List<int> param = new System.Collections.Generic.List<int>();
			param.Add(realCount);
			DataHandler<FriendDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.ClaimInviteReward(param);
		}

		public void ClaimedButtonAnimation(){
			Playing = true;
			DG.Tweening.Sequence mSequence = DG.Tweening.DOTween.Sequence();
			mSequence.SetTarget(this);
			// The node shrinks to 0, then the page is swapped while it is invisible, then it grows
			// to 1.2 and settles at 1. Each step lasts 2/30 s, about 0.2 s in total. The status is
			// read again inside each callback, so the page reflects the data at that moment rather
			// than when the animation started.
			mSequence.Append(this.TweenScale(new UnityEngine.Vector2(0,0),2f/30).SetEase(DG.Tweening.Ease.InOutSine))
			         .AppendCallback(delegate() {
					switch (GetRewardStatus()) {
						case FriendRequestRewardStatus.None:
							m_status.selectedPage = "icon";
							break;
						case FriendRequestRewardStatus.HasCompleted:
							m_status.selectedPage = "button";
							break;
						case FriendRequestRewardStatus.HasClaimed:
							m_status.selectedPage = "point";
							break;
						default:
							break;
					}	
				})
			         .Append(this.TweenScale(new UnityEngine.Vector2(1.2f,1.2f),2f/30).SetEase(DG.Tweening.Ease.InOutSine))
			         .Append(this.TweenScale(new UnityEngine.Vector2(1,1),2f/30).SetEase(DG.Tweening.Ease.InOutSine))
			         .AppendCallback(delegate() {
					switch (GetRewardStatus()) {
						case FriendRequestRewardStatus.None:
							m_claimedButton.touchable = false;
							break;
						case FriendRequestRewardStatus.HasCompleted:
							m_claimedButton.touchable = true;
							break;
						case FriendRequestRewardStatus.HasClaimed:
							m_claimedButton.touchable = false;
							break;
						default:
							break;
					}
				});
		}
	}

	public class InviteFriendCellNode : UI_InviteFriendCellNode {

		private System.Collections.Generic.Dictionary<string, object> _config;

		public InviteFriendCellNode(){
		}
		
		public System.Collections.Generic.Dictionary<string, object> Config{
			get{ return _config;}
			set{
				_config = value;
				Reload();
			}
		}
		
		public override void Dispose ()
		{
			NotificationCenter.Default.RemoveRegister (this);
			base.Dispose ();
		}
		
		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			m_claimButton.onClick.Add (ClaimButtonEvent);
			// The cell refreshes itself whenever a claim result is broadcast. Dispose removes this
			// registration so a disposed cell no longer receives the result.
			NotificationCenter.Default.Register("ClaimInviteRewardResult", this, delegate(NotificationMessage msg){
				ClaimInviteRewardResult(msg);
			});
		}
		
		private void Reload(){
			int realCount = DictionaryConvert.intValue(_config, "count");
			
			FriendRequestRewardData friendRewardData = DataHandler<FriendDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.InviteRewardData;
			
			System.Collections.Generic.Dictionary<string, object> reward = friendRewardData.GetCountReward(realCount);
			
			System.Collections.Generic.Dictionary<string, object> rewardInfo = ListConvert.dictionaryValue(DictionaryConvert.listValue(reward, "list"), 0);
			
			System.Collections.Generic.Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.GetObjectUIConfig(DictionaryConvert.stringValue(rewardInfo, "key"));
			
			m_icon.url = DictionaryConvert.stringValue(objectConfig, "url");
			m_status.selectedPage = "normal";
			m_countLabel.text = "+"+DictionaryConvert.intValue(rewardInfo, "count");

			string type = DictionaryConvert.stringValue(objectConfig, "type");
			string fid  = DictionaryConvert.stringValue(objectConfig, "fid");
			// For slogan items, the "+count" label set above is replaced by the localized
			// description, and the slogan page is used instead of "normal".
			if(type.Equals("item")){
				ItemData itemData = DataHandler<ItemDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.GetItemData((ItemId)ObjectConvert.toInt(fid));
				if(itemData.ItemType.Equals("item.slogan")){
					//口号
					m_status.selectedPage = "item.slogan";
					m_countLabel.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(objectConfig, "desc"));
				}
			}
			
			// Shows invite progress against this tier's requirement, for example 3/5.
			m_currentLabel.text = string.Format(Common.LocalizedStringForKey("需邀请好友 ({0}/{1})"),friendRewardData.CurrentCount,realCount);
			switch (friendRewardData.GetCountRewardStatus(realCount)) {
				case FriendRequestRewardStatus.None:
					m_claimButton.m_status.selectedPage = "None";
					m_claimButton.touchable = false;
				break;
			case FriendRequestRewardStatus.HasCompleted:
					m_claimButton.m_status.selectedPage = "Claim";
					m_claimButton.touchable = true;
				break;
			case FriendRequestRewardStatus.HasClaimed:
					m_claimButton.m_status.selectedPage = "Claimed";
					m_claimButton.touchable = false;
				break;
			default:
					break;
			}
		}
		
		private void ClaimInviteRewardResult(NotificationMessage msg){
			Reload();
		}
		
		private void ClaimButtonEvent(){
			m_claimButton.touchable = false;
			int realCount = DictionaryConvert.intValue(_config, "count");
			System.Collections.Generic.List<int> param = new System.Collections.Generic.List<int>();
			param.Add(realCount);
			DataHandler<FriendDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.ClaimInviteReward(param);
		}
	}
}
