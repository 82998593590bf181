/*
 * One team slot holding a hero icon and a monster icon. The setters redraw the selection marks,
 * the ban state and the team number. Taps are not handled here; they are posted with the slot's
 * team index and which icon was touched. Ban hides both icons behind a "ban" page, and lifting it
 * restores the view from the data the icon components already hold.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Desc_Icon;
using QuavoLin.NotificationCenter;

namespace Desc_EduHeroMonster
{
	public class HeroMonsterTeamComponent : UI_HeroMonsterTeamComponent
	{
		private UnitIconComponent 		_heroNode;
		private UnitIconComponent 		_monsterNode;		
	
		/// <summary>
		/// _selected marks the whole slot as active, and _selectedHero picks which of the two icons
		/// gets the mark.
		/// </summary>
		private bool					_selected;
		private bool					_selectedHero;
		private bool					_ban;
		private int						_teamIndex;
		
		public bool Selected
		{
			set
			{
				this._selected			= value;
				this.UpdateSelectedStatus();
			}
			get
			{
				return this._selected;
			}
		}
		
		public bool SelectedHero
		{
			set
			{
				this._selectedHero		= value;
				this.UpdateSelectedStatus();
			}
			get
			{
				return this._selectedHero;
			}
		}
		
		/// <summary>
		/// The setter disables touch on both icons while banned, so neither tap event can fire.
		/// Unbanning redraws from the stored icon data instead of any new data.
		/// </summary>
		public bool Ban
		{
			set
			{
				this._ban				= value;
				this.m_heroNode.touchable           = !this._ban;
				this.m_monsterNode.touchable        = !this._ban;
				if (this._ban)
				{
					this.m_heroNode.m_status.selectedPage       	= "ban";
					this.m_monsterNode.m_status.selectedPage       	= "ban";
				}
				else
				{
					this.UpdateDataView();
				}
			}
			get
			{
				return this._ban;
			}
		}
		
		/// <summary>
		/// Clamps the stored value: 0 becomes 1 and anything above 3 becomes 3, while values 1 to 3
		/// are kept. For example, 5 gives 3. The clamped value is what the tap events post.
		/// </summary>
		public int TeamIndex
		{
			set
			{
				this._teamIndex			        = value;
				if (this._teamIndex == 0)
				{
					this._teamIndex		        = 1;
				}
				else if(this._teamIndex > 3)
				{
					this._teamIndex		        = 3;
				}
				this.m_teamNumber.selectedPage  = this._teamIndex.ToString();
			}
			get
			{
				return this._teamIndex;
			}
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource ();
			
			this._heroNode							= this.m_heroNode.m_iconNode as UnitIconComponent;
			this._monsterNode						= this.m_monsterNode.m_iconNode as UnitIconComponent;
			
			this.m_heroNode.onClick.Add(this.HeroEvent);
			this.m_monsterNode.onClick.Add(this.MonsterEvent);
			
		}
		
		/// <summary>
		/// Always resets to the empty page first. A null argument leaves the page at "null" and
		/// does not touch the icon component's data.
		/// </summary>
		public void UpdateHeroData(EduHeroData heroData = null)
		{
			this.m_heroNode.m_status.selectedPage       = "null";
			this.m_heroNode.m_titleStatus.selectedPage	= "hero";
			
			if (heroData != null)
			{
				this._heroNode.HeroData                 = heroData;
				this.m_heroNode.m_status.selectedPage       = "normal";
			}
		}
		
		public void UpdateMonsterData(MonsterInstanceData monsterData = null)
		{
			this.m_monsterNode.m_status.selectedPage        = "null";
			this.m_monsterNode.m_titleStatus.selectedPage	= "monster";
			if (monsterData != null)
			{
				this._monsterNode.MonsterData               = monsterData;
				this.m_monsterNode.m_status.selectedPage        = "normal";
			}
		}
		
		/// <summary>
		/// Chooses "normal" or "null" for each icon from whether its icon component currently holds
		/// data.
		/// </summary>
		private void UpdateDataView()
		{
			this.m_heroNode.m_status.selectedPage       	= "null";
			if (this._heroNode.HeroData != null)
			{
				this.m_heroNode.m_status.selectedPage       = "normal";
			}
			
			this.m_monsterNode.m_status.selectedPage       	= "null";
	
			if (this._monsterNode.MonsterData != null)
			{
				this.m_monsterNode.m_status.selectedPage       = "normal";
			}
		}
		
		/// <summary>
		/// At most one icon shows "YES": the hero icon if SelectedHero is true, otherwise the
		/// monster icon, and neither when the slot is not selected. Both setters call this, so the
		/// order in which they are set does not matter.
		/// </summary>
		private void UpdateSelectedStatus()
		{
			if (this._selected)
			{
				if (this._selectedHero)
				{
					this.m_heroNode.m_selected.selectedPage			= "YES";
					this.m_monsterNode.m_selected.selectedPage			= "NO";
				}
				else
				{
					this.m_heroNode.m_selected.selectedPage			= "NO";
					this.m_monsterNode.m_selected.selectedPage			= "YES";
				}
			}
			else
			{
				this.m_heroNode.m_selected.selectedPage			= "NO";
				this.m_monsterNode.m_selected.selectedPage			= "NO";
			}
		}
		
		/// <summary>
		/// The listener receives the slot's team index and touchHero to tell the two icons apart.
		/// </summary>
		private void HeroEvent()
		{
			NotificationCenter.Default.Post(HeroMonsterMainUINotificationName.TouchSelectTeamNode, null, 
                new Dictionary<string, object>() { 
                    {"teamIndex", this._teamIndex},
			        {"touchHero", true}
			} );
		}
		private void MonsterEvent()
		{
			NotificationCenter.Default.Post(HeroMonsterMainUINotificationName.TouchSelectTeamNode, null, 
                new Dictionary<string, object>() { 
			        {"teamIndex", this._teamIndex},
			        {"touchHero", false}
			    } );
		}
	
	}
}
