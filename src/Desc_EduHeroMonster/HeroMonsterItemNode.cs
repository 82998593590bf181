/*
 * Drives one cell of the hero and monster list, which shows one of four kinds of item: a hero, a
 * monster instance, a monster egg or a hero piece pack. Each Update method stores one kind, clears
 * the other three and then redraws, so at most one data field is non-null after any Update call.
 * The redraw goes either through the item's own normal node, for heroes and monsters, or through
 * the box node, for eggs and packs. ConstructFromResource must run first, because it wires the
 * buttons, collects the attribute nodes and registers the notification handlers that re-run the
 * reloads. Dispose removes those registrations.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_Icon;
using Desc_Common;
namespace Desc_EduHeroMonster
{
	/// <summary>
	/// Each data field and its getter reflect whichever Update call came last; the others are null.
	/// </summary>
	public class HeroMonsterItemNode : UI_HeroMonsterItemNode
	{
		private EduHeroData 					_heroData;
		private MonsterInstanceData 			_monsterData;
		private MonsterEggData            		_monsterEggData;
		private HeroPiecePackData 				_heroPiecePackData;

		/// <summary>
		/// ModelType is passed to CheckInBattleTeam when drawing the team badge. TeamIndex is the
		/// one-based team this list is picking for, and it is compared against the zero-based index
		/// that lookup returns.
		/// </summary>
		public 	string 							ModelType;
		public 	int 							TeamIndex;
		/// <summary>
		/// Holds the three attribute slots in display order, so ReloadMonsterView can fill them by
		/// index.
		/// </summary>
		private List<UI_AttributeInfoNode> 		_attributeList;						



        /// <summary>
        /// The same child as m_boxNode, cast once in ConstructFromResource. Every egg and pack
        /// reload pushes its data, or null, into it.
        /// </summary>
        private	HeroMonsterBoxNode				_boxNode;

        
        public EduHeroData HeroData
		{
			get { return _heroData; }
		}
		
		public MonsterInstanceData MonsterData
		{
			get { return _monsterData; }
		}
		
		public MonsterEggData MonsterEggData
		{
			get { return _monsterEggData; }
		}
		
		public HeroPiecePackData HeroPiecePackData
		{
			get { return _heroPiecePackData; }
		}

		public HeroMonsterBoxNode BoxNode
		{
			get { return _boxNode;}
		}

		public override void Dispose ()
		{
			NotificationCenter.Default.RemoveRegister(this);
			
			base.Dispose ();
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource ();

			// The cast must succeed before any Update call, since both egg and pack reloads
			// dereference _boxNode unconditionally.
			this._boxNode                  									= this.m_boxNode as HeroMonsterBoxNode;
			
			// The info button, the upgrade button and the hero or monster icon all lead to
			// InfoEvent, which chooses a window by the data kind that is set.
			this.m_infoButton.onClick.Add(this.InfoEvent);
			this.m_normalNode.m_upgradeButton.onClick.Add(this.InfoEvent);
			this.m_normalNode.m_multifunctionButton.onClick.Add(this.MultifunctionButtonEvent);

 			// Only three slots exist, so a monster may list at most three attributes for
 			// ReloadMonsterView's indexing to stay in range.
 			this._attributeList												= new List<UI_AttributeInfoNode>();
 			UI_AttributeInfoListNode attributeInfoListNode					= this.m_normalNode.m_attributeInfoListNode as UI_AttributeInfoListNode;
 			this._attributeList.Add(attributeInfoListNode.m_attributeNode1);
 			this._attributeList.Add(attributeInfoListNode.m_attributeNode2);
 			this._attributeList.Add(attributeInfoListNode.m_attributeNode3);
			
			
			// Hero and monster status changes only refresh the upgrade badge, not the whole view.
			NotificationCenter.Default.Register("CheckHeroStatusNotification", this, delegate(NotificationMessage msg) {
				this.ReloadButtonStatus();
			});
			
			NotificationCenter.Default.Register("CheckMonsterStatusNotification", this, delegate(NotificationMessage msg) {
				this.ReloadButtonStatus();
			});
			

			// Piece counts affect both the locked hero's piece text and its upgrade badge, so both
			// are refreshed.
			NotificationCenter.Default.Register("HeroPieceDataReloadNotification", this, delegate(NotificationMessage msg) {
				this.ReloadHeroPiceDataStatus();
				this.ReloadButtonStatus();
			});
            
            NotificationCenter.Default.Register("ReloadMonsterEggDataNotification", this,
                delegate(NotificationMessage msg)
                {
                    this.ReloadMonsterEggView();
                });
			NotificationCenter.Default.Register("ReloadHeroPiecePackDataNotification", this, delegate(NotificationMessage msg) {
				this.ReloadHeroPiecePackView();
			});
		}
		
		/// <summary>
		/// Runs only for heroes and monsters; for eggs and packs the badge is left as it was. It
		/// starts from "NO", so a locked hero, or a failed check, shows no upgrade badge. A hero
		/// shows "YES" if either upgrade check passes. A monster uses only
		/// CheckMonsterCanUpgradeWithOnly.
		/// </summary>
		private void ReloadButtonStatus()
		{
			if (this._heroData != null || this._monsterData != null)
			{
				this.m_normalNode.m_upgradeButton.m_canUpgrade.selectedPage		= "NO";
				if (this._heroData != null)
				{
					if (this._heroData.isUnlock)
					{
						bool isOnlyCanUpgrade     = DataHandler<HeroDataHandler,Dictionary<string,object>>.Instance.CheckHeroCanUpgradeWithOnly(this._heroData.heroId);
						bool isCanUpgrade 	      = DataHandler<HeroDataHandler,Dictionary<string,object>>.Instance.CheckHeroCanUpgradeLevel(this._heroData.heroId);

						this.m_normalNode.m_upgradeButton.m_canUpgrade.selectedPage	= (isOnlyCanUpgrade || isCanUpgrade) ? "YES" : "NO";
					}
				}
				else if (this._monsterData != null)
				{
					bool isCanUpgrade 	= DataHandler<MonsterDataHandler,Dictionary<string,object>>.Instance.CheckMonsterCanUpgradeWithOnly(this._monsterData.instanceId);
					this.m_normalNode.m_upgradeButton.m_canUpgrade.selectedPage	= isCanUpgrade ? "YES" : "NO";
				}
			}
		}
		
		/// <summary>
		/// Clears the egg and pack fields before calling their reloads, so those reloads skip their
		/// if-branches and just hand null to the box node. The hero view is drawn after that, and
		/// ReloadHeroView hides the new label.
		/// </summary>
		public void UpdateHeroData(EduHeroData heroData)
		{
			this._heroData              = heroData;
			this._monsterData 			= null;
            this._monsterEggData        = null;
            this._heroPiecePackData     = null;
            this.ReloadMonsterEggView();
            this.ReloadHeroPiecePackView();

			this.ReloadHeroView();
			this.ReloadButtonStatus();
		}
		
		/// <summary>
		/// Same order as UpdateHeroData: the null egg and pack reach the box node, then the monster
		/// view and upgrade badge are drawn.
		/// </summary>
		public void UpdateMonsterData(MonsterInstanceData monsterData)
		{
			this._monsterData			= monsterData;
			this._heroData 				= null;
            this._monsterEggData        = null;
            this._heroPiecePackData     = null;
            
            this.ReloadMonsterEggView();
            this.ReloadHeroPiecePackView();

			this.ReloadMonsterView();
			this.ReloadButtonStatus();
		}
		
        /// <summary>
        /// The hero and monster views are not redrawn here; only the egg and pack reloads run. The
        /// extra UpdateHeroPiecePackData(null) on the box node happens again inside
        /// ReloadHeroPiecePackView.
        /// </summary>
        public void UpdateMonsterEggData(MonsterEggData monsterEggData)
        {
            this._monsterEggData            = monsterEggData;
            this._monsterData               = null;
            this._heroData                  = null;
            this._heroPiecePackData         = null;
            this._boxNode.UpdateHeroPiecePackData(this._heroPiecePackData);

            this.ReloadMonsterEggView();
            this.ReloadHeroPiecePackView();
        }
        
        /// <summary>
        /// Mirrors UpdateMonsterEggData. The egg reload runs first with a null egg, then the pack
        /// reload sets the new label from the pack.
        /// </summary>
        public void UpdateHeroPiecePackData(HeroPiecePackData heroPiecePackData)
        {
            this._heroPiecePackData         = heroPiecePackData;
            this._monsterEggData            = null;
            this._monsterData               = null;
            this._heroData                  = null;
            this.ReloadMonsterEggView();
            this.ReloadHeroPiecePackView();
        }
        /// <summary>
        /// Replaces the held egg with a fresh copy fetched by eggId, so isNew reflects the
        /// handler's current data when the reload notification fires. The box node is updated even
        /// when the egg is null, and that null is how it gets cleared.
        /// </summary>
        private void ReloadMonsterEggView()
        {
            if (this._monsterEggData != null)
            {
                this._monsterEggData                    = DataHandler<MonsterEggDataHandler,Dictionary<string,object>>.Instance.
                    GetMonsterEggData(this._monsterEggData.eggId);
                this.m_newLabel.visible             = this._monsterEggData.isNew;
            }
            this._boxNode.UpdateMonsterEggData(_monsterEggData);
        }

        /// <summary>
        /// Same refetch pattern as ReloadMonsterEggView, keyed by packId. The new label is only
        /// touched when a pack is set.
        /// </summary>
        private void ReloadHeroPiecePackView()
        {
            if (this._heroPiecePackData != null)
            {
                this._heroPiecePackData 			= DataHandler<HeroPiecePackDataHandler,Dictionary<string,object>>.Instance.GetHeroPiecePackData(this._heroPiecePackData.packId);
                this.m_newLabel.visible				= this._heroPiecePackData.isNew;
            }
            this._boxNode.UpdateHeroPiecePackData(_heroPiecePackData);
        }
		
		/// <summary>
		/// Shows a hero with two attribute slots. Page "2" selects the two-slot layout; slot 1
		/// shows fuel converted by Common.FuelTOIntValue, and slot 2 shows attack. The icon path is
		/// built from skinId; for example, skinId 3 gives "HeroBigIcon3.png". The background page
		/// is the hero's rarity string. Unlocked heroes get the team button and the upgrade button.
		/// Locked heroes get the piece counter and a button that is red or white depending on
		/// whether there are enough pieces.
		/// </summary>
		private void ReloadHeroView()
		{
            this.m_newLabel.visible                 = false;
			if (this._heroData != null)
			{
				UI_AttributeInfoListNode attributeInfoListNode	= this.m_normalNode.m_attributeInfoListNode as UI_AttributeInfoListNode;
				attributeInfoListNode.m_status.selectedPage       					= "2";
				attributeInfoListNode.m_attributeNode1.m_status.selectedPage       	= "fuel";
				attributeInfoListNode.m_attributeNode1.m_valueLabel.text       		= Common.FuelTOIntValue(this._heroData.fuel).ToString();
				
				attributeInfoListNode.m_attributeNode2.m_status.selectedPage       	= "attack";
				attributeInfoListNode.m_attributeNode2.m_valueLabel.text       		= this._heroData.attack.ToString();
				
				GradeNode gradeNode												= this.m_normalNode.m_gradeNode as GradeNode;
				gradeNode.Count													= this._heroData.grade;
				
				string attributeString1 										= Common.LocalizedStringForKey("Lv.{0}");
				this.m_normalNode.m_levelText.text      						= string.Format(attributeString1, this._heroData.level);
			
				this.m_normalNode.m_icon.url       								= SingletonData<FileUtils>.Instance.
					                                                     GetFullPath(string.Format("HeroBigIcon{0}.png", this._heroData.skinId));
				this.m_normalNode.m_icon.onClick.Add(this.InfoEvent);
				this.m_normalNode.m_bgStatus.selectedPage						= this._heroData.rarity;
				
				if (this._heroData.isUnlock)
				{
					this.m_normalNode.m_heroPiece.visible							= false;
					this.m_normalNode.m_heroPieceText.visible						= false;
					this.m_normalNode.m_heroPieceBackground.visible					= false;
					this.m_normalNode.m_multifunctionButton.m_teamNumberIcon.visible= false;
					this.m_normalNode.m_upgradeButton.visible    					= true;

					// CheckInBattleTeam returns a zero-based team index, or IC.NotFound. For
					// example, a return of 0 selects badge page "1", and if TeamIndex is 1 the
					// button turns gray and is marked selected, because the hero is already in the
					// team being edited.
					int teamNumber													= DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.
						                                                         CheckInBattleTeam(this.ModelType, "heros", this._heroData.heroId);
					if (teamNumber != IC.NotFound)
					{
						this.m_normalNode.m_multifunctionButton.m_teamNumber.selectedPage   = (teamNumber + 1).ToString();
						this.m_normalNode.m_multifunctionButton.m_text.visible             	= false;
						this.m_normalNode.m_multifunctionButton.m_teamNumberIcon.visible   	= true;
						if (teamNumber + 1 == this.TeamIndex)
						{
							this.m_normalNode.m_multifunctionButton.m_bgColor.selectedPage	    = "gray";
							this.m_normalNode.m_multifunctionButton.m_selected.visible	    	= true;
						}
						else
						{
							this.m_normalNode.m_multifunctionButton.m_bgColor.selectedPage	    = "green";
							this.m_normalNode.m_multifunctionButton.m_selected.visible	    	= false;
						}
					}
					else
					{
						this.m_normalNode.m_multifunctionButton.m_TextColor.selectedPage   = "white";
						this.m_normalNode.m_multifunctionButton.m_text.visible				= true;
						this.m_normalNode.m_multifunctionButton.m_bgColor.selectedPage	    = "green";
						this.m_normalNode.m_multifunctionButton.m_selected.visible	    	= false;
						this.m_normalNode.m_multifunctionButton.m_text.text		    		= Common.LocalizedStringForKey("使用");
					}
				}
				else
				{
					// Fills the piece icon and count text and returns whether the owned count
					// reaches the cost. The text color set here is set again below to the same
					// value.
					bool isEnoughPiece														= this.ReloadHeroPiceDataStatus();
					this.m_normalNode.m_heroPiece.visible									= true;
					this.m_normalNode.m_heroPieceText.visible								= true;
					this.m_normalNode.m_heroPieceBackground.visible							= true;
					this.m_normalNode.m_upgradeButton.visible    							= false;
					this.m_normalNode.m_multifunctionButton.m_text.text						= Common.LocalizedStringForKey("未解锁");
					this.m_normalNode.m_multifunctionButton.m_teamNumberIcon.visible	    = false;
					this.m_normalNode.m_multifunctionButton.m_text.visible				    = true;
					this.m_normalNode.m_multifunctionButton.m_selected.visible	    		= false;
					this.m_normalNode.m_multifunctionButton.m_bgColor.selectedPage			= "green";
					
					if(isEnoughPiece)
					{
						this.m_normalNode.m_multifunctionButton.m_TextColor.selectedPage   	= "white";
					}
					else
					{
						this.m_normalNode.m_multifunctionButton.m_TextColor.selectedPage   	= "red";
					}
				}
				
			}
		}
		
		/// <summary>
		/// Monster counterpart of ReloadHeroView. The background is always "normal". The attribute
		/// layout page is the attribute count as a string; for example, 3 attributes select page
		/// "3" and fill slots 0 to 2. Each slot's status page comes from the entry's "key" and its
		/// label from "title". The icon path uses the skinId of the monster's own monsterData.
		/// </summary>
		private void ReloadMonsterView()
		{
            this.m_newLabel.visible                 = false;
			if (this._monsterData != null)
			{
				this.m_normalNode.m_bgStatus.selectedPage							= "normal";
				List<Dictionary<string, object>> attributeList						= this._monsterData.GetAttributeList();
				UI_AttributeInfoListNode attributeInfoListNode						= this.m_normalNode.m_attributeInfoListNode as UI_AttributeInfoListNode;
				attributeInfoListNode.m_status.selectedPage							= attributeList.Count.ToString();
				for (int i = 0; i < attributeList.Count; i++)
				{
					Dictionary<string, object> attribute							= attributeList[i];
					UI_AttributeInfoNode attributeNode								= this._attributeList[i];
					attributeNode.m_status.selectedPage								= DictionaryConvert.stringValue<string, object>(attribute, "key");
					attributeNode.m_valueLabel.text									= DictionaryConvert.stringValue<string, object>(attribute, "title");
				}
				
				GradeNode gradeNode													= this.m_normalNode.m_gradeNode as GradeNode;
				gradeNode.Count														= this._monsterData.grade;
				
				string attributeString1 											= Common.LocalizedStringForKey("Lv.{0}");
				this.m_normalNode.m_levelText.text      							= string.Format(attributeString1, this._monsterData.level);
			
				this.m_normalNode.m_icon.url       									= SingletonData<FileUtils>.Instance.
					                                                         GetFullPath(string.Format("MonsterBigIcon{0}.png", this._monsterData.monsterData.skinId));
				this.m_normalNode.m_icon.onClick.Add(this.InfoEvent);
				
				this.m_normalNode.m_heroPiece.visible								= false;
				this.m_normalNode.m_heroPieceText.visible							= false;
				this.m_normalNode.m_heroPieceBackground.visible						= false;
				this.m_normalNode.m_multifunctionButton.m_teamNumberIcon.visible	= false;

				this.m_normalNode.m_upgradeButton.visible    						= true;
				// Same team badge logic as for heroes, under the "monsters" category and keyed by
				// instanceId.
				int teamNumber														= DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.
					                                                             CheckInBattleTeam(this.ModelType, "monsters", this._monsterData.instanceId);
				if (teamNumber != IC.NotFound)
				{
					this.m_normalNode.m_multifunctionButton.m_teamNumber.selectedPage   = (teamNumber + 1).ToString();
					this.m_normalNode.m_multifunctionButton.m_text.visible             	= false;
					this.m_normalNode.m_multifunctionButton.m_teamNumberIcon.visible   	= true;
					if (teamNumber + 1 == this.TeamIndex)
					{
						this.m_normalNode.m_multifunctionButton.m_bgColor.selectedPage	    = "gray";
						this.m_normalNode.m_multifunctionButton.m_selected.visible	    	= true;
					}
					else
					{
						this.m_normalNode.m_multifunctionButton.m_bgColor.selectedPage	    = "green";
						this.m_normalNode.m_multifunctionButton.m_selected.visible	    	= false;
					}
				}
				else
				{
					this.m_normalNode.m_multifunctionButton.m_TextColor.selectedPage   = "white";
					this.m_normalNode.m_multifunctionButton.m_text.visible				= true;
					this.m_normalNode.m_multifunctionButton.m_bgColor.selectedPage	    = "green";
					this.m_normalNode.m_multifunctionButton.m_selected.visible	    	= false;
					this.m_normalNode.m_multifunctionButton.m_text.text		    		= Common.LocalizedStringForKey("使用");
				}
			}

		}

		
		/// <summary>
		/// Works only for a locked hero and returns false otherwise. It reads the first entry of
		/// config["unlockConfig"]["cost"]. Its "key" resolves, through the object config, to an fid
		/// that identifies the hero piece. Only keys containing "heroPiece" are counted; any other
		/// key leaves the result false. For example, owning 4 of 10 pieces gives
		/// "([color=#FF6407]4[/color]/10)" and false, while owning 12 of 10 gives "(12/10)" and
		/// true. It also sets the button text color, so the piece notification can refresh it on
		/// its own.
		/// </summary>
		private bool ReloadHeroPiceDataStatus()
		{
			if (this._heroData != null && !this._heroData.isUnlock) {

				List<object>    costList  	= DictionaryConvert.listValue<object> (
				                              DictionaryConvert.dictionaryValue<string, object>(this._heroData.config,"unlockConfig"), "cost");

				bool isEnoughPiece											= false;
				Dictionary<string, object> costDictionary 					= ObjectConvert.toDictionary(costList[0]);

				string die     = DictionaryConvert.stringValue<string, object> (costDictionary, "key");
				Dictionary<string, object> objectData =  DataHandler<ObjectDataHandler,Dictionary<string,object>>.Instance.GetObjectConfig(die);

				int fid = DictionaryConvert.intValue<string, object> (objectData, "fid");

				int count       = DictionaryConvert.intValue<string, object> (costDictionary, "count");

				if (die.Contains ("heroPiece")) {
					HeroPieceData heroPieceData = DataHandler<HeroPieceDataHandler,Dictionary<string,object>>.Instance.GetHeroPieceData(fid);
					this.m_normalNode.m_heroPiece.url	                    = SingletonData<FileUtils>.Instance.
					                                                          GetFullPath(string.Format("HeroPiece{0}.png", fid));
				
					if (heroPieceData.count >= count)
					{
						isEnoughPiece			                                = true;
						this.m_normalNode.m_heroPieceText.text    	            = string.Format("({0}/{1})", heroPieceData.count, count);
					}
					else
					{
						// The [color] tag is FairyGUI UBB markup that colors only the owned count.
						this.m_normalNode.m_heroPieceText.text    	            = string.Format("([color=#FF6407]{0}[/color]/{1})", heroPieceData.count, count);
					}
				}

				if (isEnoughPiece)
				{
					this.m_normalNode.m_multifunctionButton.m_TextColor.selectedPage   = "white";
				}
				else
				{
					this.m_normalNode.m_multifunctionButton.m_TextColor.selectedPage   = "red";
				}	
				
				return isEnoughPiece;
				
			}
			
			return false;
		}
		
		/// <summary>
		/// Checks in the order hero, monster, egg, pack. Since the Update methods keep only one
		/// field set, exactly the matching branch runs. For eggs and packs the notification is
		/// posted only if the new label was showing. The label is then hidden for every kind, so a
		/// second click posts nothing.
		/// </summary>
		private void InfoEvent() 
		{
			if (this._heroData != null)
			{
				HeroUpgradeWindow window				= new HeroUpgradeWindow(this._heroData.heroId);
				DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(window);
			}
			else if (this._monsterData != null)
			{
				MonsterUpgradeWindow window             = new MonsterUpgradeWindow(this._monsterData.instanceId);
				DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(window);
			}
            else if (this._monsterEggData != null)
            {
                BoxInfoMianWindow mainWindow         = new BoxInfoMianWindow(_monsterEggData,null);
				DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(mainWindow);
                if (this.m_newLabel.visible)
                {
                    NotificationCenter.Default.Post("ReloadHeroNotification");
                }
            }
			else if(this._heroPiecePackData != null)
			{
				BoxInfoMianWindow mainWindow         = new BoxInfoMianWindow(_heroPiecePackData,null);
				DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(mainWindow);
				if (this.m_newLabel.visible)
				{
					NotificationCenter.Default.Post("ReloadMonsterDataNotification");
				}
			}
            this.m_newLabel.visible                 = false;
		}
		
		/// <summary>
		/// A locked hero only shows the unlock tip. Everything else, including an egg or pack, goes
		/// to SelectTeamEvent, which does nothing when neither hero nor monster is set. The guide
		/// notification is posted either way.
		/// </summary>
		private void MultifunctionButtonEvent()
		{
			if (this._heroData != null && !this._heroData.isUnlock)
			{
				this.UnlockHeroEvent();
			}
			else
			{
				this.SelectTeamEvent();
			}
			NotificationCenter.Default.Post("GuideInHideGesturesNotification");
		}
		
		private void UnlockHeroEvent()
		{
			string erroString				= Common.LocalizedStringForKey("获得该英雄碎片即可解锁");
			NotificationCenter.Default.Post(HeroMonsterMainUINotificationName.ShowErrorTips, null, erroString);			
		}
		
		/// <summary>
		/// Always uses the "main" model, not ModelType. Clicking an item that is already in this
		/// row's team returns early. Otherwise UpdateBattleTeam is given the zero-based index
		/// TeamIndex - 1; a false result shows the localized error tip, and a true result is
		/// followed by FixBattleTeamData.
		/// </summary>
		private void SelectTeamEvent()
		{
			if (this._heroData != null)
			{
 				int teamIndex				= DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.
					                           CheckInBattleTeam("main", "heros", this._heroData.heroId);
 				if (teamIndex != IC.NotFound && (teamIndex + 1) == this.TeamIndex)
 				{
 					return;
 				}
 				
				bool canSelectTeam           = DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.
                                                                                            UpdateBattleTeam("main", "heros", this._heroData.heroId, 
					                           this.TeamIndex - 1);
				if (!canSelectTeam)
				{
					string erroString		= Common.LocalizedStringForKey("当前队伍没有英雄，不能和其他队伍相互替换");
					NotificationCenter.Default.Post(HeroMonsterMainUINotificationName.ShowErrorTips, null, erroString);	
				}
				else
				{
					DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.FixBattleTeamData();
				}
			}
			else if (this._monsterData != null)
			{
 				// Same flow as the hero branch, under the "monsters" category with instanceId and
 				// the monster-specific error text.
 				int teamIndex				= DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.
					                           CheckInBattleTeam("main", "monsters", this._monsterData.instanceId);
 				if (teamIndex != IC.NotFound && (teamIndex + 1) == this.TeamIndex)
 				{
 					return;
 				}
				bool canSelectTeam           = DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.
                                                                 UpdateBattleTeam("main", "monsters", this._monsterData.instanceId, this.TeamIndex - 1);
				if (!canSelectTeam)
				{
					string erroString		= Common.LocalizedStringForKey("当前队伍没有宠物，不能和其他队伍相互替换");
					NotificationCenter.Default.Post(HeroMonsterMainUINotificationName.ShowErrorTips, null, erroString);	
				}
				else
				{
					DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.FixBattleTeamData();
				}
			}
		}
		
	}
}
