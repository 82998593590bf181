/*
 * Registers the button classes of the Desc_Ads package with FairyGUI and caches each button's
 * children as typed fields. BindAll has to run before CreateInstance so that
 * UIPackage.CreateObject builds these classes instead of a plain GButton. ConstructFromXML runs
 * after the base button has created its children and reads them by fixed index.
 */
namespace Desc_Ads
{
    public class Desc_AdsBinder
    {
        public Desc_AdsBinder()
        {
        }

        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_RelayAdsButton.URL, typeof(UI_RelayAdsButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_ProductionAdsButton.URL, typeof(UI_ProductionAdsButton));
            // This item is registered with a literal URL rather than a class constant, so it must
            // be kept in step with the package by hand.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://q6bo87d2nmwo2", typeof(UI_AreaAdsButton));
        }
    }

    public class UI_ProductionAdsButton : FairyGUI.GButton
    {
        public FairyGUI.GImage m_background;
        public FairyGUI.GImage m_adsIcon;
        public FairyGUI.GImage m_safeBg;
        public FairyGUI.GTextField m_safeTitle;
        public FairyGUI.GGroup m_safeGroup;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_rewardCount;

        public const string URL = "ui://q6bo87d2nmwo1";

        public UI_ProductionAdsButton() { }

        public static UI_ProductionAdsButton CreateInstance()
        {
            return (UI_ProductionAdsButton)FairyGUI.UIPackage.CreateObject("Desc_Ads", "ProductionAdsButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call builds the children and the button behaviour. Only after it can the
            // seven children at indices 0 to 6 be read.
            base.ConstructFromXML(xml);

            m_background = (FairyGUI.GImage)GetChildAt(0);
            m_adsIcon = (FairyGUI.GImage)GetChildAt(1);
            m_safeBg = (FairyGUI.GImage)GetChildAt(2);
            m_safeTitle = (FairyGUI.GTextField)GetChildAt(3);
            // The group counts as a child, so index 4 falls between the widgets it groups and the
            // icon after it.
            m_safeGroup = (FairyGUI.GGroup)GetChildAt(4);
            m_icon = (FairyGUI.GLoader)GetChildAt(5);
            m_rewardCount = (FairyGUI.GTextField)GetChildAt(6);
        }
    }

    public class UI_RelayAdsButton : FairyGUI.GButton
    {
        public FairyGUI.GImage m_background;
        public FairyGUI.GImage m_safeBg;
        public FairyGUI.GTextField m_safeTitle;
        public FairyGUI.GGroup m_safeGroup;
        public FairyGUI.GImage m_adsIcon;

        public const string URL = "ui://q6bo87d2nmwo0";

        public UI_RelayAdsButton() { }

        public static UI_RelayAdsButton CreateInstance()
        {
            return (UI_RelayAdsButton)FairyGUI.UIPackage.CreateObject("Desc_Ads", "RelayAdsButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Unlike UI_ProductionAdsButton, this layout places the ads icon last, at index 4, so
            // the two buttons' indices are not interchangeable.
            base.ConstructFromXML(xml);

            m_background = (FairyGUI.GImage)GetChildAt(0);
            m_safeBg = (FairyGUI.GImage)GetChildAt(1);
            m_safeTitle = (FairyGUI.GTextField)GetChildAt(2);
            m_safeGroup = (FairyGUI.GGroup)GetChildAt(3);
            m_adsIcon = (FairyGUI.GImage)GetChildAt(4);
        }
    }
}
