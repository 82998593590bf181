/*
 * Wraps an icon animation that starts paused on frame 1. PlayUI1 runs the animation, and PlayUI2
 * stops it and returns it to frame 1.
 */
using FairyGUI;

namespace Desc_Base
{
    public class NewIconNode : UI_NewIconNode
    {
        public NewIconNode() : base() { }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            m_icon.playing = false;
            m_icon.frame = 1;
        }

        public void PlayUI1()
        {
            m_icon.playing = true;
        }

        public void PlayUI2()
        {
            m_icon.playing = false;
            m_icon.frame = 1;
        }

    }
}
