/*
 * Shows what a locked hero needs to unlock. ReloadData reads the hero's unlock cost list, and for
 * each hero piece entry it shows the piece icon and an owned/needed count, with the owned count in
 * orange markup when it is short. The unlock button only shows a tip, through the parent feature
 * node.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
namespace Desc_EduHeroMonster
{
	public class HeroUnlockNode : UI_HeroUnlockNode
	{		
		private EduHeroData						_heroData;
		private List<object>    				_costList;
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource ();
			
			this.m_unlockButton.onClick.Add(this.UnlockButtonEvent);
		}
		
		/// <summary>
		/// The cost list is read from config["unlockConfig"]["cost"] and is kept for
		/// ReloadCostList.
		/// </summary>
		public void ReloadData(EduHeroData heroData)
		{
			this._heroData      = heroData;
			this._costList		= DictionaryConvert.listValue<object> (
			                      DictionaryConvert.dictionaryValue<string, object>(this._heroData.config,"unlockConfig"), "cost");
			this.ReloadCostList();
			
		}
		
		private void ReloadCostList()
		{


			// Entries whose key does not contain "heroPiece" are skipped. With several piece
			// entries, each one overwrites the same icon and text, so the last one is shown.
			for (int i = 0; i < this._costList.Count; i++)
			{
				Dictionary<string, object> costDictionary 	= ObjectConvert.toDictionary(this._costList[i]);
				string key     		  						= DictionaryConvert.stringValue<string, object>(costDictionary, "key");
				Dictionary<string, object> objectData 		= DataHandler<ObjectDataHandler,Dictionary<string,object>>.Instance.GetObjectConfig(key);

				int fid 	  								= DictionaryConvert.intValue<string, object>(objectData, "fid");
				int count     		  						= DictionaryConvert.intValue<string, object>(costDictionary, "count");
				
				if (key.Contains("heroPiece"))
				{
					HeroPieceData heroPieceData 			= DataHandler<HeroPieceDataHandler,Dictionary<string,object>>.Instance.GetHeroPieceData(fid);
					this.m_heroPieceIcon.url				= SingletonData<FileUtils>.Instance.GetFullPath(string.Format("HeroPiece{0}.png", fid));
				
					if (heroPieceData.count >= count)
					{
						this.m_heroPieceCountText.text    	= string.Format("({0}/{1})", heroPieceData.count, count);
					}
					else
					{
						this.m_heroPieceCountText.text    	= string.Format("([color=#FF6407]{0}[/color]/{1})", heroPieceData.count, count);
					}
				}
				
			}
			
		}
		
		/// <summary>
		/// The parent must be a HeroFeatureNode, since the tip is shown through it.
		/// </summary>
		private void UnlockButtonEvent() 
		{
            HeroFeatureNode heroFeatureNode = this.parent as HeroFeatureNode;

			string erroString				= Common.LocalizedStringForKey("获得该英雄碎片即可解锁");
			heroFeatureNode.ShowErrorTips(erroString);		
		}

	}
}
