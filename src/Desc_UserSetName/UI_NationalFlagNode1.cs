/*
 * Button subclass for the NationalFlagNode1 package item. Once the framework has built its
 * children from XML, it keeps its first child as a typed button reference.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_UserSetName
{
    public class UI_NationalFlagNode1 : GButton
    {
        public GButton m_nationalFlagNode;
        public const string URL = "ui://s7euywh8gpv42";

        public static UI_NationalFlagNode1 CreateInstance()
        {
            return (UI_NationalFlagNode1)UIPackage.CreateObject("Desc_UserSetName", "NationalFlagNode1");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Child 0 must stay a button in the package layout, or this cast throws.
            m_nationalFlagNode = (GButton)this.GetChildAt(0);
        }
    }
}
