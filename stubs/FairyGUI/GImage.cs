// Stands in for FairyGUI's GImage (with FillMethod and FlipType): an image showing a texture,
// tinted, flipped or partly filled.
using UnityEngine;

namespace FairyGUI
{
	public enum FillMethod
	{
		None,
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360
	}

	public enum FlipType
	{
		None,
		Horizontal,
		Vertical,
		Both
	}

	public class GImage : GObject
	{
		NTexture _texture;

		public Color color { get; set; } = Color.white;
		public FlipType flip { get; set; }
		public FillMethod fillMethod { get; set; }
		internal float fillAmount = 1;

		/// <summary>
		/// The texture's size becomes the source size; the object's size is left as it is.
		/// </summary>
		public NTexture texture
		{
			get { return _texture; }
			set
			{
				_texture = value;
				sourceWidth = value != null ? value.width : 0;
				sourceHeight = value != null ? value.height : 0;
			}
		}
	}
}
