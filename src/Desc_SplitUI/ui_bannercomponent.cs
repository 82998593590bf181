/*
 * Holds the single image child of BannerComponent in m_n3, assigned after FairyGUI builds the
 * component from its XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SplitUI
{
    public class UI_BannerComponent : GComponent
    {
        public GImage m_n3;
        /// <summary>
        /// Same URL that Desc_SplitUIBinder.BindAll maps to this class.
        /// </summary>
        public const string URL = "ui://smzg7y45w8hj0";

        public UI_BannerComponent()
        {
        }

        public static UI_BannerComponent CreateInstance()
        {
            return (UI_BannerComponent)UIPackage.CreateObject("Desc_SplitUI", "BannerComponent");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_n3 = (GImage)this.GetChildAt(0);
        }
    }
}
