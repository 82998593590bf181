/*
 * A Spine skeleton renderer that also acts as a node in a scene tree with parent/child links,
 * z-ordering, cascaded color and visibility, and sequenced actions. Property setters store values
 * and raise dirty flags. actualUpdate and fixedUpdate later push those values to the Transform or
 * to an attached Rigidbody2D, while beginUpdate pulls unflagged values back from the Transform.
 * Children stay sorted by zOrder, and each subtree is also threaded as a contiguous run into a
 * prev/next linked list whose walk hands out renderer sorting orders. Update advances the skeleton
 * and AnimationState and fires the bone hooks; setting or clearing tracks also queues
 * SpineAnimeProtocol records in operator mode. DOTween sequences chain animations and end by
 * removing the node, and remove() resets state before despawning the GameObject to the pool.
 */
using FairyGUI;
using GamePlay;
using DG.Tweening;
using Spine;
using System.Collections.Generic;
using UnityEngine;
using Transform = UnityEngine.Transform;

namespace Spine.Unity {
	[ExecuteInEditMode]
	[AddComponentMenu("Spine/SkeletonAnimation")]
	[HelpURL("http://esotericsoftware.com/spine-unity-documentation#Controlling-Animation")]
	public class SkeletonAnimation : SkeletonRenderer, INode, INodeSetter, ISkeletonAnimation, IAnimationStateComponent {
		#region Editor Fold

		/// <summary>
		/// Not read by any member shown here.
		/// </summary>
		public GoWrapper wrapper;
		/// <summary>
		/// When set, this is the target of the WithGraph removal actions and makes onEnableProtocol
		/// return early; onDestroy stops its actions.
		/// </summary>
		public GGraph graph;
		/// <summary>
		/// When true, onDestroy removes the skeleton data asset from CacheManager by its spineName.
		/// initialize() resets it to false on Awake, so it must be set after that.
		/// </summary>
		public bool ownsSkeletonData;

		#region INodeSetter
		#region Protected member

		protected float _rotation;
		/// <summary>
		/// Each dirty flag marks a value set through a property but not yet applied. actualUpdate
		/// or fixedUpdate applies it and clears the flag, and updateParameterByTransform(true) will
		/// not overwrite a flagged value from the Transform.
		/// </summary>
		protected bool _positionDirty;
		protected bool _velocityDirty;
		protected bool _scaleXDirty;
		protected bool _scaleYDirty;
		protected bool _rotationDirty;
		protected int _zOrder;
		/// <summary>
		/// Holds only this node's own flag; the paused getter also reports true when any ancestor
		/// is paused.
		/// </summary>
		protected bool _paused;
		protected bool _cascadeColorEnabled;
		protected bool _cascadeOpacityEnabled;

		#endregion

		#region Private member

		Renderer _render;
		protected Vector3 _position = Vector3.zero;
		/// <summary>
		/// False until the first position assignment after onEnable. That first assignment writes
		/// the Transform at once; later ones only set _positionDirty.
		/// </summary>
		bool _positionBegin;
		protected Vector2 _velocity = Vector2.zero;
		Transform _tf;

		protected float _scaleX = 1f;
		protected float _scaleY = 1f;
		/// <summary>
		/// Used as the renderer's sortingLayerName and copied to every descendant by the zLayer
		/// setter.
		/// </summary>
		protected string _zLayer = "0";
		string _title;
		protected bool _visible = true;
		public bool renderExist;

		protected Vector2 _contentSize = Vector2.zero;
		protected Vector2 _anchorPoint = Vector2.zero;
		protected Color _color = Color.white;

		/// <summary>
		/// Own color multiplied by the parent's displayed color when cascading is on; its alpha is
		/// what is written to Skeleton.A.
		/// </summary>
		protected Color _displayColor = Color.white;

		/// <summary>
		/// Kept in ascending zOrder. Equal zOrders keep insertion order because inserts go after
		/// the last child whose zOrder is less than or equal to the new one.
		/// </summary>
		protected ExtendList<INode> _children = new ExtendList<INode>();

		public INode _parent;
		Rigidbody2D _attachBody;

		#endregion

		#region Protected field

		/// <summary>
		/// When true, handleVisibleChanged computes ancestor visibility even without a renderer.
		/// _actualVisible is this node's visible flag combined with every ancestor's.
		/// </summary>
		protected bool _recursionVisible;
		protected bool _actualVisible = true;

		#endregion

		#endregion

		#region NodeAction

		/// <summary>
		/// Plays the names with no delay and without hiding first.
		/// </summary>
		public void runSeriesAnimation(params string[] names) {
			runSeriesAnimation(names, 0, false);
		}

		/// <summary>
		/// Plays the names one after another on track 0, and only the last one loops. Example: for
		/// {"a","b"} where "a" lasts 1.2s, "a" is set, the sequence waits 1.2s, then "b" is set
		/// looping. Any earlier sequence tagged CommonDefine.Animate is stopped first.
		/// </summary>
		public void runSeriesAnimation(string[] names, float delay, bool show) {
			INodeAction.stopActionByTag(this, CommonDefine.Animate);
			var sequence = DOTween.Sequence();
			sequence.target = this;
			sequence.id = CommonDefine.Animate;
			if (!FloatConvert.isZero(delay)) {
				sequence.AppendInterval(delay);
			}
			// Hides the node now; showCallBack makes it visible again after the delay, right
			// before the first animation starts.
			if (show) {
				visible = false;
				sequence.AppendCallback(INodeAction.showCallBack(this));
			}
			var i = 0;
			foreach (var name in names) {
				var loop = i == names.Length - 1;
				// Each callback captures its own name and loop values, so every step plays the
				// entry from its own iteration.
				sequence.AppendCallback(() => {
					setAnimationForTrack(0, name, loop);
				});
				if (!loop) {
					var item = skeleton.Data.FindAnimation(name);
					sequence.AppendInterval(item.Duration);
				}
				i++;
			}
		}

		public float runRemoveActionByAnimation(string name) {
			return runRemoveActionByAnimation(name, 0, false);
		}

