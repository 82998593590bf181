/*
 * Shows one game mode's unlock state for an area in a FairyGUI component. Assigning ModeConfig
 * stores the dictionary and calls Reload. Reload sets the isNew and mode controllers, adds a
 * looping Spine effect in reward mode, and rebuilds m_list with either localized hint labels or
 * reward drop nodes. Reward mode reads AreaData's AreaId, so AreaData should be assigned before
 * ModeConfig.
 */
namespace Desc_AreaMap
{
	using System.Collections.Generic;
	using FairyGUI;
	using Spine;
    using Spine.Unity;

    public class AreaModeUnlockNode : UI_AreaModeUnlockNode
	{
		private AreaData _areaData;
		
		private float _offsetX;
		
		private Dictionary<string, object> _modeConfig;
	
		/// <summary>
		/// Constructor
		/// </summary>
		public AreaModeUnlockNode()
		{
		}
		
		/// <summary>
		/// areaData
		/// </summary>
		public AreaData AreaData
		{
			get { return this._areaData; }
			set { this._areaData = value; }
		}
		
		/// <summary>
		/// offsetX
		/// </summary>
		public float OffsetX
		{
			get { return this._offsetX; }
			set 
			{ 
				this._offsetX = value; 
				// Besides storing the value, moves the whole group horizontally.
				this.m_group.x = this._offsetX;
			}
		}
		
		/// <summary>
		/// modeConfig
		/// </summary>
		public Dictionary<string, object> ModeConfig
		{
			get { return this._modeConfig; }
			set 
			{ 
				this._modeConfig = value;
				// Each assignment rebuilds the node's contents at once.
				this.Reload();
			}
		}
		
		public void Reload()
		{
			// When the key is absent, isNew is false, which selects the reward-list branch below.
			var isNew = DictionaryConvert.boolValue(this._modeConfig, "isNew", false);
			this.m_isNew.selectedPage = isNew ? "YES" : "NO";
			var mode = DictionaryConvert.stringValue(this._modeConfig, "mode");
			this.m_mode.selectedPage = mode;
			if (mode.Equals("reward"))
			{
				// create eft_ui_5_{areaId} skeleton_animation
				// setAnimation to ui3
				var eftUIKey = string.Format("eft_ui_5_{0}", this._areaData.AreaId);
				var aSkeletonAnimation = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(eftUIKey, 2, this.m_graph);
				aSkeletonAnimation.setAnimationForTrack(0, "ui3", true, 0);
			}
			// Clears children from an earlier Reload so they do not pile up.
			this.m_list.RemoveChildren();
			if (isNew)
			{
				var infos = new List<string>();
				if (mode.Equals("friendBoss"))
				{
					infos.Add(Common.LocalizedStringForKey("JOIN RAIDERS CHALLENGE"));
					infos.Add(Common.LocalizedStringForKey("ASK MATES FOR HELP"));
					infos.Add(Common.LocalizedStringForKey("RICH PLUNDER AWAITS"));
				}
				// Spreads labels 68 apart, centred on zero: three infos give a base of 68 and
				// offsets 68, 0 and -68. Only friendBoss mode adds infos, so other modes show no
				// labels.
				var offsetXBase = (infos.Count - 1) / (float)2 * 68;
				for (var index = 0; index < infos.Count; index++)
				{
					var info = ListConvert.objectValue(infos, index);
					var label = UI_ModeUnlockLabel.CreateInstance() as ModeUnlockLabel;
					this.m_list.AddChild(label);
					label.OffsetX = offsetXBase - index * 68;
					label.Text = info;
				}
			}
			else
			{
				var originRewardList = DictionaryConvert.listValue(this._modeConfig, "originReward");
				var rewardList = DictionaryConvert.listValue(this._modeConfig, "reward");
				for (var r = 0; r < rewardList.Count; r++)
				{
					var rewardConfig = ListConvert.dictionaryValue(rewardList, r);
					var rewardKey = DictionaryConvert.stringValue(rewardConfig, "key");
					// Stays null when no originReward entry has the same key; otherwise the first
					// match is used.
					Dictionary<string, object> originRewardConfig = null;
					for (var o = 0; o < originRewardList.Count; o++)
					{
						var item = ListConvert.dictionaryValue(originRewardList, o);
						var key = DictionaryConvert.stringValue(item, "key");
						if (key.Equals(rewardKey))
						{
							originRewardConfig = item;
							break;
						}
					}
					var modeUnlockDropNode = UI_ModeUnlockDropNode.CreateInstance() as ModeUnlockDropNode;
					modeUnlockDropNode.Origin = originRewardConfig;
					modeUnlockDropNode.Config = rewardConfig;
					this.m_list.AddChild(modeUnlockDropNode);
				}
			}
		}
	}
}
