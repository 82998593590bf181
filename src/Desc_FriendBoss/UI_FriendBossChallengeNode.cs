// filename: UI_FriendBossChallengeNode.cs

using FairyGUI;
using System.Collections.Generic;
using Desc_CommonDashAndFriend;
using QuavoLin.NotificationCenter;

namespace Desc_FriendBoss
{
	public class UI_FriendBossChallengeNode:GComponent
	{
		private int _costCount=1;
		private UI_GameJionButton _openBtn;
		private List<object> _rewardList;
		
		public GImage m_background;
		public GList m_rewardList;
		public GTextField m_tipsLabel;
		public GButton m_openBtn;
		public const string URL = "ui://0qndkxbi11td420";

		public UI_FriendBossChallengeNode() : 
				base()
		{
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.Awake();
		}
		
		private void Awake()
		{
			this._openBtn = this.m_openBtn as UI_GameJionButton;
			this._openBtn.onClick.Add(this.OpenBtnEvent);
			// Entry 0 is built from a different resource than the rest, chosen by ItemProvider,
			// and RenderListItem leaves it untouched.
			this.m_rewardList.itemRenderer = this.RenderListItem;
			this.m_rewardList.itemProvider = this.ItemProvider;
			this.Reload();
			
			// Each registered notification runs Reload again. Opening the boss also posts the end
			// of the open-boss guide, after the reload.
			NotificationCenter.Default.Register("FriendBossOpenNotification",this,msg=>{
			
					this.Reload();
				
					NotificationCenter.Default.Post("GuideEndOpenFriendBossGuideNotification");
						
					});	
					
				NotificationCenter.Default.Register("FriendGetMyFriendBossResultNotification",this,msg=>{
			
					this.Reload();
				
				});		
				
				NotificationCenter.Default.Register ("FriendBossOfMineReloadNotification",this,msg=>{
				
					this.Reload ();	
				
				});			
				
                NotificationCenter.Default.Register("ResourcesDataReloadNotification",this,msg=>{
						this.Reload();
				});	
				
				NotificationCenter.Default.Register("AcceptRewardResultNotification",this,msg=>{
						this.Reload();
				});	
			
		}
		
		public override void Dispose()
		{
		 	// Drops every registration this object made in Awake, so none of those callbacks reach
		 	// a disposed node.
		 	NotificationCenter.Default.RemoveRegister(this);
			
			base.Dispose();
		}
		
		private void Reload()
		{
		  
		}
		
		private void ReloadCountLabel()
		{
		  
		}
		
		private void GotoOpen()
		{
			
			// The open request returns its result directly, so its errors are handled right here.
			ServerErrorCode result =DataHandler<BattleDataHandler,Dictionary<string,object>>.Instance.FriendBossOpen();
			
			// Any result other than NoError shows an alert holding the localized error code text
			// and stops here.
			if(result != ServerErrorCode.NoError)
			{
				AlertWindow win = new AlertWindow(null,Common.LocalizedStringForKey(result.toString()),AlertWindowStatus.OkTitle);
				DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(win);
				return;
			}
				
		}
		
		private void OpenBtnEvent()
		{
					
		}
		
		private void RankEvent()
		{
		}
		
		private void RenderListItem(int index, GObject obj)
		{
			// Index 0 is the header cell supplied by ItemProvider and takes no reward data.
			if(index >0)
			{
				
				// With 4 rewards, only index 3 is marked as the end.
				bool isEnd = this._rewardList.Count -1 == index;
				
				UI_BossRewardItemCell cell =  obj as UI_BossRewardItemCell;
				
				Dictionary<string,object> rewardData = this._rewardList.dictionaryValue(index);
				
				cell.UpdateData(rewardData,index,isEnd);
				
			}
		}
		
		private string ItemProvider(int index)
		{
			// This must agree with RenderListItem: index 0 gets the first resource, and every
			// later index gets the cell that is cast to UI_BossRewardItemCell.
			if(index == 0)
			{
				return "ui://0qndkxbi11td41v";
			}
			
			return "ui://0qndkxbi11td424";
		}

		public static new UI_FriendBossChallengeNode CreateInstance()
		{
			return (UI_FriendBossChallengeNode)UIPackage.CreateObject("Desc_FriendBoss", "FriendBossChallengeNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Child indices follow the resource's child order, and the casts throw if that order
			// changes.
			this.m_background = (GImage)this.GetChildAt(0);
			this.m_rewardList = (GList)this.GetChildAt(1);
			this.m_tipsLabel = (GTextField)this.GetChildAt(2);
			this.m_openBtn = (GButton)this.GetChildAt(3);
		}
	}
}
