// Stands in for FairyGUI's GObject: the base of every UI object, with its place in the tree, its
// geometry (position, size, scale, pivot, rotation, alpha), its state (visible, touchable, grayed),
// its events, relations, coordinate conversions and the DOTween tweens of its properties.
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
	public class GObject : EventDispatcher
	{
		// True while a drag moves the dragged object through SetPosition. There is no pointer
		// here to drag with, so it stays false.
		public static bool sUpdateInDragging;

		public string name = string.Empty;
		public object data;
		public int sourceWidth;
		public int sourceHeight;

		// True when (x, y) is the position of the pivot rather than of the top-left corner.
		public bool _pivotAsAnchor;

		float _x;
		float _y;
		float _z;
		float _width;
		float _height;
		float _scaleX = 1;
		float _scaleY = 1;
		float _pivotX;
		float _pivotY;
		float _alpha = 1;
		float _rotation;
		float _rotationY;
		bool _visible = true;
		bool _touchable = true;
		bool _grayed;
		bool _draggable;
		bool _disposed;
		internal int _sortingOrder;

		internal PackageItem packageItem;
		internal List<Relation> _relations;
		internal List<Relation> _dependents;

		public GObject()
		{
			displayObject = new DisplayObject();
		}

		public GComponent parent { get; internal set; }

		public DisplayObject displayObject { get; internal set; }

		internal bool isDisposed
		{
			get { return _disposed; }
		}

		internal bool onStage
		{
			get
			{
				GObject top = this;
				while (top.parent != null)
					top = top.parent;
				GComponent com = top as GComponent;
				return com != null && com._isStageRoot;
			}
		}

		public GRoot root
		{
			get
			{
				GObject top = this;
				while (top.parent != null)
					top = top.parent;
				GRoot r = top as GRoot;
				return r != null ? r : GRoot.inst;
			}
		}

		/// <summary>
		/// Applies a child element of a view: name, x, y, width, height, text, visible.
		/// </summary>
		internal virtual void Setup(XML xml)
		{
			name = xml.GetAttribute("name") ?? string.Empty;
			SetXY(FloatAttribute(xml, "x", _x), FloatAttribute(xml, "y", _y));
			if (xml.GetAttribute("width") != null || xml.GetAttribute("height") != null)
				SetSize(FloatAttribute(xml, "width", _width), FloatAttribute(xml, "height", _height));
			string value = xml.GetAttribute("text");
			if (value != null)
				text = value;
			value = xml.GetAttribute("visible");
			if (value != null)
				visible = value == "true";
		}

		internal static float FloatAttribute(XML xml, string attrName, float defaultValue)
		{
			string value = xml.GetAttribute(attrName);
			return value != null ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		// ---- events ----

		public EventListener onClick { get { return GetEventListener("onClick"); } }
		public EventListener onTouchBegin { get { return GetEventListener("onTouchBegin"); } }
		public EventListener onTouchEnd { get { return GetEventListener("onTouchEnd"); } }
		public EventListener onDragStart { get { return GetEventListener("onDragStart"); } }
		public EventListener onDragMove { get { return GetEventListener("onDragMove"); } }
		public EventListener onDragEnd { get { return GetEventListener("onDragEnd"); } }
		public EventListener onKeyDown { get { return GetEventListener("onKeyDown"); } }
		public EventListener onFocusOut { get { return GetEventListener("onFocusOut"); } }
		public EventListener onAddedToStage { get { return GetEventListener("onAddedToStage"); } }
		public EventListener onRemovedFromStage { get { return GetEventListener("onRemovedFromStage"); } }

		internal virtual void BroadcastAddedToStage()
		{
			DispatchEvent("onAddedToStage", null);
		}

		internal virtual void BroadcastRemovedFromStage()
		{
			DispatchEvent("onRemovedFromStage", null);
		}

		// ---- position ----

		public float x
		{
			get { return _x; }
			set { SetPosition(value, _y, _z); }
		}

		public float y
		{
			get { return _y; }
			set { SetPosition(_x, value, _z); }
		}

		public Vector2 xy
		{
			get { return new Vector2(_x, _y); }
			set { SetPosition(value.x, value.y, _z); }
		}

		public Vector3 position
		{
			get { return new Vector3(_x, _y, _z); }
			set { SetPosition(value.x, value.y, value.z); }
		}

		public void SetXY(float xv, float yv)
		{
			SetPosition(xv, yv, _z);
		}

		public virtual void SetPosition(float xv, float yv, float zv)
		{
			if (_x == xv && _y == yv && _z == zv)
				return;
			float dx = xv - _x;
			float dy = yv - _y;
			_x = xv;
			_y = yv;
			_z = zv;
			if (_dependents != null)
			{
				foreach (Relation relation in _dependents.ToArray())
					relation.TargetMoved(dx, dy);
			}
			if (parent != null)
				parent.ChildChanged(this);
		}

		// ---- size ----

		public float width
		{
			get { return _width; }
			set { SetSize(value, _height); }
		}

		public float height
		{
			get { return _height; }
			set { SetSize(_width, value); }
		}

		public Vector2 size
		{
			get { return new Vector2(_width, _height); }
			set { SetSize(value.x, value.y); }
		}

		public float actualWidth
		{
			get { return _width * _scaleX; }
		}

		public float actualHeight
		{
			get { return _height * _scaleY; }
		}

		public void SetSize(float wv, float hv)
		{
			SetSize(wv, hv, false);
		}

		/// <summary>
		/// Without ignorePivot a pivot that is not an anchor stays where it is, so the top-left
		/// corner moves by the pivot share of the change.
		/// </summary>
		public void SetSize(float wv, float hv, bool ignorePivot)
		{
			if (wv < 0)
				wv = 0;
			if (hv < 0)
				hv = 0;
			if (_width == wv && _height == hv)
				return;
			float dw = wv - _width;
			float dh = hv - _height;
			_width = wv;
			_height = hv;
			if (!ignorePivot && !_pivotAsAnchor && (_pivotX != 0 || _pivotY != 0))
				SetXY(_x - _pivotX * dw, _y - _pivotY * dh);
			HandleSizeChanged();
			if (_dependents != null)
			{
				foreach (Relation relation in _dependents.ToArray())
					relation.TargetResized(dw, dh);
			}
			if (parent != null)
				parent.ChildChanged(this);
		}

		protected virtual void HandleSizeChanged()
		{
		}

		public void MakeFullScreen()
		{
			SetSize(GRoot.inst.width, GRoot.inst.height);
		}

		// ---- scale, pivot, rotation ----

		public float scaleX
		{
			get { return _scaleX; }
			set { SetScale(value, _scaleY); }
		}

		public float scaleY
		{
			get { return _scaleY; }
			set { SetScale(_scaleX, value); }
		}

		public Vector2 scale
		{
			get { return new Vector2(_scaleX, _scaleY); }
			set { SetScale(value.x, value.y); }
		}

		/// <summary>
		/// This stub only stores the scale, while FairyGUI's SetScale also applies it to the
		/// display object.
		/// </summary>
		public void SetScale(float wv, float hv)
		{
			_scaleX = wv;
			_scaleY = hv;
		}

		public float pivotX
		{
			get { return _pivotX; }
		}

		public float pivotY
		{
			get { return _pivotY; }
		}

		public Vector2 pivot
		{
			get { return new Vector2(_pivotX, _pivotY); }
			set { SetPivot(value.x, value.y, _pivotAsAnchor); }
		}

		public void SetPivot(float xv, float yv)
		{
			SetPivot(xv, yv, false);
		}

		/// <summary>
		/// The pivot is where scale and rotation are applied from; with asAnchor, (x, y) is the
		/// position of the pivot instead of the top-left corner (x and y keep their values).
		/// </summary>
		public void SetPivot(float xv, float yv, bool asAnchor)
		{
			_pivotX = xv;
			_pivotY = yv;
			_pivotAsAnchor = asAnchor;
		}

		public float rotation
		{
			get { return _rotation; }
			// This stub only stores the rotation, while FairyGUI's setter also rotates the display
			// object.
			set { _rotation = value; }
		}

		public float rotationY
		{
			get { return _rotationY; }
			set { _rotationY = value; }
		}

		// ---- state ----

		public float alpha
		{
			get { return _alpha; }
			// This stub only stores alpha, while FairyGUI's setter also applies it to the display
			// object.
			set { _alpha = value; }
		}

		public bool visible
		{
			get { return _visible; }
			set
			{
				if (_visible == value)
					return;
				_visible = value;
				if (parent != null)
					parent.ChildChanged(this);
			}
		}

		public bool touchable
		{
			get { return _touchable; }
			// This stub only stores the flag, while FairyGUI's setter also passes it to the
			// display object's touchable.
			set { _touchable = value; }
		}

		public bool grayed
		{
			get { return _grayed; }
			// This stub only stores the flag, while FairyGUI's setter also greys out the display
			// object.
			set { _grayed = value; }
		}

		public bool enabled
		{
			get { return !_grayed && _touchable; }
			set
			{
				grayed = !value;
				touchable = value;
			}
		}

		public bool draggable
		{
			get { return _draggable; }
			// This stub only stores the flag, while FairyGUI's setter also adds or removes the
			// touch listeners that drive dragging.
			set { _draggable = value; }
		}

		/// <summary>
		/// Children with a sorting order are kept above the others, in ascending order.
		/// </summary>
		public int sortingOrder
		{
			get { return _sortingOrder; }
			set
			{
				if (value < 0)
					value = 0;
				if (_sortingOrder == value)
					return;
				int old = _sortingOrder;
				_sortingOrder = value;
				if (parent != null)
					parent.ChildSortingOrderChanged(this, old, value);
			}
		}

		public virtual string text
		{
			get { return null; }
			set { }
		}

		public virtual string icon
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Empty in this stub, while FairyGUI's version forwards to the display object's
		/// InvalidateBatchingState.
		/// </summary>
		public void InvalidateBatchingState()
		{
		}

		// ---- casts ----

		public GComponent asCom { get { return this as GComponent; } }
		public GImage asImage { get { return this as GImage; } }
		public GTextField asTextField { get { return this as GTextField; } }
		public GProgressBar asProgress { get { return this as GProgressBar; } }
		public GButton asButton { get { return this as GButton; } }
		public GGraph asGraph { get { return this as GGraph; } }
		public GList asList { get { return this as GList; } }

		// ---- tree ----

		public void RemoveFromParent()
		{
			if (parent != null)
				parent.RemoveChild(this);
		}

		/// <summary>
		/// Event listeners stay registered in this stub, while FairyGUI's Dispose also removes the
		/// object's event listeners.
		/// </summary>
		public virtual void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			RemoveFromParent();
			if (_relations != null)
			{
				foreach (Relation relation in _relations.ToArray())
					relation.Detach();
			}
			if (_dependents != null)
			{
				foreach (Relation relation in _dependents.ToArray())
					relation.Detach();
			}
			displayObject.Dispose();
		}

		// ---- relations ----

		public void AddRelation(GObject target, RelationType relationType)
		{
			AddRelation(target, relationType, false);
		}

		public void AddRelation(GObject target, RelationType relationType, bool usePercent)
		{
			// usePercent is ignored in this stub, while FairyGUI passes it on so that the relation
			// keeps percentages instead of pixel offsets.
			new Relation(this, target, relationType).Attach();
		}

		// ---- coordinates ----

		internal Vector2 LocalToParent(Vector2 pt)
		{
			float px = _pivotX * _width;
			float py = _pivotY * _height;
			float lx = (pt.x - px) * _scaleX;
			float ly = (pt.y - py) * _scaleY;
			if (_rotation != 0)
			{
				double rad = _rotation * Math.PI / 180;
				float cos = (float)Math.Cos(rad);
				float sin = (float)Math.Sin(rad);
				float rx = lx * cos - ly * sin;
				ly = lx * sin + ly * cos;
				lx = rx;
			}
			float ox = _pivotAsAnchor ? _x : _x + px;
			float oy = _pivotAsAnchor ? _y : _y + py;
			return new Vector2(ox + lx, oy + ly);
		}

		internal Vector2 ParentToLocal(Vector2 pt)
		{
			float px = _pivotX * _width;
			float py = _pivotY * _height;
			float lx = pt.x - (_pivotAsAnchor ? _x : _x + px);
			float ly = pt.y - (_pivotAsAnchor ? _y : _y + py);
			if (_rotation != 0)
			{
				double rad = -_rotation * Math.PI / 180;
				float cos = (float)Math.Cos(rad);
				float sin = (float)Math.Sin(rad);
				float rx = lx * cos - ly * sin;
				ly = lx * sin + ly * cos;
				lx = rx;
			}
			lx = _scaleX != 0 ? lx / _scaleX : 0;
			ly = _scaleY != 0 ? ly / _scaleY : 0;
			return new Vector2(lx + px, ly + py);
		}

		/// <summary>
		/// Global coordinates are those of the stage: GRoot's space, or the space a UIPanel's
		/// view is placed in.
		/// </summary>
		public Vector2 LocalToGlobal(Vector2 pt)
		{
			for (GObject obj = this; obj != null; obj = obj.parent)
				pt = obj.LocalToParent(pt);
			return pt;
		}

		public Vector2 GlobalToLocal(Vector2 pt)
		{
			List<GObject> chain = new List<GObject>();
			for (GObject obj = this; obj != null; obj = obj.parent)
				chain.Add(obj);
			for (int i = chain.Count - 1; i >= 0; i--)
				pt = chain[i].ParentToLocal(pt);
			return pt;
		}

		public Vector2 LocalToRoot(Vector2 pt, GRoot r)
		{
			return (r != null ? r : GRoot.inst).GlobalToLocal(LocalToGlobal(pt));
		}

		public Vector2 RootToLocal(Vector2 pt, GRoot r)
		{
			return GlobalToLocal((r != null ? r : GRoot.inst).LocalToGlobal(pt));
		}

		public Vector2 TransformPoint(Vector2 pt, GObject targetSpace)
		{
			Vector2 global = LocalToGlobal(pt);
			return targetSpace != null ? targetSpace.GlobalToLocal(global) : global;
		}

		public Rect TransformRect(Rect rect, GObject targetSpace)
		{
			Vector2 a = TransformPoint(new Vector2(rect.x, rect.y), targetSpace);
			Vector2 b = TransformPoint(new Vector2(rect.x + rect.width, rect.y), targetSpace);
			Vector2 c = TransformPoint(new Vector2(rect.x, rect.y + rect.height), targetSpace);
			Vector2 d = TransformPoint(new Vector2(rect.x + rect.width, rect.y + rect.height), targetSpace);
			float xMin = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x));
			float yMin = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y));
			float xMax = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
			float yMax = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
			return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
		}

		/// <summary>
		/// A world point seen by the main camera, in this object's space (screen y runs down).
		/// </summary>
		public Vector2 WorldToLocal(Vector3 pt)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(pt);
			return GlobalToLocal(new Vector2(screen.x, Screen.height - screen.y));
		}

		// ---- tweens (DOTween) ----

		Tweener Own(Tweener tweener)
		{
			// FairyGUI's GObject tweens with its own GTween and returns a GTweener. This stub
			// returns DOTween tweens with this object as their target, so DOTween.Kill(obj) stops
			// them.
			tweener.SetTarget(this);
			return tweener;
		}

		public Tweener TweenMove(Vector2 endValue, float duration)
		{
			return Own(DOTween.To(() => xy, v => xy = v, endValue, duration));
		}

		public Tweener TweenMoveX(float endValue, float duration)
		{
			return Own(DOTween.To(() => x, v => x = v, endValue, duration));
		}

		public Tweener TweenMoveY(float endValue, float duration)
		{
			return Own(DOTween.To(() => y, v => y = v, endValue, duration));
		}

		public Tweener TweenScale(Vector2 endValue, float duration)
		{
			return Own(DOTween.To(() => scale, v => scale = v, endValue, duration));
		}

		public Tweener TweenScaleY(float endValue, float duration)
		{
			return Own(DOTween.To(() => scaleY, v => scaleY = v, endValue, duration));
		}

		public Tweener TweenResize(Vector2 endValue, float duration)
		{
			return Own(DOTween.To(() => size, v => size = v, endValue, duration));
		}

		public Tweener TweenFade(float endValue, float duration)
		{
			return Own(DOTween.To(() => alpha, v => alpha = v, endValue, duration));
		}

		public Tweener TweenRotate(float endValue, float duration)
		{
			return Own(DOTween.To(() => rotation, v => rotation = v, endValue, duration));
		}
	}
}
