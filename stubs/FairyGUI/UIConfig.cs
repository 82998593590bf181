// Stands in for FairyGUI's UIConfig: global settings the game sets at start.
using UnityEngine;

namespace FairyGUI
{
	public class UIConfig
	{
		public static string defaultFont = "";
		public static Color modalLayerColor = new Color(0f, 0f, 0f, 0.4f);
		public static bool bringWindowToFrontOnClick = true;
		public static string popupMenu;
		public static AudioClip buttonSound;
	}
}
