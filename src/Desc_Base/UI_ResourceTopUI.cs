/*
 * Wraps the Desc_Base ResourceTopUI component; after the base call, ConstructFromXML keeps its
 * first child, a GList, as m_resource for callers to fill.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_ResourceTopUI : GComponent
    {
        public GList m_resource;
        public const string URL = "ui://rism5asz745ik";

        public static UI_ResourceTopUI CreateInstance()
        {
            return (UI_ResourceTopUI)UIPackage.CreateObject("Desc_Base", "ResourceTopUI");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_resource = (GList)base.GetChildAt(0);
        }
    }
}
