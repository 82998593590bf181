// Stands in for FairyGUI's GLoader: shows the image at url, an image of a package
// ("ui://...") or a texture loaded through Resources; or a texture given directly.
using UnityEngine;

namespace FairyGUI
{
	public class GLoader : GObject
	{
		string _url;
		NTexture _texture;
		IFilter _filter;

		public string url
		{
			get { return _url; }
			set
			{
				if (_url == value)
					return;
				_url = value;
				_texture = null;
				if (string.IsNullOrEmpty(value))
					return;
				if (value.StartsWith("ui://"))
				{
					PackageItem item = UIPackage.GetItemByURL(value);
					if (item != null)
						_texture = item.texture;
				}
				else
				{
					Texture2D tex = Resources.Load<Texture2D>(value);
					if (tex != null)
						_texture = new NTexture(tex);
				}
			}
		}

		public override string icon
		{
			get { return url; }
			set { url = value; }
		}

		public NTexture texture
		{
			get { return _texture; }
			set
			{
				_url = null;
				_texture = value;
			}
		}

		/// <summary>
		/// A filter set is given this loader's display object as its target; the one it
		/// replaces is disposed.
		/// </summary>
		public IFilter filter
		{
			get { return _filter; }
			set
			{
				if (_filter == value)
					return;
				if (_filter != null)
					_filter.Dispose();
				_filter = value;
				if (_filter != null)
					_filter.target = displayObject;
			}
		}

		internal override void Setup(FairyGUI.Utils.XML xml)
		{
			base.Setup(xml);
			string value = xml.GetAttribute("url");
			if (value != null)
				url = value;
		}
	}
}
