/*
 * On construction, loads the Spine effect eft_ui_2 into the m_sa placeholder, loops its ui1
 * animation on track 0, and turns on stencil support on that placeholder's GoWrapper.
 */
using Desc_TestUI;
using FairyGUI;

namespace Desc_TestUI
{

    public class TestSaNode : UI_TestSaNode
    {        
        public TestSaNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            var _ganfengdaquanqiu = "eft_ui_2";
            var _ganfengdaquanqiuSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(_ganfengdaquanqiu, 2, m_sa);
            _ganfengdaquanqiuSa.setAnimationForTrack(0, "ui1", true);

            GoWrapper gow = (this.m_sa.displayObject as GoWrapper);
            gow.supportStencil = true;
        }       
    }

}