		/// <summary>
		/// Waits for the delay, plays the animation once, then removes the node after its Duration.
		/// Returns delay plus Duration so callers can schedule around the removal, or returns 0 and
		/// does nothing when the name is not in the skeleton data. Example: delay 0.3 with a 1.0s
		/// animation returns 1.3.
		/// </summary>
		public float runRemoveActionByAnimation(string name, float delay, bool show = true) {
			var item = skeleton.Data.FindAnimation(name);
			if (item == null) {
				return 0;
			}
			INodeAction.stopActionByTag(this, CommonDefine.Animate);
			var sequence = DOTween.Sequence();
			sequence.target = this;
			sequence.id = CommonDefine.Animate;
			if (!FloatConvert.isZero(delay)) {
				sequence.AppendInterval(delay);
			}
			if (show) {
				visible = false;
				sequence.AppendCallback(INodeAction.showCallBack(this));
			}
			sequence.AppendCallback(() => {
				setAnimationForTrack(0, name, false);
			});
			sequence.AppendInterval(item.Duration);
			sequence.OnComplete(INodeAction.removeCallBack(this));
			return item.Duration + delay;
		}

		/// <summary>
		/// Tweens opacity to 0 over the duration, waits the same duration again, then removes the
		/// node, so removal comes at twice the duration. This sequence gets no CommonDefine.Animate
		/// id, unlike the animation sequences.
		/// </summary>
		public void runRemoveActionByFadeOut(float duration) {
			var sequence = DOTween.Sequence();
			sequence.SetTarget(this);
            sequence.Append(DOTween.To(() => opacity, x => {
                opacity = x;
            }, 0, duration));
			sequence.AppendInterval(duration);
			sequence.OnComplete(INodeAction.removeCallBack(this));
		}

		/// <summary>
		/// Plays each name once in order, waiting each animation's Duration, then removes the node.
		/// </summary>
		public void runRemoveActionBySeriesAnimation(string[] names) {
			var sequence = DOTween.Sequence();
			sequence.SetTarget(this);
			foreach (var name in names) {
				sequence.AppendCallback(() => {
					setAnimationForTrack(0, name, false);
				});
				var item = skeleton.Data.FindAnimation(name);
				sequence.AppendInterval(item.Duration);
			}
			sequence.OnComplete(INodeAction.removeCallBack(this));
		}

		/// <summary>
		/// Starts the animation immediately and asks graph to remove itself once the animation's
		/// duration has passed.
		/// </summary>
		public void runRemoveActionByAnimationWithGraph(string name) {
			var trackEntry = setAnimationForTrack(0, name, false);
			graph.runRemoveAction(trackEntry.Animation.Duration);
		}

		/// <summary>
		/// Works like runRemoveActionByAnimation, but the tween, the hide/show and the final
		/// removal all apply to graph instead of this node. It returns delay plus Duration, or 0
		/// for an unknown name.
		/// </summary>
		public float runRemoveActionByAnimationWithGraph(string name, float delay, bool show) {
			var item = skeleton.Data.FindAnimation(name);
			if (item == null) {
				return 0;
			}
			INodeAction.stopActionByTag(this, CommonDefine.Animate);
			var sequence = DOTween.Sequence();
			sequence.target = graph;
			sequence.id = CommonDefine.Animate;
			if (!FloatConvert.isZero(delay)) {
				sequence.AppendInterval(delay);
			}
			if (show) {
				graph.visible = false;
				sequence.AppendCallback(graph.showCallBack());
			}
			sequence.AppendCallback(() => {
				setAnimationForTrack(0, name, false);
			});
			sequence.AppendInterval(item.Duration);
			sequence.OnComplete(graph.removeCallBack());
			return item.Duration + delay;
		}

		#endregion

		#region ISkeletonAnimation
		
		/// <summary>
		/// Scans the slots in draw order and returns the first one whose current attachment has the
		/// given name, or null if none does; empty slots are skipped.
		/// </summary>
		public Slot getSlotByAttachmentName(string attachmentName) {
			foreach (var item in skeleton.DrawOrder) {
				if (item.attachment == null) {
					continue;
				}
				if (item.attachment.Name == attachmentName) {
					return item;
				}
			}
			return null;
		}

		public Vector3 getBonePosition(INode node, string boneName) {
			return getBonePosition(node.go, boneName);
		}

		/// <summary>
		/// Bone world coordinates are in skeleton space. They are mapped to world space through
		/// this node's transform, then into t's local space. An unknown bone yields Vector3.zero.
		/// </summary>
		public Vector3 getBonePosition(GameObject t, string boneName) {
			var bone = skeleton.FindBone(boneName);
			if (bone == null) {
				return Vector3.zero;
			}
			var point = new Vector3(bone.WorldX, bone.WorldY);
			point = convertToWorldSpace(point);
			point = t.convertToNodeSpace(point);
			return point;
		}

		/// <summary>
		/// Same mapping as the GameObject overload, but the last step converts into the FairyGUI
		/// object's coordinate space.
		/// </summary>
		public Vector3 getBonePosition(FairyGUI.GObject t, string boneName) {
			var bone = skeleton.FindBone(boneName);
			if (bone == null) {
				return Vector3.zero;
			}
			var point = new Vector3(bone.WorldX, bone.WorldY);
			point = convertToWorldSpace(point);
			point = FairyGUIConvert.convertToNodeSpace(t, point);
			return point;
		}

		/// <summary>
		/// The slot must hold a RegionAttachment. Its local offset is transformed by the slot's
		/// bone, so the result is in skeleton space.
		/// </summary>
		public Vector3 getRegionAttachmentPosition(Slot slot) {
			var attachment = (RegionAttachment)slot.attachment;
			float x, y;
			slot.bone.LocalToWorld(attachment.X, attachment.Y, out x, out y);
			return new Vector3(x, y);
		}

		/// <summary>
		/// The slot must hold a MeshAttachment. Returns the center of the axis-aligned bounds of
		/// its world vertices, which are stored as interleaved x,y pairs. Example: vertices (0,0),
		/// (4,0), (4,2) give (2,1).
		/// </summary>
		public Vector3 getMeshAttachmentPosition(Slot slot) {
			var attachment = (MeshAttachment)slot.attachment;
			float minX = float.MaxValue;
			float minY = float.MaxValue;
			float maxX =  float.MinValue;
			float maxY =  float.MinValue;
			var worldVertices = new float[attachment.WorldVerticesLength + 1];
			attachment.ComputeWorldVertices(slot, worldVertices);
			for (int i = 0, n = attachment.WorldVerticesLength; i < n; i += 2) {
				 float x = worldVertices[i];
				 float y = worldVertices[i + 1];
				minX = Mathf.Min(minX, x);
				minY = Mathf.Min(minY, y);
				maxX = Mathf.Max(maxX, x);
				maxY = Mathf.Max(maxY, y);
			}
			return new Vector3((maxX + minX) * 0.5f, (maxY + minY) * 0.5f);
		}
		#endregion INodeSetter
		#endregion Editor Fold

