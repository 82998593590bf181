/*
 * Registers ten Sensitivity component classes with FairyGUI's UIObjectFactory. This lets parents
 * such as UI_BattleSettingNode cast their children to UI_ResumeButton, UI_EndButton and
 * UI_SettingNode.
 */
using FairyGUI;

namespace Sensitivity
{
    public class SensitivityBinder
    {
        public SensitivityBinder()
        {
        }

        /// <summary>
        /// Call before creating any Sensitivity component. If a registration is missing, the casts
        /// to that class throw when a parent is constructed.
        /// </summary>
        public static void BindAll()
        {
        UIObjectFactory.SetPackageItemExtension(UI_BattleSettingNode.URL, typeof(UI_BattleSettingNode));
        UIObjectFactory.SetPackageItemExtension(UI_EduSettingNode.URL, typeof(UI_EduSettingNode));
        // Literal URLs here must match the package items exactly; a mismatch leaves that item as a
        // plain component.
        UIObjectFactory.SetPackageItemExtension("ui://m1ppnz1hcv0m1j", typeof(UI_SensitivitySlider));
        UIObjectFactory.SetPackageItemExtension("ui://m1ppnz1hcv0m1m", typeof(UI_SliderBar));
        UIObjectFactory.SetPackageItemExtension(UI_EndButton.URL, typeof(UI_EndButton));
        UIObjectFactory.SetPackageItemExtension(UI_HandButton.URL, typeof(UI_HandButton));
        UIObjectFactory.SetPackageItemExtension("ui://m1ppnz1hcv0m1t", typeof(UI_ResetButton));
        UIObjectFactory.SetPackageItemExtension("ui://m1ppnz1hcv0m1u", typeof(UI_HitboxToggle));
        UIObjectFactory.SetPackageItemExtension("ui://m1ppnz1hcv0m1w", typeof(UI_ResumeButton));
        UIObjectFactory.SetPackageItemExtension("ui://m1ppnz1heja71b", typeof(UI_SettingNode));
        }
    }
}
