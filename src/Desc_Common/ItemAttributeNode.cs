/*
 * Displays one item effect: setting EffectData redraws a localized scene title, a gold or score
 * page and the value as a percentage.
 */
using System;
using UnityEngine;
using FairyGUI;

namespace Desc_Common
{
	public class ItemAttributeNode: UI_ItemAttributeNode
	{
        private ItemEffectData _effectData;

		public ItemAttributeNode()
		{
		}

		public ItemEffectData EffectData {
			get {
				return _effectData;
			}
			set {
				_effectData = value;
				Reload ();
			}
		}

		private void Reload()
		{
			// An unknown scene or type leaves the previous title or page in place.
			switch (_effectData.Scene) {
			case "all":
				this.m_title.text = Common.LocalizedStringForKey ("所有模式:", true);
				break;
			case "surprise":
				this.m_title.text = Common.LocalizedStringForKey ("偷袭:", true);
				break;
			case "pvp":
				this.m_title.text = Common.LocalizedStringForKey ("交火:", true);
				break;
            case "dailyPVP":
                this.m_title.text = Common.LocalizedStringForKey ("海盗派对:", true);
                break;
			default:
				break;
			}
			switch (_effectData.Type) {
			case "addGoldRate":
				this.m_status.selectedPage = "gold";
				break;
			case "addScoreRate":
				this.m_status.selectedPage = "score";
				break;
			default:
				break;
			}
			// The value is read as a fraction, so 0.25 shows as 25.0%.
			this.m_valueLabel.text = ObjectConvert.toFloat(_effectData.Value).ToString("#.0%");
		}
	}
}
