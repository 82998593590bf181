/*
 * Binds the Desc_Base avatar-with-name component to a name background, a nested UI_AvatarNode and
 * a name text, which are children 0 to 2, read by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_NewAvatarNode : GComponent
	{
		public GImage m_nameBackground;
		public UI_AvatarNode m_avatarNode;
		public GTextField m_nameText;
		public const string URL = "ui://rism5aszf7ij1e";
		
		public UI_NewAvatarNode()
		{
		}
		
		public static UI_NewAvatarNode CreateInstance()
		{
			return (UI_NewAvatarNode)UIPackage.CreateObject("Desc_Base", "NewAvatarNode");
		}
		
		/// <summary>
		/// Runs the base construction first, then takes the children by position.
		/// </summary>
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_nameBackground = (GImage)GetChildAt(0);
			m_avatarNode = (UI_AvatarNode)GetChildAt(1);
			m_nameText = (GTextField)GetChildAt(2);
		}
	}
}
