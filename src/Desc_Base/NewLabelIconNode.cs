/*
 * Labelled icon whose animation PlayUI1 starts and PlayUI2 stops and rewinds to frame 1.
 * Construction leaves the playing state as built.
 */
using FairyGUI;

namespace Desc_Base
{
    public class NewLabelIconNode : UI_NewLabelIconNode
    {
        public NewLabelIconNode() : base() { }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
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
