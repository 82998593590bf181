// Stands in for FairyGUI's UIPackage, PackageItem and UIObjectFactory: packages are read from one
// XML view file each (through Resources.Load), objects are created from their items, with the
// class registered for the item's URL when there is one.
//
// View format (optional attributes: width, height, x, y, text, visible, id; selected = the
// controller's first page index; mode = Common, Check or Radio for a GButton component; layout =
// column or row, columnGap, lineGap for a GList; controller and page on a button child: the page
// of the parent's controller that a tap on it selects):
//   <package id="sj9rti7c" name="AppLoading">
//     <component id="lxg81" name="LoadingNode" type="GComponent" width="1920" height="1080">
//       <controller name="c1" pages="up,down" selected="0"/>
//       <child type="GImage" name="background"/>
//       <child type="GComponent" name="cell" url="ui://sj9rti7cabcd" x="0" y="100"/>
//       <child type="GList" name="list" defaultItem="ui://sj9rti7cabce" layout="row" columnGap="10"/>
//       <child type="GLoader" name="icon" url="ui://Resource_Base/GoldIcon"/>
//       <transition name="t0" duration="0.5"/>
//     </component>
//     <component id="abcd" name="TabButton" type="GButton" mode="Radio"> ... </component>
//     <image id="img01" name="GoldIcon" width="64" height="64"/>
//   </package>
// A component's URL is "ui://" + package id + component id. The art of a package is not in the
// file: any image name of a loaded package is a blank placeholder image; an <image> element only
// gives it an id and a size. The strings source is <resources><string name="KEY">text</string>
// </resources>, KEY being package id + component id + "-" + the child's id (or its name).
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
	internal class PackageItem
	{
		public UIPackage owner;
		public string id;
		public string name;
		public string type;
		public XML xml;
		public int width;
		public int height;
		NTexture _texture;

		public bool isImage
		{
			get { return type == "image"; }
		}

		public string url
		{
			get { return "ui://" + owner.id + id; }
		}

		public NTexture texture
		{
			get
			{
				if (_texture == null && isImage)
					_texture = new NTexture(new Texture2D(width, height, TextureFormat.RGBA32, false));
				return _texture;
			}
		}
	}

	public class UIPackage
	{
		static readonly List<UIPackage> _packages = new List<UIPackage>();
		static Dictionary<string, Dictionary<string, string>> _strings;

		readonly string _id;
		readonly string _name;
		readonly List<PackageItem> _items = new List<PackageItem>();

		UIPackage(XML xml)
		{
			_id = xml.GetAttribute("id");
			_name = xml.GetAttribute("name");
			foreach (XML element in xml.Elements())
			{
				PackageItem item = new PackageItem();
				item.owner = this;
				item.id = element.GetAttribute("id");
				item.name = element.GetAttribute("name");
				item.xml = element;
				item.type = element.name == "image" ? "image" : element.GetAttribute("type");
				item.width = IntAttribute(element, "width", item.isImage ? 1 : 0);
				item.height = IntAttribute(element, "height", item.isImage ? 1 : 0);
				_items.Add(item);
			}
		}

		public string id
		{
			get { return _id; }
		}

		public string name
		{
			get { return _name; }
		}

		internal static int IntAttribute(XML xml, string attrName, int defaultValue)
		{
			string value = xml.GetAttribute(attrName);
			return value != null ? (int)float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}

		/// <summary>
		/// assetPath is a Resources path such as "UI/AppLoading". A package already added is
		/// returned as it is.
		/// </summary>
		public static UIPackage AddPackage(string assetPath)
		{
			TextAsset asset = Resources.Load(assetPath) as TextAsset;
			if (asset == null)
				throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "'");
			return AddPackage(new XML(asset.text));
		}

		public static UIPackage AddPackage(AssetBundle desc, AssetBundle res, string mainAssetName)
		{
			foreach (TextAsset asset in desc.LoadAllAssets<TextAsset>())
			{
				if (asset.name == mainAssetName)
					return AddPackage(new XML(asset.text));
			}
			throw new Exception("FairyGUI: Cannot load ui package '" + mainAssetName + "' from the bundle");
		}

		static UIPackage AddPackage(XML xml)
		{
			UIPackage existing = GetById(xml.GetAttribute("id"));
			if (existing != null)
				return existing;
			UIPackage pkg = new UIPackage(xml);
			_packages.Add(pkg);
			return pkg;
		}

		public static void RemovePackage(string packageIdOrName)
		{
			UIPackage pkg = GetById(packageIdOrName);
			if (pkg == null)
				pkg = GetByName(packageIdOrName);
			if (pkg != null)
				_packages.Remove(pkg);
		}

		internal static UIPackage GetById(string id)
		{
			return _packages.Find(p => p._id == id);
		}

		internal static UIPackage GetByName(string name)
		{
			return _packages.Find(p => p._name == name);
		}

		internal PackageItem GetItemById(string itemId)
		{
			return _items.Find(i => i.id == itemId);
		}

		/// <summary>
		/// A name that no item of the package has is taken to be an image of the package's art,
		/// which is not here: it becomes a blank placeholder image item.
		/// </summary>
		internal PackageItem GetItemByName(string itemName, bool imageIfMissing)
		{
			PackageItem item = _items.Find(i => i.name == itemName);
			if (item == null && imageIfMissing)
			{
				item = new PackageItem();
				item.owner = this;
				item.id = itemName;
				item.name = itemName;
				item.type = "image";
				item.width = 1;
				item.height = 1;
				_items.Add(item);
			}
			return item;
		}

		/// <summary>
		/// Resolves "ui://" + package id + item id, or "ui://PackageName/ItemName".
		/// </summary>
		internal static PackageItem GetItemByURL(string url)
		{
			if (url == null || !url.StartsWith("ui://"))
				return null;
			string rest = url.Substring(5);
			int slash = rest.IndexOf('/');
			if (slash != -1)
			{
				UIPackage pkg = GetByName(rest.Substring(0, slash));
				return pkg != null ? pkg.GetItemByName(rest.Substring(slash + 1), true) : null;
			}
			foreach (UIPackage pkg in _packages)
			{
				if (rest.StartsWith(pkg._id))
				{
					PackageItem item = pkg.GetItemById(rest.Substring(pkg._id.Length));
					if (item != null)
						return item;
				}
			}
			return null;
		}

		public static GObject CreateObject(string pkgName, string resName)
		{
			UIPackage pkg = GetByName(pkgName);
			if (pkg == null)
			{
				Debug.LogError("FairyGUI: package not found - " + pkgName);
				return null;
			}
			PackageItem item = pkg.GetItemByName(resName, false);
			if (item == null)
			{
				Debug.LogError("FairyGUI: resource not found - " + resName + " in " + pkgName);
				return null;
			}
			return CreateObject(item);
		}

		internal static GObject CreateObjectFromURL(string url)
		{
			PackageItem item = GetItemByURL(url);
			if (item == null)
			{
				Debug.LogError("FairyGUI: resource not found - " + url);
				return null;
			}
			return CreateObject(item);
		}

		static GObject CreateObject(PackageItem item)
		{
			GObject obj = UIObjectFactory.NewObject(item);
			GComponent com = obj as GComponent;
			if (com != null)
				com.ConstructFromResource();
			return obj;
		}

		/// <summary>
		/// "ui://PackageName/ItemName" becomes "ui://" + package id + item id; null when the
		/// package is not loaded.
		/// </summary>
		public static string NormalizeURL(string url)
		{
			if (url == null || !url.StartsWith("ui://") || url.IndexOf('/', 5) == -1)
				return url;
			PackageItem item = GetItemByURL(url);
			return item != null ? item.url : null;
		}

		public static object GetItemAsset(string pkgName, string resName)
		{
			UIPackage pkg = GetByName(pkgName);
			return pkg != null ? pkg.GetItemByName(resName, true).texture : null;
		}

		public static object GetItemAssetByURL(string url)
		{
			PackageItem item = GetItemByURL(url);
			return item != null ? item.texture : null;
		}

		public static void SetStringsSource(XML source)
		{
			_strings = new Dictionary<string, Dictionary<string, string>>();
			foreach (XML element in source.Elements("string"))
			{
				string key = element.GetAttribute("name");
				int dash = key.IndexOf('-');
				if (dash == -1)
					continue;
				string itemKey = key.Substring(0, dash);
				Dictionary<string, string> texts;
				if (!_strings.TryGetValue(itemKey, out texts))
				{
					texts = new Dictionary<string, string>();
					_strings[itemKey] = texts;
				}
				texts[key.Substring(dash + 1)] = element.text;
			}
		}

		internal static string GetString(PackageItem item, string elementId)
		{
			Dictionary<string, string> texts;
			string text;
			if (_strings != null && _strings.TryGetValue(item.owner._id + item.id, out texts)
				&& texts.TryGetValue(elementId, out text))
				return text;
			return null;
		}
	}

	public class UIObjectFactory
	{
		static readonly Dictionary<string, Type> _extensions = new Dictionary<string, Type>();

		/// <summary>
		/// Objects created later from the item at url are of this class.
		/// </summary>
		public static void SetPackageItemExtension(string url, Type type)
		{
			_extensions[url] = type;
		}

		internal static GObject NewObject(PackageItem item)
		{
			Type type;
			if (_extensions.TryGetValue(item.url, out type))
			{
				GObject obj = (GObject)Activator.CreateInstance(type);
				obj.packageItem = item;
				return obj;
			}
			if (item.isImage)
			{
				GImage image = new GImage();
				image.packageItem = item;
				image.texture = item.texture;
				image.SetSize(item.width, item.height);
				return image;
			}
			GObject result = NewObject(item.type);
			result.packageItem = item;
			return result;
		}

		/// <summary>
		/// type is a class name of the view format ("GComponent", "GImage", ...) or the
		/// library's short name ("component", "image", "text", "graph", ...).
		/// </summary>
		public static GObject NewObject(string type)
		{
			switch (type)
			{
				case "GComponent":
				case "GComboBox":
				case "component":
					return new GComponent();
				case "GImage":
				case "image":
					return new GImage();
				case "GTextField":
				case "text":
					return new GTextField();
				case "GRichTextField":
				case "richtext":
					return new GRichTextField();
				case "GTextInput":
				case "inputtext":
					return new GTextInput();
				case "GGraph":
				case "graph":
					return new GGraph();
				case "GLoader":
				case "loader":
					return new GLoader();
				case "GGroup":
				case "group":
					return new GGroup();
				case "GMovieClip":
				case "movieclip":
					return new GMovieClip();
				case "GList":
				case "list":
					return new GList();
				case "GButton":
				case "button":
					return new GButton();
				case "GLabel":
				case "label":
					return new GLabel();
				case "GProgressBar":
				case "progressbar":
					return new GProgressBar();
				case "GSlider":
				case "slider":
					return new GSlider();
			}
			throw new ArgumentException("FairyGUI: unknown object type '" + type + "'");
		}
	}
}
