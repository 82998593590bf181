/*
 * Keeps three text fields showing the same string at the same font size. Setting FontSize or Text
 * pushes the value to all three and then calls ReloadSize, which sizes this label from the first
 * title alone.
 */
using UnityEngine;
using FairyGUI;

namespace Desc_Base
{
    public class SoildLabel : UI_SoildLabel
    {
        int _fontSize;
        string _text;

        public SoildLabel ()
        {
        }

        public int FontSize {
            get {
                return _fontSize;
            }
            set {
                _fontSize = value;

                TextFormat format1 = m_title1.textFormat;
                format1.size = _fontSize;
                m_title1.textFormat = format1;

                TextFormat format2 = m_title2.textFormat;
                format2.size = _fontSize;
                m_title2.textFormat = format2;

                TextFormat format3 = m_title3.textFormat;
                format3.size = _fontSize;
                m_title3.textFormat = format3;

                ReloadSize ();

            }
        }

        public string Text {
            get {
                return _text;
            }
            set {
                _text = value;

                m_title1.text = _text;
                m_title2.text = _text;
                m_title3.text = _text;

                ReloadSize ();
            }
        }
        void ReloadSize ()
        {
            // Width comes from the first title, and height is its y offset plus its height. For
            // example, y 4 with a 120x50 title gives a size of 120x54. The other two titles are
            // not measured.
            this.size = new Vector2(m_title1.size.x, m_title1.y + m_title1.size.y);

        }
    }
}
