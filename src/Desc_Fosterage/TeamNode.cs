/*
 * Shows one team slot that pairs an optional hero with an optional monster, and displays fuel and
 * attack totals summed from whichever are present. Each setter clears its slot when given null or
 * data without config, switches the matching controller page and recomputes the totals. Clicking
 * either icon opens an info window for that icon's data. ConstructFromResource must run before the
 * setters, because they write to the icon nodes it caches.
 */
using System.Collections.Generic;
using FairyGUI;
using Desc_Icon;

namespace Desc_Fosterage
{
	public class TeamNode : UI_TeamNode
	{
		private EduHeroData _heroData ;
		private MonsterInstanceData _monsterData ;
		private int _teamIndex ;
		private UnitIconNode _heroIconNode ;
		private UnitIconNode _monsterIconNode ;

		#region Public Method
		
		public TeamNode() : base()
		{
		}
		
		#endregion Public Method

		#region Getter|Setter
		
		public EduHeroData HeroData
		{
			get { return _heroData; }
			set {
				if(value==null || value.config==null)
				{
					// Clearing a slot recomputes the totals without the removed hero.
					_heroData=null;
					this.m_hasHero.selectedPage="NO";
					this.ReloadFuel();
				}else{
					_heroData = value ;
					this.m_hasHero.selectedPage="YES";
					_heroIconNode.HeroData = _heroData;

					this.ReloadFuel();
				}
			}
		}
		
		public MonsterInstanceData MonsterData
		{
			get { return _monsterData; }
			set { 
				// Monster data counts only when it, its nested monsterData and that data's config
				// are all present. Otherwise the slot empties.
				if(value==null || value.monsterData==null || value.monsterData.config==null)
				{
					_monsterData=null ;
					this.m_hasMonster.selectedPage="NO";
					this.ReloadFuel();
				}else{
					_monsterData = value ;
					this.m_hasMonster.selectedPage="YES";
					_monsterIconNode.MonsterData = _monsterData;

					this.ReloadFuel();
				}
			}
		}

		#endregion Getter|Setter

		#region Override Method
		/// <summary>
		/// Totals start at zero and add the hero's fuel and attack, then the monster's addFuel and
		/// addAttack. For example, hero fuel 120 plus monster addFuel 30 gives 150 before
		/// FuelTOIntValue formats it. Attack is shown as the raw float.
		/// </summary>
		private void ReloadFuel()
		{
			float fuel = 0 ;
			float attack = 0 ;
			if(_heroData!=null)
			{
				fuel += _heroData.fuel ;
				attack +=_heroData.attack;
			}
			if(_monsterData!=null)
			{
				fuel += _monsterData.addFuel ;
				attack +=_monsterData.addAttack;
			}
			var atributeInfoNode = this.m_attributeNode as Desc_Common.UI_AttributeInfoNode;
			atributeInfoNode.m_valueLabel.text = string.Format("{0}",Common.FuelTOIntValue(fuel));

			var atributeInfoNode2 = this.m_attributeNode2 as Desc_Common.UI_AttributeInfoNode;
			atributeInfoNode2.m_valueLabel.text = string.Format("{0}",attack);
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			_heroIconNode = this.m_heroNode as UnitIconNode;
			_heroIconNode.onClick.Add(this.HeroBtnEvent);
			_monsterIconNode = this.m_monsterNode as UnitIconNode;
			_monsterIconNode.onClick.Add(this.MonsterBtnEvent);
		}
		
		#endregion Override Method

		#region PrivateMethod
		
		private void HeroBtnEvent()
		{
			// Opens the info view for the hero held by the icon node rather than _heroData.
			InfoViewMainWindow window = new InfoViewMainWindow(_heroIconNode.HeroData,string.Empty);
			DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(window);
		}

		private void MonsterBtnEvent()
		{
			InfoViewMainWindow window = new InfoViewMainWindow(_monsterIconNode.MonsterData,string.Empty);
			DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(window);
		}
		
		#endregion Pridate Method
	}
}
