/*
 * Binds the Desc_Base reward item to a background, a name label, an icon loader and a count label,
 * which are children 0 to 3. They are filled when FairyGUI constructs the item from package data.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_NewEmailRewardItemNode : GComponent
	{
		public GImage m_background;
		public GTextField m_nameLabel;
		public GLoader m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://rism5aszf7ij1d";
		
		public UI_NewEmailRewardItemNode()
		{
		}
		
		/// <summary>
		/// The Desc_Base package has to be added before this call.
		/// </summary>
		public static UI_NewEmailRewardItemNode CreateInstance()
		{
			return (UI_NewEmailRewardItemNode)UIPackage.CreateObject("Desc_Base", "NewEmailRewardItemNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_background = (GImage)GetChildAt(0);
			m_nameLabel = (GTextField)GetChildAt(1);
			m_icon = (GLoader)GetChildAt(2);
			m_countLabel = (GTextField)GetChildAt(3);
		}
	}
}
