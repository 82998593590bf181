/*
 * Disposes a GObject; the ref overload also clears the caller's variable and skips Dispose when
 * isNull reports true.
 */
using FairyGUI;
using UnityEngine;

namespace FairyGUI
{
	public static class FairyGUIChild{
		public static void removeFromParent<T>(ref T o) where T : GObject{
			if (o.isNull ()) {
				o = null;
			} else {
				o.Dispose();
				o = null;
			}
		}
		
		public static void removeFromParent<T>(this T o) where T : GObject{
			o.Dispose();
		}
	}
}
