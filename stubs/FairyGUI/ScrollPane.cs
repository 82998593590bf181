// Stands in for FairyGUI's ScrollPane: the scroll position of a list over its content, kept
// between 0 and the content size less the view size. Every change of position fires onScroll,
// then onScrollEnd (there is no scrolling animation). There is no pointer to drag with, so no
// pane is ever being dragged.
using System;

namespace FairyGUI
{
	public class ScrollPane : EventDispatcher
	{
		readonly GList _owner;
		float _posX;
		float _posY;

		internal ScrollPane(GList owner)
		{
			_owner = owner;
		}

		public static ScrollPane draggingPane
		{
			get { return null; }
		}

		public bool touchEffect { get; set; } = true;

		public EventListener onScroll
		{
			get { return GetEventListener("onScroll"); }
		}

		public EventListener onScrollEnd
		{
			get { return GetEventListener("onScrollEnd"); }
		}

		public float contentWidth
		{
			get { return _owner.contentWidth; }
		}

		public float viewWidth
		{
			get { return _owner.width; }
		}

		public float posX
		{
			get { return _posX; }
		}

		public bool isRightMost
		{
			get { return _posX >= Math.Max(0, contentWidth - viewWidth); }
		}

		public int currentPageX
		{
			get { return viewWidth > 0 ? (int)Math.Round(_posX / viewWidth) : 0; }
		}

		public void SetCurrentPageX(int value, bool ani)
		{
			SetPosX(value * viewWidth, ani);
		}

		public void ScrollLeft()
		{
			SetPosX(_posX - viewWidth);
		}

		public void ScrollRight()
		{
			SetPosX(_posX + viewWidth);
		}

		/// <summary>
		/// The view is always up to date here, so forceUpdate changes nothing.
		/// </summary>
		public void SetPosX(float value, bool ani = false, bool forceUpdate = false)
		{
			value = Math.Min(Math.Max(value, 0), Math.Max(0, contentWidth - viewWidth));
			if (value == _posX)
				return;
			_posX = value;
			Scrolled();
		}

		public void SetPosY(float value, bool ani = false, bool forceUpdate = false)
		{
			value = Math.Min(Math.Max(value, 0), Math.Max(0, _owner.contentHeight - _owner.height));
			if (value == _posY)
				return;
			_posY = value;
			Scrolled();
		}

		void Scrolled()
		{
			onScroll.Call();
			onScrollEnd.Call();
		}
	}
}
