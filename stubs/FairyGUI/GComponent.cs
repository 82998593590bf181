// Stands in for FairyGUI's GComponent: an object with children (kept in document order, those
// with a sorting order above the rest), controllers and transitions, built from its package
// item's view by ConstructFromResource, after which ConstructFromXML lets subclasses bind.
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
	public class GComponent : GObject
	{
		internal readonly List<GObject> _children = new List<GObject>();
		internal readonly List<Controller> _controllers = new List<Controller>();
		internal readonly List<Transition> _transitions = new List<Transition>();
		internal int _sortingChildCount;
		// The top of a tree that is on stage: GRoot, or the view of a UIPanel.
		internal bool _isStageRoot;
		internal ScrollPane _scrollPane;

		public bool opaque { get; set; }

		public GComponent()
		{
			displayObject = new Container();
		}

		public int numChildren
		{
			get { return _children.Count; }
		}

		public ScrollPane scrollPane
		{
			get { return _scrollPane; }
		}

		public float viewWidth
		{
			get { return width; }
		}

		public float viewHeight
		{
			get { return height; }
		}

		// ---- building ----

		/// <summary>
		/// Builds the controllers, children and transitions of the package item's view in
		/// document order, then calls ConstructFromXML.
		/// </summary>
		public virtual void ConstructFromResource()
		{
			XML xml = packageItem.xml;
			if (xml.GetAttribute("width") != null || xml.GetAttribute("height") != null)
			{
				sourceWidth = packageItem.width;
				sourceHeight = packageItem.height;
				SetSize(sourceWidth, sourceHeight);
			}
			foreach (XML element in xml.Elements())
			{
				switch (element.name)
				{
					case "controller":
						_controllers.Add(new Controller(element));
						break;
					case "child":
						AddChild(CreateChild(element));
						break;
					case "transition":
						_transitions.Add(new Transition(element));
						break;
				}
			}
			ConstructExtension(xml);
			ConstructFromXML(xml);
		}

		GObject CreateChild(XML element)
		{
			string type = element.GetAttribute("type");
			string url = element.GetAttribute("url");
			GObject child = null;
			if (url != null && type != "GLoader")
				child = UIPackage.CreateObjectFromURL(url);
			if (child == null)
				child = UIObjectFactory.NewObject(type);
			child.Setup(element);
			string translated = UIPackage.GetString(packageItem, element.GetAttribute("id") ?? child.name);
			if (translated != null)
				child.text = translated;
			return child;
		}

		internal virtual void ConstructExtension(XML xml)
		{
		}

		public virtual void ConstructFromXML(XML xml)
		{
		}

		public Controller GetControllerAt(int index)
		{
			return _controllers[index];
		}

		internal Controller GetController(string controllerName)
		{
			return _controllers.Find(c => c.name == controllerName);
		}

		public Transition GetTransitionAt(int index)
		{
			return _transitions[index];
		}

		// ---- children ----

		public GObject AddChild(GObject child)
		{
			return AddChildAt(child, _children.Count);
		}

		public virtual GObject AddChildAt(GObject child, int index)
		{
			if (child.parent == this)
			{
				SetChildIndex(child, index);
				return child;
			}
			if (child.parent != null)
				child.parent.RemoveChild(child);

			int count = _children.Count;
			if (child._sortingOrder != 0)
			{
				_sortingChildCount++;
				index = GetInsertPosForSortingChild(child);
			}
			else if (_sortingChildCount > 0 && index > count - _sortingChildCount)
				index = count - _sortingChildCount;
			_children.Insert(index, child);
			child.parent = this;
			ChildrenChanged();
			if (onStage)
				child.BroadcastAddedToStage();
			return child;
		}

		public GObject RemoveChild(GObject child)
		{
			return RemoveChild(child, false);
		}

		public GObject RemoveChild(GObject child, bool dispose)
		{
			int index = _children.IndexOf(child);
			if (index != -1)
				RemoveChildAt(index, dispose);
			return child;
		}

		public virtual GObject RemoveChildAt(int index, bool dispose)
		{
			GObject child = _children[index];
			bool wasOnStage = onStage;
			_children.RemoveAt(index);
			if (child._sortingOrder != 0)
				_sortingChildCount--;
			child.parent = null;
			ChildrenChanged();
			if (wasOnStage)
				child.BroadcastRemovedFromStage();
			if (dispose)
				child.Dispose();
			return child;
		}

		public void RemoveChildren()
		{
			RemoveChildren(0, -1, false);
		}

		/// <summary>
		/// endIndex -1 means the last child.
		/// </summary>
		public void RemoveChildren(int beginIndex, int endIndex, bool dispose)
		{
			if (endIndex < 0 || endIndex >= _children.Count)
				endIndex = _children.Count - 1;
			for (int i = beginIndex; i <= endIndex; ++i)
				RemoveChildAt(beginIndex, dispose);
		}

		public GObject GetChildAt(int index)
		{
			return _children[index];
		}

		public GObject GetChild(string childName)
		{
			return _children.Find(c => c.name == childName);
		}

		public GObject[] GetChildren()
		{
			return _children.ToArray();
		}

		public int GetChildIndex(GObject child)
		{
			return _children.IndexOf(child);
		}

		public void SetChildIndex(GObject child, int index)
		{
			int oldIndex = _children.IndexOf(child);
			if (child._sortingOrder != 0)
				return;
			MoveChild(oldIndex, ClampIndex(index));
		}

		/// <summary>
		/// Puts child before the one now at index and returns its new index.
		/// </summary>
		public int SetChildIndexBefore(GObject child, int index)
		{
			int oldIndex = _children.IndexOf(child);
			if (child._sortingOrder != 0)
				return oldIndex;
			index = ClampIndex(index);
			if (oldIndex < index)
				index--;
			MoveChild(oldIndex, index);
			return index;
		}

		public void SwapChildren(GObject child1, GObject child2)
		{
			int index1 = _children.IndexOf(child1);
			int index2 = _children.IndexOf(child2);
			_children[index1] = child2;
			_children[index2] = child1;
			ChildrenChanged();
		}

		int ClampIndex(int index)
		{
			int last = _children.Count - _sortingChildCount - 1;
			if (index > last)
				index = last;
			if (index < 0)
				index = 0;
			return index;
		}

		void MoveChild(int oldIndex, int index)
		{
			if (oldIndex == index)
				return;
			GObject child = _children[oldIndex];
			_children.RemoveAt(oldIndex);
			_children.Insert(index, child);
			ChildrenChanged();
		}

		int GetInsertPosForSortingChild(GObject target)
		{
			int i = 0;
			for (; i < _children.Count; i++)
			{
				GObject child = _children[i];
				if (child != target && target._sortingOrder < child._sortingOrder)
					break;
			}
			return i;
		}

		internal void ChildSortingOrderChanged(GObject child, int oldValue, int newValue)
		{
			int oldIndex = _children.IndexOf(child);
			_children.RemoveAt(oldIndex);
			if (newValue == 0)
			{
				_sortingChildCount--;
				_children.Insert(_children.Count - _sortingChildCount, child);
			}
			else
			{
				if (oldValue == 0)
					_sortingChildCount++;
				_children.Insert(GetInsertPosForSortingChild(child), child);
			}
			ChildrenChanged();
		}

		// A child was added, removed or moved.
		internal virtual void ChildrenChanged()
		{
		}

		// A child moved, was resized or shown or hidden.
		internal virtual void ChildChanged(GObject child)
		{
		}

		// The children are those there before the component's own handlers run: a child that
		// they add is told by AddChild.
		internal override void BroadcastAddedToStage()
		{
			GObject[] children = _children.ToArray();
			base.BroadcastAddedToStage();
			foreach (GObject child in children)
			{
				if (child.parent == this)
					child.BroadcastAddedToStage();
			}
		}

		internal override void BroadcastRemovedFromStage()
		{
			GObject[] children = _children.ToArray();
			base.BroadcastRemovedFromStage();
			foreach (GObject child in children)
				child.BroadcastRemovedFromStage();
		}

		// ---- bounds ----
		// Bounds and list layouts are brought up to date on every change, so these have nothing
		// left to do.

		public void SetBoundsChangedFlag()
		{
		}

		public void EnsureBoundsCorrect()
		{
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;
			foreach (Transition transition in _transitions)
				transition.Stop();
			base.Dispose();
			foreach (GObject child in _children.ToArray())
				child.Dispose();
		}
	}
}