		#region INode

		public GameObject go {
			get {
				return gameObject;
			}
		}
		/// <summary>
		/// The setter keeps tfExist in step, so hot paths can test a bool instead of comparing
		/// against null.
		/// </summary>
		public Transform tf {
			get {
				return _tf;
			}
			private set {
				_tf = value;
				tfExist = _tf != null;
			}
		}

		public bool tfExist {
			get;set;
		}

		/// <summary>
		/// The subtree is unlinked from the sorting list while the old parent is still set, and
		/// relinked after the new parent is assigned; reversing that order would splice the run
		/// into the wrong place. A protocol is flagged only when a non-null parent is set.
		/// </summary>
		public INode parent {
			get {
				return _parent;
			}
			set {
				removeSortingList();
				_parent = value;
				parentExist = _parent != null;
                addSortingList();
                if (protocolExist && parentExist) {
                    protocol.parentDirty = true;
                }
            }
		}
		public INode prev {
			get;set;
		}
		public INode next {
			get;set;
		}

		public bool parentExist {
			get;set;
		}
		
		/// <summary>
		/// Sets both axes, but reading it returns only the X scale.
		/// </summary>
		public virtual float scale {
			get {
				return _scaleX;
			}
			set {
				_scaleX = _scaleY = value;
				_scaleXDirty = _scaleYDirty = true;
				if (protocolExist) {
					protocol.scaleXDirty = true;
					protocol.scaleYDirty = true;
				}
			}
		}
		public virtual float scaleX {
			get {
				return _scaleX;
			}
			set {
				_scaleX = value;
				_scaleXDirty = true;
                if (protocolExist) {
                    protocol.scaleXDirty = true;
                }
            }
		}
		public virtual float scaleY {
			get {
				return _scaleY;
			}
			set {
				_scaleY = value;
				_scaleYDirty = true;
                if (protocolExist) {
                    protocol.scaleYDirty = true;
                }
            }
		}
		public virtual float rotation {
			get {
				return _rotation;
			}
			set {
				_rotation = value;
				_rotationDirty = true;
                if (protocolExist) {
                    protocol.rotationDirty = true;
                }
            }
		}
		public virtual float radian {
			get {
				return FloatConvert.toRadian(rotation);
			}
			set {
				rotation = FloatConvert.toAngle(value);
			}
		}
		/// <summary>
		/// Writes alpha to both own and displayed color, reapplies cascading, then pushes the
		/// displayed alpha to Skeleton.A. The early return compares against displayed alpha, which
		/// can differ from own alpha under cascading.
		/// </summary>
		public virtual float opacity {
			get {
				return _color.a;
			}
			set {
				if (_displayColor.a == value) {
					return;
				}

				_displayColor.a = _color.a = value;

				cascadeOpacityIfNeeded();
				Skeleton.A = _displayColor.a;
			}
		}

		/// <summary>
		/// The hash is cached because child lookups compare titleHashCode; a null title hashes to
		/// 0.
		/// </summary>
		public string title {
			get {
				return _title;
			}
			set {
				_title = value;
				titleHashCode = _title == null ? 0 : _title.GetHashCode();
			}
		}

		public int titleHashCode {
			get;set;
		}

		/// <summary>
		/// Assigns through each child's zLayer setter, so the layer reaches all descendants and
		/// their renderers.
		/// </summary>
		public string zLayer {
			get {
				return _zLayer;
			}
			set {
				_zLayer = value;
				if (renderExist) {
					render.sortingLayerName = _zLayer;
				}
				if (_children.Count > 0) {
					foreach (INode item in childrenArray) {
						item.zLayer = _zLayer;
					}
				}
				handleZLayerChanged();
			}
		}
		/// <summary>
		/// Unlinks the subtree, moves this node to its new slot in the parent's child list, then
		/// relinks it so the sorting list matches the new order.
		/// </summary>
		public int zOrder {
			get {
				return _zOrder;
			}
			set {
				_zOrder = value;
				removeSortingList();
				if (parentExist) {
					parent.resortChild(this);
				}
				addSortingList();
				if (protocolExist) {
					protocol.zOrderDirty = true;
				}
			}
		}
		
		/// <summary>
		/// Setting the same value does nothing. Otherwise actual visibility is recomputed for this
		/// node and its whole subtree.
		/// </summary>
		public virtual bool visible {
			get {
				return _visible;
			}
			set {
				if (_visible == value) {
					return;
				}
				_visible = value;
				handleVisibleChanged();
				if (protocolExist) {
					protocol.visibleDirty = true;
				}
			}
		}
		/// <summary>
		/// Walks up the parents and reports true as soon as any ancestor is paused; the setter
		/// changes only this node's own flag.
		/// </summary>
		public bool paused {
			get {
				var value = _paused;
				if (!value) {
					var node = (INode)this;
					while (node.parentExist) {
						node = node.parent;
						if (node.paused) {
							value = true;
							break;
						}
					}
				}
				return value;
			}
			set {
				if (_paused == value) {
					return;
				}
				_paused = value;
			}
		}
		
		public virtual Vector3 position {
			get {
				return _position;
			}
			set {
				_position = value;
				if (_positionBegin) {
					_positionDirty = true;
				}
				else {
					tf.setPosition(value);
				}
				_positionBegin = true;
			}
		}
		public virtual bool cascadeColorEnabled {
			get {
				return _cascadeColorEnabled;
			}
			set {
				_cascadeColorEnabled = value;
				cascadeColorIfNeeded();
				if (protocolExist) {
					protocol.cascadeColorEnabledDirty = true;
				}
			}
		}
		public virtual bool cascadeOpacityEnabled {
			get {
				return _cascadeOpacityEnabled;
			}
			set {
				_cascadeOpacityEnabled = value;
				cascadeOpacityIfNeeded();
				if (protocolExist) {
					protocol.cascadeOpacityEnabledDirty = true;
				}
			}
		}
		public virtual Vector2 contentSize {
			get {
				return _contentSize;
			}
			set {
				if (_contentSize == value) {
					return;
				}
				_contentSize = value;
				handleContentSizeChanged();
			}
		}

		public Rect boundingBox {
			get; private set;
		}

