/*
 * Label for a mode unlock: OffsetX shifts the inner group sideways, and Text sets the title and
 * stretches the component's width to the title's right edge.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Desc_AreaMap
{
    public class ModeUnlockLabel : UI_ModeUnlockLabel
    {
        private float _offsetX = 0;
		private string _text = null;


        public ModeUnlockLabel()
        {
        }

        public float OffsetX
        {
            set
            {
                _offsetX = value;
                m_group.x = _offsetX;
            }
            get
            {
                return _offsetX;
            }
        }
		
		public string Text
        {
            set
            {
				_text = value;
                m_title.text = _text;
				// Width follows the title so the component hugs the text; height is left
				// unchanged.
				SetSize(m_title.x + m_title.size.x, size.y);
            }
            get
            {
                return _text;
            }
        }
    }
}
