// Stands in for FairyGUI's GGraph: a plain shape, or the holder of another display object (a
// GoWrapper showing a GameObject).
using UnityEngine;

namespace FairyGUI
{
	public class GGraph : GObject
	{
		readonly DisplayObject _shape;

		public GGraph()
		{
			_shape = displayObject;
		}

		public Color color { get; set; } = Color.white;

		/// <summary>
		/// obj takes the place of the graph's own shape; null puts the shape back.
		/// </summary>
		public void SetNativeObject(DisplayObject obj)
		{
			displayObject = obj != null ? obj : _shape;
		}

		public void AddBeforeMe(GObject target)
		{
			parent.AddChildAt(target, parent.GetChildIndex(this));
		}

		public void AddAfterMe(GObject target)
		{
			parent.AddChildAt(target, parent.GetChildIndex(this) + 1);
		}
	}

	public class GGroup : GObject
	{
	}

	public class GMovieClip : GObject
	{
		public bool playing { get; set; } = true;
		public int frame { get; set; }
	}
}