		public Renderer render {
			get {
				return _render;
			}
			set {
				_render = value;
				renderExist = _render != null;
            }
		}
		/// <summary>
		/// Only the RGB channels change; the current alpha is kept. Example: with alpha 0.5,
		/// assigning Color.red stores (1,0,0,0.5).
		/// </summary>
		public Color color {
			get {
				return _color;
			}
			set {
				var alpha = _color.a;
				_displayColor = _color = value;
				_displayColor.a = _color.a = alpha;
				cascadeColorIfNeeded();
				if (protocolExist) {
					protocol.colorDirty = true;
				}
			}
		}
		public Color displayColor {
			get {
				return _displayColor;
			}
		}
		public Vector2 anchorPoint {
			get {
				return _anchorPoint;
			}
			set {
				if (_anchorPoint == value) {
					return;
				}
				_anchorPoint = value;
				handleAnchorPointChanged();
				if (protocolExist) {
					protocol.anchorPointDirty = true;
				}
			}
		}
		public virtual Vector2 velocity {
			get {
				return _velocity;
			}
			set {
				if (_velocity == value) {
					return;
				}
				_velocity = value;
				_velocityDirty = true;
			}
		}
		/// <summary>
		/// Yields nothing for an empty list; otherwise enumerates _children.ToArray.
		/// </summary>
		public IEnumerable<INode> childrenArray {
			get {
				if (_children.Count == 0) {
					yield break;
				}
				foreach (var node in _children.ToArray) {
					yield return node;
				}
			}
		}

		/// <summary>
		/// While a body is attached, position and velocity go to it in fixedUpdate, and
		/// actualUpdate no longer writes position to the Transform.
		/// </summary>
		public Rigidbody2D attachBody {
			get {
				return _attachBody;
			}
			set {
				_attachBody = value;
				attachBodyExist = _attachBody != null;
			}
		}

		public bool attachBodyExist {
			get;set;
		}

		/// <summary>
		/// Runs from Awake. It caches the Transform and meshRenderer, then sets up the network
		/// protocol.
		/// </summary>
		public void initialize() {
			tf = gameObject.transform;
			render = meshRenderer;
			initializeProtocol();
			ownsSkeletonData = false;
		}

		/// <summary>
		/// Resets the Transform to identity and reloads the cached values from it, so a pooled
		/// object starts clean. It also clears _removeOver so remove() works again on the next use.
		/// </summary>
		public virtual void onEnable() {
			_removeOver = false;
			_positionBegin = false;
			transform.setPosition(Vector3.zero);
			transform.setScale(new Vector3(1, 1));
			transform.setRotation(0);
			updateParameterByTransform();
			onEnableProtocol();
		}
		public virtual void onDisable() {
			onDisableProtocol();
		}
		/// <summary>
		/// Drops the protocol and references; it releases the cached skeleton data only when
		/// ownsSkeletonData is set.
		/// </summary>
		public virtual void onDestroy() {
			destoryProtocol();
			if (graph != null) {
				graph.stopAllActions();
			}
			graph = null;
			tf = null;
			render = null;
			if (ownsSkeletonData) {
				CacheManager.RemoveSkeletonDataAsset(skeletonDataAsset.spineName);
			}
		}

		#region INodeSetter
		
		/// <summary>
		/// Uses the parent's displayed alpha only when the parent also cascades; otherwise it uses
		/// 1.
		/// </summary>
		public void cascadeOpacityIfNeeded() {
			if (_cascadeOpacityEnabled) {
				var parentOpacity = 1f;
				if (parentExist && parent.cascadeOpacityEnabled) {
					parentOpacity = parent.displayColor.a;
				}
				updateDisplayedOpacity(parentOpacity);
			}
		}

		/// <summary>
		/// Multiplies down the tree. Example: own alpha 0.5 under a parent showing 0.8 becomes 0.4,
		/// and each child receives 0.4 whatever its own cascade flag is.
		/// </summary>
		public void updateDisplayedOpacity(float parentOpacity) {
			_displayColor.a = _color.a * parentOpacity;
			if (_children.Count > 0) {
				foreach (INode item in childrenArray) {
					item.updateDisplayedOpacity(_displayColor.a);
				}
			}
			Skeleton.A = _displayColor.a;
		}
		
		public void cascadeColorIfNeeded() {
			if (_cascadeColorEnabled) {
				var parentColor = Color.white;
				if (parentExist && parent.cascadeColorEnabled) {
					parentColor = parent.displayColor;
				}
				updateDisplayedColor(parentColor);
			}
		}
		/// <summary>
		/// Multiplies RGB by the parent's displayed color and passes the result to every child;
		/// alpha is left to updateDisplayedOpacity.
		/// </summary>
		public void updateDisplayedColor(Color parentColor) {
			_displayColor.r = _color.r * parentColor.r;
			_displayColor.g = _color.g * parentColor.g;
			_displayColor.b = _color.b * parentColor.b;
			if (_children.Count > 0) {
				foreach (INode item in childrenArray) {
					item.updateDisplayedColor(_displayColor);
				}
			}
		}
		
		public virtual void handleZLayerChanged() {
		}
		/// <summary>
		/// Actual visibility is own visibility unless a renderer exists or _recursionVisible is
		/// set. In those cases any hidden ancestor hides this node too, and the renderer is enabled
		/// to match. Every child then recomputes its own.
		/// </summary>
		public virtual void handleVisibleChanged() {
			_actualVisible = _visible;
			if (renderExist || _recursionVisible) {
				var value = _visible;
				if (value) {
					var node = (INode)this;
					while (node.parentExist) {
						node = node.parent;
						if (!node.visible) {
							value = false;
							break;
						}
					}
				}
				_actualVisible = value;
				if (renderExist) {
					render.enabled = _actualVisible;
				}
			}
			if (_children.Count > 0) {
				foreach (INode item in childrenArray) {
					item.handleVisibleChanged();
				}
			}
		}
		public virtual void handleContentSizeChanged() {
		}
		public virtual void handleColorChanged() {
		}
		public virtual void handleAnchorPointChanged() {
		}
		
		#region child add and remove method

		#region child add method

