/*
 * Fills the card for an area that is still locked. Setting AreaData runs Reload, which either
 * switches to the "coming soon" page or shows the area name and the unlock requirement. It then
 * starts a looping Spine effect picked by area id and scales and centres the background for
 * full-screen scaling.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;

namespace Desc_AreaMap
{
    public class AreaLockNode : UI_AreaLockNode
    {
        private AreaData _areaData;
        SkeletonAnimation _sceneEffectSa;
        /// <summary>
        /// Maps an area id, as a string, to "atlasName|animationName" for the background effect;
        /// ids 6 and 7 share an entry.
        /// </summary>
        private readonly Dictionary<string, object> _sceneRffectSa = new Dictionary<string, object>()
        {
            {"1", "eft_ui_18|ui2"},
            {"2", "eft_ui_114|ui2"},
            {"3", "eft_ui_115|ui2"},
            {"4", "eft_ui_120|ui2"},
            {"5", "eft_ui_135|ui2"},
            {"6", "eft_ui_171|ui2"},
            {"7", "eft_ui_171|ui2"},
        };

        public AreaLockNode()
        {

        }

        public AreaData AreaData
        {
            // Every assignment reloads the view immediately, so it should only be set after
            // ConstructFromResource has bound the child objects.
            set
            {
                _areaData = value;
                Reload();
            }

            get
            {
                return _areaData;
            }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public void Reload()
        {
            if (!_areaData.ComingSoon)
            {
                m_comingSoon.selectedPage = "NO";

                string areaName = Common.LocalizedStringForKey(_areaData.Name);
                m_areaLabel.text = areaName;

                // The area id itself is the star count in the unlock message; area 4 reads as
                // needing a 4-star ship.
                int areaLevelId = _areaData.AreaId;
                areaName = Common.LocalizedStringForKey("需要{0}星飞船解锁");
                areaName = string.Format(areaName, areaLevelId);
                m_unlockTipLabel.text = areaName;

                string str = DictionaryConvert.stringValue(_sceneRffectSa, ObjectConvert.toString(_areaData.AreaId));
                // The entry is split at '|': the first part names the atlas and the second the
                // animation played on it.
                string[] names = str.Split('|');
                string atlasName = names[0];
                string animationName = names[1];

                _sceneEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(atlasName, 2f, m_background.m_saNode);
                // The effect loops on track 0 in the background's sa node, loaded at scale 2, with
                // stencil support enabled on its wrapper.
                _sceneEffectSa.setAnimationForTrack(0, animationName, true, 0);

                _sceneEffectSa.wrapper.supportStencil = true;

                float scaleValue = GlobalController.Instance.FullScreenSaScale;
                if (scaleValue != 1.0f)
                {
                    m_background.scale = new Vector2(scaleValue, scaleValue);
                    // Example: with root width 1920 and a scaled background 2000 wide, x becomes
                    // -40, so the overflow is split evenly on both sides.
                    m_background.x = (GRoot.inst.width - m_background.actualWidth) / 2;
                    m_background.y = (GRoot.inst.height - m_background.actualHeight) / 2;
                }
            }
            else
            {
                m_comingSoon.selectedPage = "YES";
            }
            
        }
    }
}
