/*
 * Shows a title centred over a background that widens to fit long text. The background's designed
 * size is read once after construction and is the minimum width. SetTextTitle then restyles the
 * text, resizes the background and places both at this component's midpoint.
 */
using UnityEngine;
using FairyGUI;

namespace Desc_Base
{
    public class ShowInformationNode : UI_ShowInformationNode
    {
        float _w;
        float _h;

        public ShowInformationNode ()
        {
        }
        public override void Dispose ()
        {
            base.Dispose ();
        }
        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();
            // This is the only place the designed size is read, so SetTextTitle must not be called
            // before construction finishes.
            _w = m_background.actualWidth;
            _h = m_background.actualHeight;
        }

        public void SetTextTitle(string title, int fontSize = 50){
            TextFormat format = m_text.textFormat;
            format.size = fontSize;
            m_text.textFormat = format;

            m_text.text = title;

            if(m_text.actualWidth < _w){
                m_background.SetSize(_w, _h);
            }else
            {
                // The text gets 83 units of padding on each side. For example, text 400 wide
                // against a designed width of 300 gives a background 566 wide.
                float left = 83f;
                float right = 83f;
                float _new_width = m_text.actualWidth + left + right;
                m_background.SetSize(_new_width, _h);
            }
                
            m_text.x = this.actualWidth / 2.0f;
            m_text.y = this.actualHeight / 2.0f;
            m_background.x = this.actualWidth / 2.0f;
            m_background.y = this.actualHeight / 2.0f;
        }
    }
}