		/// <summary>
		/// The shorter overloads default the layer to this node's zLayer, z to the child's current
		/// zOrder, and the name to the child's title.
		/// </summary>
		public void addChild(INode child) {
			addChild(child, zLayer, child.zOrder);
		}
		public void addChild(INode child, int floor) {
			addChild(child, zLayer, floor);
		}
		public void addChild(INode child, string layer, int z) {
			addChild(child, layer, z, child.title);
		}
		public void addChild(INode child, int z, string name) {
			addChild(child, zLayer, z, name);
		}
		/// <summary>
		/// Keeps the child's local transform values when reparenting. Layer and zOrder are set
		/// before parent, so the parent setter links the subtree using the new order. The insert
		/// position is one past the last child whose zOrder is less than or equal to the new one.
		/// Example: orders [0,2,2,5] with a new 2 insert it at index 3.
		/// </summary>
		public void addChild(INode child, string layer, int z, string name) {
			child.tf.SetParent(tf, false);
			child.title = name;
			child.zLayer = layer;
			child.zOrder = z;
			child.parent = this;
			var i = 0;
			for (var j = _children.Count - 1;j >= 0;j--) {
				var item = _children[j];
				if (item.zOrder <= child.zOrder) {
					i = j + 1;
					break;
				}
			}
			_children.Insert(i, child);
			child.onEnter();
			child.onEnterTransitionDidFinish();
		}
		/// <summary>
		/// Moves the child to its zOrder position in the children list.
		/// </summary>
		public void resortChild(INode child) {
			// Does nothing if the node is not a child. Otherwise it reinserts with the same rule
			// addChild uses.
			if (!_children.Remove(child)) {
				return;
			}
			var i = 0;
			for (var j = _children.Count - 1;j >= 0;j--) {
				if (_children[j].zOrder <= child.zOrder) {
					i = j + 1;
					break;
				}
			}
			_children.Insert(i, child);
		}

		#endregion

		#region child remove method

		/// <summary>
		/// Stops remove() from running twice; onEnable clears it.
		/// </summary>
		bool _removeOver;

		/// <summary>
		/// Restores opacity, visibility, animation state and setup pose and stops all actions, so
		/// the pooled object is reusable, then despawns it.
		/// </summary>
		public void remove() {
			if (_removeOver) {
				return;
			}
			_removeOver = true;
			opacity = 1;
			visible = true;
			_actualVisible = true;
			_recursionVisible = false;
			if (renderExist) {
				render.enabled = true;
			}
			clearTracks();
			state.Reset();
			Skeleton.SetToSetupPose();
			INodeAction.stopAllActions(this);
			TrashMan.despawn(gameObject);
		}

		public virtual void removeFromParent() {
			removeFromParentAndCleanup(true);
		}

		/// <summary>
		/// A root node tears down its children and removes itself. A child goes through the
		/// parent's removeChild instead, which with cleanup ends in remove() via INode.cleanup.
		/// </summary>
		public void removeFromParentAndCleanup(bool cleanup) {
			if (!parentExist) {
				removeAllChildren();
				remove();
			}
			else {
				parent.removeChild(this, cleanup);
			}
		}
		public void removeChild(INode child) {
			removeChild(child, true);
		}
		public void removeChild(INode child, bool cleanup) {
			if (child == null) {
				return;
			}
			detachChild(child, cleanup);
		}

		public void removeChildByName(string name) {
			removeChildByName(name, true);
		}
		/// <summary>
		/// The lookup is non-recursive and matches by title hash.
		/// </summary>
		public void removeChildByName(string name, bool cleanup) {
			var child = getChild(name);
			if (child == null) {
				Debug.Log("cocos2d: removeChildByName: child not found!");
				return;
			}
			removeChild(child, cleanup);
		}

		public void removeAllChildren() {
			removeAllChildrenWithCleanup(true);
		}

		/// <summary>
		/// Each child gets the exit hooks, optional cleanup, and a cleared parent before the list
		/// is emptied.
		/// </summary>
		public void removeAllChildrenWithCleanup(bool cleanup) {
			if (_children.Count == 0) {
				return;
			}
			foreach (INode item in childrenArray) {
				item.onExitTransitionDidStart();
				item.onExit();
				if (cleanup) {
					item.cleanup();
				}
				item.parent = null;
			}
			_children.Clear();
		}

		/// <summary>
		/// After the child's parent is cleared, every child whose parent is unset is removed from
		/// the list, not only the one passed in.
		/// </summary>
		public void detachChild(INode child, bool doCleanup) {
			child.onExitTransitionDidStart();
			child.onExit();
			if (doCleanup) {
				child.cleanup();
			}
			child.parent = null;
			_children.RemoveAll(x => {
				return !x.parentExist;
			});
		}

		/// <summary>
		/// Cleans the subtree depth-first, then detaches this node and despawns it through
		/// remove().
		/// </summary>
		void INode.cleanup() {
			if(_children.Count > 0) {
				foreach (INode item in childrenArray) {
					item.cleanup();
				}
				_children.Clear();
			}
			parent = null;
			remove();
		}

		/// <summary>
		/// Depth-first pre-order search that never matches the root it started from.
		/// </summary>
		INode INode.getChildByName(string name, INode root) {
			if (this != root && title.equals(name)) {
				return this;
			}
			if (_children.Count == 0) {
				return null;
			}
			foreach (INode item in childrenArray) {
				var child = item.getChildByName(name, root);
				if (child != null) {
					return child;
				}
			}
			return null;
		}

