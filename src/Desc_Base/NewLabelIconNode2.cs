/*
 * On construction, builds a Spine skeleton animation from "eft_ui_127" on the m_saNode graph and
 * sets its "ui2" animation on track 0.
 */
using FairyGUI;
using Spine.Unity;

namespace Desc_Base
{
    public class NewLabelIconNode2 : UI_NewLabelIconNode2
    {
        private SkeletonAnimation _saNode;

        public NewLabelIconNode2() : base() { }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            string path = "eft_ui_127";
            _saNode = SkeletonAnimation_Init.getSkeletonAnimationGGraph(path, 2, m_saNode);
            _saNode.setAnimationForTrack(0, "ui2", true, 0);
        }

    }
}
