/*
 * Registers this package's component URLs with UIObjectFactory so FairyGUI builds them as the
 * listed classes, and defines the typed select-item button. BindAll must run before any of these
 * resources is created; otherwise CreateObject returns base FairyGUI objects and casts to the
 * wrapper types fail.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShipAttire
{
	public class Desc_SpaceShipAttireBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension("ui://uxeiqo2mbeeo5", typeof(UI_SpaceShipAttirePopupNode));
			UIObjectFactory.SetPackageItemExtension("ui://uxeiqo2mbeeo6", typeof(SpaceShipAttireNode));
			UIObjectFactory.SetPackageItemExtension("ui://uxeiqo2mbeeo8", typeof(UI_SpaceShipSelectItemNode));
			UIObjectFactory.SetPackageItemExtension("ui://uxeiqo2mn2fwh", typeof(UI_SpaceShipAttireInfoNode));
			UIObjectFactory.SetPackageItemExtension("ui://uxeiqo2mqjg6a", typeof(SelectItemCellNode));
			// This line uses the class's own URL constant, so the binding follows that constant if
			// it changes.
			UIObjectFactory.SetPackageItemExtension(UI_SelectItemButton.URL, typeof(UI_SelectItemButton));
		}
	}
	public class UI_SelectItemButton : GButton
	{
		public Controller m_status;
		public GLoader m_background;
		public GTextField m_title;
		public GLoader m_icon;

		public const string URL = "ui://uxeiqo2mqjg6b";

		public static UI_SelectItemButton CreateInstance()
		{
			return (UI_SelectItemButton) UIPackage.CreateObject("Desc_SpaceShipAttire","SelectItemButton");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GLoader)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
			m_icon = (GLoader)GetChildAt(2);
		}
	}
}
