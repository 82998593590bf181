// Stands in for FairyGUI's GRoot: the root of the screen's UI tree, screen-sized, on stage for
// good. Windows and pop-ups are its children; the top window is the last one.
using UnityEngine;

namespace FairyGUI
{
	public class GRoot : GComponent
	{
		static GRoot _inst;

		public static GRoot inst
		{
			get
			{
				if (_inst == null)
				{
					_inst = new GRoot();
					_inst._isStageRoot = true;
					_inst.SetSize(Screen.width, Screen.height);
				}
				return _inst;
			}
		}

		/// <summary>
		/// Adds the window on top, or brings it to the top when it is already shown.
		/// </summary>
		public void ShowWindow(Window win)
		{
			AddChild(win);
		}

		public void HideWindowImmediately(Window win)
		{
			HideWindowImmediately(win, false);
		}

		public void HideWindowImmediately(Window win, bool dispose)
		{
			if (win.parent == this)
				RemoveChild(win, dispose);
			else if (dispose)
				win.Dispose();
		}

		public Window GetTopWindow()
		{
			for (int i = _children.Count - 1; i >= 0; i--)
			{
				Window win = _children[i] as Window;
				if (win != null)
					return win;
			}
			return null;
		}

		/// <summary>
		/// Shows popup on top, in the middle of the screen.
		/// </summary>
		public void ShowPopup(GObject popup)
		{
			AddChild(popup);
			popup.SetXY((width - popup.width) / 2, (height - popup.height) / 2);
		}
	}
}
