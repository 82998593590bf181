// Stands in for FairyGUI's GList: a component whose children are items, laid out in one column
// (or one row with layout="row" in the view) with columnGap/lineGap between them, created from
// defaultItem (or the URL itemProvider gives) and reused through a pool. The items placed in the
// view (<item url=".." name=".."/>) are made from their url (else defaultItem), named, in order.
// Setting numItems makes that many items and calls itemRenderer for each. A virtual list makes
// all its items too. A tap on an item fires onClickItem with the item as data; tapping a Check or
// Radio button item unselects the other items.
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
	public delegate void ListItemRenderer(int index, GObject item);
	public delegate string ListItemProvider(int index);

	public class GList : GComponent
	{
		readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();
		bool _horizontal;
		int _columnGap;
		int _lineGap;
		bool _layingOut;

		public string defaultItem;
		public ListItemRenderer itemRenderer;
		public ListItemProvider itemProvider;
		public bool scrollItemToViewOnClick;
		public bool foldInvisibleItems;

		public GList()
		{
			_scrollPane = new ScrollPane(this);
		}

		public EventListener onClickItem
		{
			get { return GetEventListener("onClickItem"); }
		}

		public int columnGap
		{
			get { return _columnGap; }
			set
			{
				_columnGap = value;
				Layout();
			}
		}

		internal override void Setup(XML xml)
		{
			base.Setup(xml);
			defaultItem = xml.GetAttribute("defaultItem");
			_horizontal = xml.GetAttribute("layout") == "row";
			_columnGap = (int)FloatAttribute(xml, "columnGap", 0);
			_lineGap = (int)FloatAttribute(xml, "lineGap", 0);
			foreach (XML item in xml.Elements("item"))
				AddItemFromPool(item.GetAttribute("url")).name = item.GetAttribute("name") ?? string.Empty;
		}

		// ---- items ----

		public int numItems
		{
			get { return _children.Count; }
			set
			{
				int count = _children.Count;
				for (int i = count; i < value; i++)
					AddItemFromPool(itemProvider != null ? itemProvider(i) : null);
				if (value < count)
					RemoveChildrenToPool(value, count - 1);
				if (itemRenderer != null)
				{
					for (int i = 0; i < value; i++)
						itemRenderer(i, GetChildAt(i));
				}
			}
		}

		/// <summary>
		/// All the items of a virtual list are made, as for any list.
		/// </summary>
		public void SetVirtual()
		{
		}

		public GObject AddItemFromPool()
		{
			return AddItemFromPool(null);
		}

		public GObject AddItemFromPool(string url)
		{
			return AddChild(GetFromPool(url));
		}

		GObject GetFromPool(string url)
		{
			if (string.IsNullOrEmpty(url))
				url = defaultItem;
			url = UIPackage.NormalizeURL(url);
			Queue<GObject> queue;
			if (_pool.TryGetValue(url, out queue) && queue.Count > 0)
			{
				GObject obj = queue.Dequeue();
				obj.visible = true;
				return obj;
			}
			return UIPackage.CreateObjectFromURL(url);
		}

		public void RemoveChildrenToPool()
		{
			RemoveChildrenToPool(0, -1);
		}

		public void RemoveChildrenToPool(int beginIndex, int endIndex)
		{
			if (endIndex < 0 || endIndex >= _children.Count)
				endIndex = _children.Count - 1;
			for (int i = beginIndex; i <= endIndex; ++i)
			{
				GObject obj = RemoveChildAt(beginIndex, false);
				string url = obj.packageItem != null ? obj.packageItem.url : null;
				if (url == null)
					continue;
				Queue<GObject> queue;
				if (!_pool.TryGetValue(url, out queue))
				{
					queue = new Queue<GObject>();
					_pool[url] = queue;
				}
				queue.Enqueue(obj);
			}
		}

		public override GObject AddChildAt(GObject child, int index)
		{
			base.AddChildAt(child, index);
			child.onClick.Add(OnClickItem);
			return child;
		}

		public override GObject RemoveChildAt(int index, bool dispose)
		{
			GetChildAt(index).onClick.Remove(OnClickItem);
			return base.RemoveChildAt(index, dispose);
		}

		void OnClickItem(EventContext context)
		{
			GObject item = (GObject)context.sender;
			GButton button = item as GButton;
			if (button != null && button.isToggle && button.selected)
			{
				foreach (GObject child in _children)
				{
					GButton other = child as GButton;
					if (other != null && other != button && other.isToggle)
						other.selected = false;
				}
			}
			if (scrollItemToViewOnClick)
				ScrollToView(GetChildIndex(item));
			onClickItem.Call(item);
		}

		// ---- layout ----

		internal override void ChildrenChanged()
		{
			Layout();
		}

		internal override void ChildChanged(GObject child)
		{
			Layout();
		}

		void Layout()
		{
			if (_layingOut)
				return;
			_layingOut = true;
			float pos = 0;
			foreach (GObject child in _children)
			{
				if (foldInvisibleItems && !child.visible)
					continue;
				if (_horizontal)
				{
					child.SetXY(pos, 0);
					pos += child.width + _columnGap;
				}
				else
				{
					child.SetXY(0, pos);
					pos += child.height + _lineGap;
				}
			}
			_layingOut = false;
		}

		internal float contentWidth
		{
			get { return _horizontal ? Extent(true) : MaxSize(true); }
		}

		internal float contentHeight
		{
			get { return _horizontal ? MaxSize(false) : Extent(false); }
		}

		float Extent(bool horizontal)
		{
			float extent = 0;
			foreach (GObject child in _children)
			{
				if (!foldInvisibleItems || child.visible)
					extent = horizontal ? child.x + child.width : child.y + child.height;
			}
			return extent;
		}

		float MaxSize(bool horizontal)
		{
			float size = 0;
			foreach (GObject child in _children)
				size = System.Math.Max(size, horizontal ? child.width : child.height);
			return size;
		}

		/// <summary>
		/// Sizes the list to show its first itemCount items.
		/// </summary>
		public void ResizeToFit(int itemCount)
		{
			float extent = 0;
			int shown = 0;
			foreach (GObject child in _children)
			{
				if (shown == itemCount)
					break;
				if (foldInvisibleItems && !child.visible)
					continue;
				extent = _horizontal ? child.x + child.width : child.y + child.height;
				shown++;
			}
			if (_horizontal)
				width = extent;
			else
				height = extent;
		}

		public void ScrollToView(int index)
		{
			GObject item = GetChildAt(index);
			if (_horizontal)
				_scrollPane.SetPosX(item.x);
			else
				_scrollPane.SetPosY(item.y);
		}
	}
}