		INode INode.getChildByHash(int nameHashCode, INode root) {
			if (this != root && titleHashCode == nameHashCode) {
				return this;
			}
			if (_children.Count == 0) {
				return null;
			}
			foreach (INode item in childrenArray) {
				var child = item.getChildByHash(nameHashCode, root);
				if (child != null) {
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// Matching compares GetHashCode values of the names, not the strings themselves.
		/// </summary>
		public INode getChild(string name, bool isRecursive = false) {
			return ((INode)this).getChild(name.GetHashCode(), isRecursive);
		}
		
		/// <summary>
		/// A non-recursive lookup checks only direct children; a recursive one searches the whole
		/// subtree below this node.
		/// </summary>
		INode INode.getChild(int nameHashCode, bool isRecursive) {
			if (isRecursive) {
				return ((INode)this).getChildByHash(nameHashCode, this);
			}
			if (_children.Count == 0) {
				return null;
			}
			foreach (INode item in childrenArray) {
				if (item.titleHashCode == nameHashCode) {
					return item;
				}
			}
			return null;
		}
		#endregion

		#endregion

		public Vector3 convertToNodeSpace(float x, float y) {
			return convertToNodeSpace(new Vector3(x, y));
		}

		public Vector3 convertToNodeSpace(Vector3 point) {
			return tf.convertToNodeSpace(point);
		}

		public Vector3 convertToWorldSpace(float x, float y) {
			return convertToWorldSpace(new Vector3(x, y));
		}
		
		public Vector3 convertToWorldSpace(Vector3 point) {
			return tf.convertToWorldSpace(point);
		}
		#region INodeZOrder
		
		/// <summary>
		/// Counts all descendants, not only direct children. Example: two children, one of which
		/// has three children, give 5.
		/// </summary>
		public int childrenCount {
			get {
				var value = _children.Count;
				if (value == 0) {
					return value;
				}
				foreach (INode child in childrenArray) {
					value += child.childrenCount;
				}
				return value;
			}
		}

		/// <summary>
		/// In the sorting list each node's subtree is a contiguous run that starts at the node.
		/// This run is spliced after the run of the last sibling whose zOrder is less than or equal
		/// to its own, or directly after the parent when there is none.
		/// </summary>
		public void addSortingList() {
			if (!parentExist) {
				return;
			}
			INode bi = null;
			INode ei = null;
			getSortingList(out bi, out ei);
			INode child = null;
			var self = (INode)this;
			foreach (INode item in parent.childrenArray) {
				if (item == self) {
					continue;
				}
				// The loop stops at the first greater zOrder, so equal zOrders place this run
				// after existing siblings with that order.
				if (item.zOrder > _zOrder) {
					break;
				}
				child = item;
			}
			INode endNext = null;
			INode beginNext = null;
			if (child == null) {
				child = parent;
				endNext = child;
				beginNext = child.next;
			}
			else {
				INode parentBegin = null;
				INode parentEnd = null;
				child.getSortingList(out parentBegin, out parentEnd);
				endNext = parentEnd;
				beginNext = parentEnd.next;
			}
			if (endNext != null) {
				endNext.next = bi;
			}
			if (bi != null) {
				bi.prev = endNext;
			}
			if (beginNext != null) {
				beginNext.prev = ei;
			}
			if (ei != null) {
				ei.next = beginNext;
			}
			// Tells the Director to recompute sorting orders after the link change.
			SingletonData<Director>.Instance.zOrderDirty = true;
		}
		public void removeSortingList() {
			if (!parentExist) {
				return;
			}
			INode bi = null;
			INode ei = null;
			getSortingList(out bi, out ei);
			// The nodes before and after this run are joined to each other, and the run's own
			// outer links are cleared, so it can be spliced back later.
			var endPrev = bi == null ? null : bi.prev;
			var beginNext = ei == null ? null : ei.next;
			if (endPrev != null) {
				endPrev.next = beginNext;
			}
			if (beginNext != null) {
				beginNext.prev = endPrev;
			}
			if (bi != null) {
				bi.prev = null;
			}
			if (ei != null) {
				ei.next = null;
			}
			SingletonData<Director>.Instance.zOrderDirty = true;
		}

		/// <summary>
		/// Starting at this node, follows next pointers childrenCount steps. bi is this node and ei
		/// is the last node of its subtree run. If the chain ends early, ei stays null.
		/// </summary>
		public void getSortingList(out INode bi, out INode ei) {
			bi = null;
			ei = null;
			var count = childrenCount + 1;
			var item = (INode)this;
			for (int i = 0; i < count; i++) {
				if (i == 0) {
					bi = item;
				}
				if (i == count - 1) {
					ei = item;
				}
				if (item != null) {
					item = item.next;
				}
			}
		}
		/// <summary>
		/// Only nodes with a renderer take a number and advance the counter.
		/// </summary>
		public void updateSortingList(ref int sortingOrder) {

			if (renderExist) {
				render.sortingOrder = sortingOrder;
				sortingOrder++;
			}
		}
		#endregion

		#region Node Methodm

		/// <summary>
		/// These lifecycle hooks do nothing for this node itself and only forward to each child.
		/// </summary>
		public virtual void onEnter() {
			if (_children.Count == 0) {
				return;
			}
			foreach (INode item in childrenArray) {
				item.onEnter();
			}
		}
		public virtual void onEnterTransitionDidFinish() {
			if (_children.Count == 0) {
				return;
			}
			foreach (INode item in childrenArray) {
				item.onEnterTransitionDidFinish();
			}
		}
		public virtual void onExitTransitionDidStart() {
			if (_children.Count == 0) {
				return;
			}
			foreach (INode item in childrenArray) {
				item.onExitTransitionDidStart();
			}
		}
		public virtual void onExit() {
			if (_children.Count == 0) {
				return;
			}
			foreach (INode item in childrenArray) {
				item.onExit();
			}
		}

		#endregion
		#endregion
		#endregion

		#region INodeProtocol

		/// <summary>
		/// Applies the X scale to the Transform at once and clears its dirty flag; unlike scaleX it
		/// does not flag the protocol.
		/// </summary>
		public float ScaleX {
			set {
				_scaleX = value;
				_scaleXDirty = false;
				tf.setScaleX(value);
			}
		}

		public INodeProtocol protocol {
			get; set;
		}

		OperateMode _operatoMode;

		public bool protocolExist;

		/// <summary>
		/// A protocol is created only after battle start and in Operator or Observer mode;
		/// otherwise protocolExist stays false.
		/// </summary>
		public virtual void initializeProtocol() {
			_operatoMode = SingletonData<Director>.Instance.operateMode;
			if (!Director.battleStart) {
				_operatoMode = OperateMode.None;
			}
			if (_operatoMode == OperateMode.Operator || _operatoMode == OperateMode.Observer) {
				protocol = SingletonData<ProtocolUtils>.Instance.getINodeProtocol("SkeletonAnimation");
				protocol.node = this;
				protocolExist = true;
			}
		}

		/// <summary>
		/// Returns at once when graph is set, which also skips resetting _observerPosition.
		/// </summary>
		public virtual void onEnableProtocol() {
			if (graph != null) {
				return;
			}
			if (_operatoMode == OperateMode.Operator && SingletonData<PhotonUtils>.Instance.status == PhotonUtilsStatus.Stay) {
				if (protocolExist) {
					protocol.onEnable(0);
				}
			}
			_observerPosition = false;
		}

		public virtual void onDisableProtocol() {
			if (protocolExist) {
				protocol.onDisable();
			}
			_observerPositions.Clear();
		}

		public virtual void destoryProtocol() {
			if (protocolExist) {
				protocol.node = null;
				protocol = null;
				protocolExist = false;
			}
		}

		private bool _observerPosition;
		private ExtendList<ObserverPosition> _observerPositions = new ExtendList<ObserverPosition>();

		#region I'mObserver

		/// <summary>
		/// Spends dt across the queued moves in order, moving each one in proportion to the time
		/// spent on it. Example: offset (10,0) with delay and currentDelay 0.5 and dt 0.2 moves 4
		/// and leaves currentDelay 0.3. Finished moves are dropped afterward.
		/// </summary>
		public void observerUpdate(float dt) {
			if (_observerPositions.Count == 0) {
				return;
			}
			var fixedTime = dt;
			var hasZero = false;
			foreach (var item in _observerPositions.ToArray) {
				var currentTime = Mathf.Min(item.currentDelay, fixedTime);
				position += (currentTime / item.delay) * item.offset;
				item.currentDelay -= currentTime;
				fixedTime -= currentTime;
				if (FloatConvert.isZero(item.currentDelay)) {
					hasZero = true;
				}
				if (FloatConvert.isZero(fixedTime)) {
					break;
				}
			}
			if (hasZero) {
				_observerPositions.RemoveAll(x => {
					return FloatConvert.isZero(x.currentDelay);
				});
			}
		}

		/// <summary>
		/// 观察者 用于绘制几点之间的移动轨迹
		/// </summary>
		/// <param name="position">Position.</param>
		public void observerTransform(Vector3 position) {
			// The first position only snaps the node there. Later ones queue an offset measured
			// from the last queued target, or from the current position when the queue is empty.
			if (!protocol.needUpdate) {
				return;
			}
			if (_observerPosition) {
				var lastPostion = this.position;
				if (_observerPositions.Count > 0) {
					lastPostion = _observerPositions[_observerPositions.Count - 1].position;
				}
				_observerPositions.Add(new ObserverPosition(position, position - lastPostion));
			}
			else {
				this.position = position;
				_observerPosition = true;
			}
		}
		#endregion
		#endregion

		#region ISkeletonAnimation

		/// <summary>
		/// The getter reports track 0's current animation. The setter returns early on the same
		/// name even when invalid, then sets track 0 with the loop field, or clears it for null or
		/// empty.
		/// </summary>
		public string AnimationName {
			get {
				if (!valid) {
					Debug.LogWarning("You tried access AnimationName but the SkeletonAnimation was not valid. Try checking your Skeleton Data for errors.");
					return null;
				}

				var entry = state.GetCurrent(0);
				return entry == null ? null : entry.Animation.Name;
			}
			set {
				if (_animationName == value) {
					return;
				}
				_animationName = value;
				if (!valid) {
					Debug.LogWarning("You tried to change AnimationName but the SkeletonAnimation was not valid. Try checking your Skeleton Data for errors.");
					return;
				}
				if (string.IsNullOrEmpty(value)) {
					state.ClearTrack(0);
				}
				else {
					state.SetAnimation(0, value, loop);
				}
			}
		}

		#region SkeletonAnimation & Animation oriented methods

		public static SkeletonAnimation AddToGameObject(GameObject gameObject, SkeletonDataAsset skeletonDataAsset) {
			return AddSpineComponent<SkeletonAnimation>(gameObject, skeletonDataAsset);
		}

		public static SkeletonAnimation NewSkeletonAnimationGameObject(SkeletonDataAsset skeletonDataAsset) {
			return NewSpineGameObject<SkeletonAnimation>(skeletonDataAsset);
		}

		#endregion

		#region AnimationState shortcuts

		/// <summary>
		/// Gets the Spine.AnimationState object of this SkeletonAnimation. This object is created only after the skeleton has been initialized.</summary>
		public AnimationState AnimationState {
			get {
				return state;
			}
		}

		#region Meant to be protected. Use UpdateLocal and UpdateWorld in derived classes.
		protected event UpdateBonesDelegate _UpdateLocal, _UpdateWorld, _UpdateComplete;
		#endregion

		public event UpdateBonesDelegate UpdateLocal { add { _UpdateLocal += value; } remove { _UpdateLocal -= value; } }
		public event UpdateBonesDelegate UpdateWorld { add { _UpdateWorld += value; } remove { _UpdateWorld -= value; } }
		public event UpdateBonesDelegate UpdateComplete { add { _UpdateComplete += value; } remove { _UpdateComplete -= value; } }

		#endregion

		#endregion

		#region SkeletonRenderer overrides

		/// <summary>
		/// Also clears the animation tracks when a state exists.
		/// </summary>
		public override void ClearState() {
			base.ClearState();
			if (state != null) {
				state.ClearTracks();
			}
		}
		/// <summary>
		/// Skips work when already valid unless overwrite is true. The new AnimationState plays any
		/// serialized animation name, and Update(0) poses the skeleton immediately.
		/// </summary>
		public override void Initialize(bool overwrite) {
			if (valid && !overwrite) {
				return;
			}

			base.Initialize(overwrite);

			if (!valid) {
				return;
			}

			state = new AnimationState(skeletonDataAsset.GetAnimationStateData());
			if (!string.IsNullOrEmpty(_animationName)) {
				state.SetAnimation(0, _animationName, loop);
				Update(0);
			}
		}

		/// <summary>
		/// The node fields are initialized after the base renderer's Awake.
		/// </summary>
		public override void Awake() {
			base.Awake();
			initialize();
		}

		void OnEnable() {
			onEnable();
		}

		/// <summary>
		/// The node and protocol teardown runs before the base class disables.
		/// </summary>
		public override void OnDisable() {
			onDisable();
			base.OnDisable();
		}

		public override void OnDestroy() {
			onDestroy();
			base.OnDestroy();
		}

		#endregion

		#region Spine Animation
		public AnimationState state;
		[SerializeField][SpineAnimation] string _animationName;
		public bool loop;
		public float timeScale = 1f;

		/// <summary>
		/// Update the animation and skeleton state, and optionally callback Complete listeners. Call this from the Unity Update method.</summary>
		public void Update () {
			Update(UnityEngine.Time.deltaTime);
		}

		/// <summary>
		/// Update the animation and skeleton state, and optionally callback Complete listeners. Call this from the Unity Update method.</summary>
		public void Update (float deltaTime) {
			// Time is scaled first; for example timeScale 0.5 turns 0.02 into 0.01. Order: state
			// update, apply, UpdateLocal hooks, world transform, then UpdateWorld hooks with a
			// second world-transform pass, then UpdateComplete.
			if (!valid) {
				return;
			}

			deltaTime *= timeScale;

			skeleton.Update(deltaTime);
			state.Update(deltaTime);
			state.Apply(skeleton);

			if (_UpdateLocal != null)
				_UpdateLocal(this);

			skeleton.UpdateWorldTransform();

			if (_UpdateWorld != null) {
				_UpdateWorld(this);
				skeleton.UpdateWorldTransform();
			}

			if (_UpdateComplete != null)
				_UpdateComplete(this);
		}

		#region Animation
		/// <summary>Sets the animation on the given track and returns its duration, or 0 if it could not be set.</summary>
		public float setAnimation(string name, bool loop, int trackIndex = 0, float time = 0) {
			// Returns 0 when the entry is null.
			var entry = setAnimationForTrack(trackIndex, name, loop, time);
			return entry == null ? 0 : entry.Animation.Duration;
		}

		/// <summary>
		/// Advances the new entry by time and applies it, so the pose updates without waiting for
		/// Update. In Operator mode with a protocol, it queues a type-1 record with the animation
		/// id from animeMap1.
		/// </summary>
		public TrackEntry setAnimationForTrack(int trackIndex, string name, bool loop = false, float time = 0) {
			var entry = state.SetAnimation(trackIndex, name, loop);
			if (entry == null) {
				return null;
			}
			state.Update(time);
			state.Apply(skeleton);
			skeleton.UpdateWorldTransform();
			if (_operatoMode == OperateMode.Operator && protocolExist) {
				var animeProtocol = new SpineAnimeProtocol();
				animeProtocol.trackIndex = ProtocolConvert.toProByte(trackIndex);
				animeProtocol.animationId = SkeletonDataAsset.animeMap1[name];
				animeProtocol.loop = loop;
				animeProtocol.type = 1;
				var protocol = (SpineProtocol)this.protocol;
				protocol.animeProtocols.Add(animeProtocol);
			}
			return entry;
		}

		/// <summary>
		/// In Operator mode it queues a type-2 record for the cleared track.
		/// </summary>
		public void clearTrack(int trackIndex) {
			state.ClearTrack(trackIndex);
			if (_operatoMode == OperateMode.Operator) {
				var animeProtocol = new SpineAnimeProtocol();
				animeProtocol.trackIndex = ProtocolConvert.toProByte(trackIndex);
				animeProtocol.type = 2;
				var protocol = (SpineProtocol)this.protocol;
				protocol.animeProtocols.Add(animeProtocol);
			}
		}

		/// <summary>
		/// Pending records are discarded before queuing the type-3 record, since clearing every
		/// track makes them moot.
		/// </summary>
		public void clearTracks() {
			state.ClearTracks();
			if (_operatoMode == OperateMode.Operator) {
				var animeProtocol = new SpineAnimeProtocol();
				animeProtocol.type = 3;
				var protocol = (SpineProtocol)this.protocol;
				protocol.animeProtocols.Clear();
				protocol.animeProtocols.Add(animeProtocol);
			}
		}
		#endregion
		#endregion

		#region Director Callback

		public void iterateActualUpdate(float dt) {
			actualUpdate(dt);
		}

		/// <summary>
		/// Pushes dirty transform values and clears their flags. Position is skipped while a body
		/// is attached, because fixedUpdate handles it.
		/// </summary>
		public void actualUpdate(float dt) {
			if (_positionDirty && !attachBodyExist) {
                tf.setPosition(_position);
				_positionDirty = false;
			}
			if (_scaleXDirty) {
				tf.setScaleX(_scaleX);
				_scaleXDirty = false;
			}
			if (_scaleYDirty) {
				tf.setScaleY(_scaleY);
				_scaleYDirty = false;
			}
			if (_rotationDirty) {
				tf.setRotation(_rotation);
				_rotationDirty = false;
			}
		}

		public void iterateBeginUpdate(float dt) {
			beginUpdate(dt);
		}
		public void iterateUpdate(float dt) {
			update(dt);
		}
		public void iterateMidUpdate(float dt) {
			midUpdate(dt);
		}
		public void iterateFixedUpdate(float dt) {
			fixedUpdate(dt);
		}
		public void iterateLateUpdate(float dt) {
			lateUpdate(dt);
		}

		/// <summary>
		/// Pulls back only the values not waiting to be applied, so outside Transform changes are
		/// picked up without losing pending sets.
		/// </summary>
		public virtual void beginUpdate(float dt) {
			updateParameterByTransform(true);
		}

		public virtual void update(float dt) {
		}

		public virtual void midUpdate(float dt) {
		}

		/// <summary>
		/// Position is converted from the parent's space to world space, and velocity is
		/// transformed by the parent's Transform, before going to the body; both need a parent.
		/// </summary>
		public virtual void fixedUpdate(float dt) {
			if (_positionDirty && attachBodyExist) {
				attachBody.position = parent.convertToWorldSpace(_position);
				_positionDirty = false;
			}
			if (_velocityDirty && attachBodyExist) {
				attachBody.velocity = parent.tf.TransformVector(_velocity);
				_velocityDirty = false;
			}
		}

		public virtual void lateUpdate(float dt) {
		}
		
		#endregion

		/// <summary>
		/// With relyDirty false, every value is reloaded from the Transform and pending sets are
		/// overwritten.
		/// </summary>
		private void updateParameterByTransform(bool relyDirty = false) {
			if (!tfExist) {
				return;
			}
			if (relyDirty) {
				if (!_positionDirty) {
					_position = tf.getPosition();
				}
				var scale = tf.getScale();
				if (!_scaleXDirty) {
					_scaleX = scale.x;
				}
				if (!_scaleYDirty) {
					_scaleY = scale.y;
				}
				if (!_rotationDirty) {
					_rotation = tf.getRotation();
				}
			}
			else {
				_position = tf.getPosition();
				var scale = tf.getScale();
				_scaleX = scale.x;
				_scaleY = scale.y;
				_rotation = tf.getRotation();
			}
		}

		/// <summary>
		/// Runs the renderer's LateUpdate first, then the node's lateUpdate hook.
		/// </summary>
		public override void LateUpdate() {
			base.LateUpdate();
			iterateLateUpdate(Time.deltaTime);
		}
	}
}
