/*
 * A popup menu component whose arrow child is turned to face Direction and placed at AnchorPoint,
 * which can also act as the menu's pivot.
 */
using FairyGUI;
using UnityEngine;

namespace Desc_SplitUI
{
    public class PopupMenu : UI_PopupMenu
    {
        ArrowDirection _direction;
        public bool _asRoot;
        Vector2 _anchorPoint = new Vector2(70, 0);

        public PopupMenu()
        {

        }

        public bool AsRoot
        {
            get { return _asRoot; }
            set
            {
                _asRoot = value;
            }
        }
        public ArrowDirection Direction
        {
            get { return _direction; }
            set
            {

                _direction = value;
                // Top resets both rotations, Right turns the arrow 90 degrees, Bottom 180 and Left
                // -90. Any other value leaves the arrow as it is.
                switch (_direction)
                {
                    case ArrowDirection.Top:
                        this.m_arrow.rotation = 0;
                        this.m_arrow.rotationY = 0;
                        break;
                    case ArrowDirection.Right:
                        this.m_arrow.rotation = 90;
                        break;
                    case ArrowDirection.Bottom:
                        this.m_arrow.rotation = 180;
                        break;
                    case ArrowDirection.Left:
                        this.m_arrow.rotation = -90;
                        break;
                    default:
                        break;
                }
            }
        }
        public Vector2 AnchorPoint
        {
            get
            {
                return _anchorPoint;
            }
            set
            {
                // The anchor becomes the pivot as a fraction of size: (70, 0) on a 140 × 100 menu
                // gives pivot (0.5, 0). Set AsRoot first. The default anchor is not applied until
                // this setter runs.
                _anchorPoint = value;
                m_arrow.xy = _anchorPoint;
                if (_asRoot)
                {
                    this.SetPivot(_anchorPoint.x / size.x, _anchorPoint.y / size.y);
                }
            }
        }

    }
}
