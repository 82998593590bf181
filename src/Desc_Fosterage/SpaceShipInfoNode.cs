/*
 * Shows a spaceship's grade, its looping Spine animation and an optional slogan emotion, all from
 * data dictionaries. Set ItemData before Data: only the Data setter calls Reload, so setting
 * ItemData alone changes nothing on screen.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using Desc_Icon;
using Desc_EmotionUI;

namespace Desc_Fosterage
{
	public class SpaceShipInfoNode : UI_SpaceShipInfoNode
	{
		private Dictionary<string,object> _data ;
		private Dictionary<string,object> _itemData ;

		#region Public Method
		
		public SpaceShipInfoNode() : base()
		{
		}
		
		#endregion Public Method

		#region Getter|Setter
		
		public Dictionary<string,object> Data
		{
			get { return _data ;}
			set { 
				_data = value;
				this.Reload();
			}
		}

		public Dictionary<string, object> ItemData {
			get {
				return _itemData;
			}
			set {
				_itemData = value;
			}
		}

		#endregion Getter|Setter

		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
		}
		
		#endregion Override Method

		#region PrivateMethod
	
		private void Reload ()
		{
			// A missing spaceShipId reads as 0 before the ship lookup.
			int spaceShipId = DictionaryConvert.intValue<string,object>(_data,"spaceShipId",0);
			var spaceShip = DataHandler<SpaceShipDataHandler,Dictionary<string,object>>.Instance.GetSpaceShipDataById(spaceShipId);

			GradeNode gradeNode = this.m_gradeNode as GradeNode ;
 			gradeNode.Count = spaceShip.Grade;

			// The graph is scaled to 2 while the skeleton is attached, then set to -1.5 by 1.5.
			// The negative x scale mirrors it horizontally at one and a half times size.
			this.m_graph.SetScale(2, 2);
			// The Spine asset name is "SpaceShip" plus the ship id, for example id 3 gives
			// "SpaceShip3".
			string spinePath = "SpaceShip" + ObjectConvert.toString(spaceShip.SpaceShipId);
			SkeletonAnimation skeletonAnimation = SkeletonAnimation_Init.getSkeletonAnimationGGraph (spinePath, 0.5f, this.m_graph);
			skeletonAnimation.setAnimationForTrack(0,"upgrade_normal_hold",true);
			this.m_graph.SetScale(-1.5f, 1.5f);

			if(_itemData != null)
			{
				// The emotion appears only when ItemData holds an "item.slogan" dictionary whose
				// itemId casts to something other than ItemId.None or ItemId.NotFound. A missing
				// itemId reads as 0 before the cast.
				var slogan = DictionaryConvert.dictionaryValue<string,object>(_itemData,"item.slogan",null) ;
				ItemId itemId = (ItemId)DictionaryConvert.intValue<string,object>(slogan,"itemId",0);
				if(itemId==ItemId.None || itemId==ItemId.NotFound)
				{
					this.m_emotionNode.visible = false ;
				}else{
					this.m_emotionNode.visible = true;

					EmotionNode emotionNode = this.m_emotionNode as EmotionNode ;
					emotionNode.ItemId = itemId ;
					emotionNode.PlayAppearAnimation();
				}
			}else{
				this.m_emotionNode.visible = false ;
			}
		}
		
		#endregion Pridate Method
	}
}
