/*
 * Drives the paged list of fosterage slots for one user's home. Setting Data rebuilds the whole
 * list: one cell for each owned slot, filled from the slot dictionary, then locked cells up to the
 * resource limit, but only on the viewer's own home. Server results for slot expansion, fostering
 * and removal arrive through NotificationCenter and trigger a fresh WebVisit for UserId. A
 * successful VisitResult turns touch back on, which pairs with touch being switched off when a
 * foster request is sent. Set UserId, FosterageSlotCount and UnlockData before Data, because
 * Reload reads them.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;
using MiviZo;

namespace Desc_Fosterage
{
	public delegate void FosterageNodeEvent();
	public class FosterageNode : UI_FosterageNode
	{
		private int _userId ;
		/// <summary>
		/// Number of slots the user owns. Reload draws exactly this many slot cells before adding
		/// any locked ones.
		/// </summary>
		private int _fosterageSlotCount ;
		/// <summary>
		/// Per-user unlock flags. Reload reads the "fosterageMonster" entry and treats a missing
		/// entry as false.
		/// </summary>
		private Dictionary<string,object> _unlockData ;
		private Dictionary<string,object> _data ;
		/// <summary>
		/// Raised only from the add-mate confirmation in FosterageCellEvent. It carries no
		/// arguments.
		/// </summary>
		public event FosterageNodeEvent NodeEvent ;
		
		#region Public Method
		
		public FosterageNode() : base()
		{		
		}

		public override void Dispose()
		{
			// Unregisters all four result handlers added in ConstructFromResource, so their
			// lambdas stop reaching this node after disposal.
			NotificationCenter.Default.RemoveRegister (this);
			base.Dispose ();
		}
		
		#endregion Public Method

		#region Getter|Setter
		
		public int UserId
		{
			get { return _userId ;}
			set { _userId = value; }
		}
		
		public int FosterageSlotCount
		{
			get { return _fosterageSlotCount ;}
			set { _fosterageSlotCount = value ; }
		}
		
		public Dictionary<string,object> UnlockData
		{
			get { return _unlockData; }
			set { _unlockData = value; }
		}
		
		public Dictionary<string,object> Data
		{
			get { return _data ;}
			set { 
				_data = value ;
				this.Reload();
			}
		}


		/// <summary>
		/// Write-only. It toggles both paging buttons, the list and each list child, casting every
		/// child to FosterageCellNode, so the list must hold only such cells.
		/// </summary>
		public bool TouchEnabled
		{
			set {
				this.m_previousBtn.touchable = value;
				this.m_nextBtn.touchable = value;
				this.m_list.touchable = value ;
				for(int i=0;i<m_list.numItems;i++)
				{
					FosterageCellNode itemNode = ( FosterageCellNode ) this.m_list.GetChildAt(i) ;
					itemNode.TouchEnabled = value ;
				}
			}
		}


		#endregion Getter|Setter


		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			this.m_previousBtn.onClick.Add (this.PreviousBtnEvent);
			this.m_nextBtn.onClick.Add (this.NextBtnEvent);

			// Each result handler ignores messages whose UserInfo is not a WebSocketMessage. On
			// NoError it re-requests the visit for _userId.
			NotificationCenter.Default.Register ("ExpandSlotResult", this, (msg)=>{
				var messageData = msg.UserInfo as WebSocketMessage;
				if(messageData==null){return;}
				if(messageData.ErrorCode==ServerErrorCode.NoError)
				{
					DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.WebVisit(_userId);
				}
			});

			NotificationCenter.Default.Register ("FosterMonsterResult", this, (msg)=>{
				var messageData = msg.UserInfo as WebSocketMessage;
				if(messageData==null){return;}
				if(messageData.ErrorCode==ServerErrorCode.NoError)
				{
					DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.WebVisit(_userId);
				}
			});

			NotificationCenter.Default.Register ("RemoveMonsterResult", this, (msg)=>{
				var messageData = msg.UserInfo as WebSocketMessage;
				if(messageData==null){return;}
				if(messageData.ErrorCode==ServerErrorCode.NoError)
				{
					DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.WebVisit(_userId);
					// After a successful removal, the result window opens only if the
					// removed-fostering collection is non-empty.
					var data = DataHandler<FosterageDataHandler,Dictionary<string,object>>.Instance.GetRemovedFosteringData;
					if(data.Count > 0)
					{
						FosterageOverWindow window = new FosterageOverWindow();
						DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(window);
					}
				}
			});

			// Re-enables touch after a successful visit, undoing the lock that FosterageCellEvent
			// applies when a foster request goes out.
			NotificationCenter.Default.Register ("VisitResult", this, (msg)=>{
				var messageData = msg.UserInfo as WebSocketMessage ;
				if(messageData==null){return;}
				if(messageData.ErrorCode==ServerErrorCode.NoError)
				{
					this.TouchEnabled = true;
				}
			});
		}
		
		#endregion Override Method

		#region PrivateMethod

		private void Reload ()
		{
			// The panel counts as unlocked only when both the system-wide check and the user's own
			// flag pass. If either fails, the requirement text and the NO page are shown.
			var isSysUnlock = DataHandler<UnlockSystemDataHandler,Dictionary<string,object>>.Instance.IsSystemUnlocked("fosterageMonster");
			var isUnlock = DictionaryConvert.boolValue<string,object>(UnlockData, "fosterageMonster", false);
			if(isSysUnlock==false || isUnlock==false){
				var unlockConfig = DataHandler<UnlockSystemDataHandler,Dictionary<string,object>>.Instance.GetUnlockConfig("fosterageMonster");
				this.m_needLabel.text = string.Format(Common.LocalizedStringForKey("{0}{1}"), Common.LocalizedStringForKey("FOSTERAGE UNLOCK NEED:"), DataHandler<UnlockSystemDataHandler,Dictionary<string,object>>.Instance.GetUnlockString("FF431E",unlockConfig,false));
				this.m_unlocked.selectedPage="NO";
			}else{
				this.m_unlocked.selectedPage="YES";
			}

			this.m_expLabel.text = string.Format(Common.LocalizedStringForKey("{0} EXP/H"),DataHandler<FosterageDataHandler,Dictionary<string,object>>.Instance.ExpInHour);
			// The title shows occupied slots over owned slots, for example 2 entries in Data with
			// 4 slots gives (2/4). Every entry in _data counts, whatever its key.
			this.m_titleLabel.text = string.Format(Common.LocalizedStringForKey("FOSTER CREW ({0}/{1})"),_data.Count,_fosterageSlotCount);

			int myUserId = DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.GetUserId();
			bool isMy = (_userId==myUserId) ? true : false;

			// Cells go back to the pool and are rebuilt. Pooled cells can carry earlier state, so
			// every branch below assigns Status explicitly.
			this.m_list.RemoveChildrenToPool();
			this.m_list.scrollPane.onScroll.Add(this.OnScrollArea);
			// Slots are 1-based and looked up by their number as a string key, so i = 0 reads
			// _data["1"]. A missing key means the slot is empty.
			for(int i=0;i<_fosterageSlotCount;i++)
			{
				int slot = i + 1 ;
				var slotData = DictionaryConvert.dictionaryValue<string,object>(_data,ObjectConvert.toString(slot),null) ;
				FosterageCellNode cellNode = this.m_list.AddItemFromPool() as FosterageCellNode;
				cellNode.UserId = _userId ;
				cellNode.Slot = slot;
				if(slotData==null)
				{
					// For an empty slot, the owner sees "unlocked" and a visitor sees "add", which
					// is the only status FosterageCellEvent acts on.
					cellNode.Status = isMy ? "unlocked" : "add" ;
				}
				else
				{
					FosterageData fosterageData = new FosterageData();
					fosterageData.ReloadConfig(DataHandler<FosterageDataHandler,Dictionary<string,object>>.Instance.FosterageConfig);
					fosterageData.ReloadData(slotData);
					// A visitor sees "recall" on a slot whose fosterage record's FriendId equals
					// the viewer's id. Every other filled slot is "normal".
					if(isMy==false && myUserId==fosterageData.FriendId)
					{
						cellNode.Status = "recall";
					}else{
						cellNode.Status = "normal";
					}
					cellNode.Data = fosterageData;
				}
				cellNode.onClick.Add(FosterageCellEvent);
			}

			ResourceData fosterageSlot = DataHandler<ResourceDataHandler,Dictionary<string,object>>.Instance.GetResourceData("fosterageSlot");
			// Only on the viewer's own home, cells are added after the owned slots up to the
			// fosterageSlot limit: the first is "locked" and the rest are "nextLocked". For
			// example, 3 owned slots with a limit of 5 adds one locked and one nextLocked cell.
			if(isMy && _fosterageSlotCount<fosterageSlot.Limit)
			{
				for(int i=_fosterageSlotCount;i<fosterageSlot.Limit;i++)
				{
					FosterageCellNode cellNode = this.m_list.AddItemFromPool() as FosterageCellNode;
					if(i==_fosterageSlotCount)
					{
						cellNode.Status = "locked";
					}else{
						cellNode.Status = "nextLocked";
					}
				}
			}

			// Touch follows the unlock page chosen above, so a locked panel cannot be interacted
			// with.
			if(this.m_unlocked.selectedPage.Equals("YES"))
			{
				this.TouchEnabled = true ;
			}else{
				this.TouchEnabled = false ;
			}

			// Bounds are forced before ReloadButton so that the content width and page index
			// reflect the newly added cells.
			this.m_list.EnsureBoundsCorrect();
			this.OnScrollArea();
		}

		private void OnScrollArea()
		{
			this.ReloadButton();
		}

		private void PreviousBtnEvent()
		{
			this.m_list.scrollPane.ScrollLeft();
		}
		
		private void NextBtnEvent()
		{
			this.m_list.scrollPane.ScrollRight();
		}

		private void ReloadButton()
		{
			bool isFirstPage = (m_list.scrollPane.currentPageX==0);
			// It is the last page once the pages so far cover the content. For example, page index
			// 1 with view width 600 and content width 1200 gives 2*600 >= 1200, which hides the
			// next button.
			bool isLastPage = ((m_list.scrollPane.currentPageX+1)*m_list.scrollPane.viewWidth>=m_list.scrollPane.contentWidth);

			this.m_previousBtn.visible = (!isFirstPage);
			this.m_nextBtn.visible = (!isLastPage) ;
		}

		private void FosterageCellEvent(EventContext context)
		{
			var cellNode = context.sender as FosterageCellNode ;
			// Only visitor-side empty slots with status "add" react to clicks.
			if(cellNode.Status.Equals("add")==false){return;}

			var friend = DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.GetFriendById(_userId);
			// When the owner is not a friend, a confirm alert offers to add them as a mate, but
			// only if CanAddToPending allows it. Otherwise the click does nothing.
			if(friend==null)
			{
				if(DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.CanAddToPending(_userId))
				{
					AlertWindow alert = new AlertWindow(Common.LocalizedStringForKey("CREW FOSTERAGE"),Common.LocalizedStringForKey("HI IS NOT YOUR MATE YET, CANNOT FOSTER. YOU CAN FOSTER CREW IN MATES HOME AND GET EXP,[color=#7051af]ADD NOW![/color]"),AlertWindowStatus.Confirm,()=>{
						this.NodeEvent.Invoke();
					});
					DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(alert);
					alert.ConfirmButton.text = Common.LocalizedStringForKey("ADD MATE");
				}
			}else{
				FosterageSelectWindow window = new FosterageSelectWindow();
				DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(window);
				// On selection, touch stays off until a VisitResult succeeds, and the chosen
				// instance is sent to this user's home at the clicked slot.
				window.SelectEvent += (selectedData)=>{
					this.TouchEnabled = false ;
					DataHandler<FosterageDataHandler,Dictionary<string,object>>.Instance.WebFosterMonster(selectedData.instanceId,_userId,cellNode.Slot);
				};
			}
		}
		#endregion
	}
}
