/*
 * Implements a cocos2d-style scene-graph node on top of a Unity MonoBehaviour. Position, scale and
 * rotation are cached in fields and marked dirty when written. actualUpdate flushes them to the
 * Transform, fixedUpdate routes them to an attached Rigidbody2D, and beginUpdate refreshes any
 * cached value that is not dirty from the Transform. Children are kept in a list ordered by
 * zOrder, and every node with a parent also sits in a doubly linked prev/next sorting list where
 * it is followed by its whole subtree. The Director singleton is flagged zOrderDirty whenever that
 * list changes. Color, opacity and visibility cascade down the child tree. When a protocol object
 * exists, setters raise matching dirty flags on it, and positions observed from it are queued and
 * played back over time by observerUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    /// <summary>
    /// Some INode members (cleanup, getChildByName, getChildByHash and the hash overload of
    /// getChild) are implemented explicitly, so they are reachable only through an INode reference;
    /// getChild(string) casts this to INode for that reason.
    /// </summary>
    public class CCNode : MonoBehaviour, INode, INodeSetter
    {
        #region Component component

        /// <summary>
        /// object
        /// </summary>
        public GameObject go
        {
            get { return gameObject; }
        }
        /// <summary>
        /// transform component
        /// </summary>
        public UnityEngine.Transform tf
        {
            get { return _tf; }
            // The setter is private: initialize assigns it from the GameObject and onDestroy
            // clears it, each time refreshing tfExist in the same step.
            private set { 
                _tf = value;
                tfExist = _tf != null;
            }
        }
        private UnityEngine.Transform _tf = null;
        /// <summary>
        /// _tf指向物体不为空
        /// </summary>
        public bool tfExist
        {
            // Holds the null test made in the tf setter; updateParameterByTransform reads this
            // flag and returns early when it is false.
            get;
            set;
        }
        #endregion

        #region Node system

        /// <summary>
        /// parent node
        /// </summary>
        public INode parent{
            get{ return _parent;}
            // The node is unlinked from the sorting list before the parent changes and relinked
            // afterwards, so its run of prev/next entries moves to its place after the new
            // parent's lower-ordered children. With a null value the node stays unlinked, because
            // addSortingList returns when there is no parent.
            set{
                removeSortingList();
                _parent = value;
                parentExist = _parent != null;
                addSortingList();
                // The protocol is flagged only when a parent is being attached, so detaching by
                // assigning null does not set parentDirty.
                if (protocolExist && parentExist)
                {
                    protocol.parentDirty = true;
                }
            }
        }
        /// <summary>
        /// Writing this public field directly skips the parentExist update and the sorting-list
        /// relinking done by the parent setter.
        /// </summary>
        public INode _parent;
        /// <summary>
        /// 排序链表中的上一个节点
        /// </summary>
        public INode prev
        {
            // Links of the flat sorting list maintained by addSortingList and removeSortingList. A
            // node is immediately followed there by its descendants, so its run spans
            // childrenCount + 1 entries.
            get;
            set;
        }
        /// <summary>
        /// 排序链表中的下一个节点
        /// </summary>
        public INode next
        {
            get;
            set;
        }
        /// <summary>
        /// 为是否指向父节点
        /// </summary>
        public bool parentExist
        {
            // Mirrors _parent != null as written by the parent setter. The ancestor walks in
            // paused, handleVisibleChanged and the sorting-list methods stop when it is false.
            get; 
            set;
        }
        /// <summary>
        /// Unity Scale
        /// </summary>
        public virtual float scale
        {
            get { return _scaleX; }
            // Sets both axes and marks both dirty so actualUpdate writes them to the transform.
            // The getter returns only the X value, so after scaleY is set on its own, scale no
            // longer reports Y.
            set {
                _scaleX = _scaleY = value;
                // The dirty flags also keep beginUpdate from replacing these values with the
                // transform's old scale before actualUpdate applies them.
                _scaleXDirty = _scaleYDirty = true;
                if (protocolExist)
                {
                    protocol.scaleXDirty = true;
                    protocol.scaleYDirty = true;
                }
            }
        }
        //缩放x 为缩放
        protected float _scaleX = 1;
        /// <summary>
        /// Unity ScaleX
        /// </summary>
        public virtual float scaleX
        {
            get { return _scaleX; }
            set{
                // Only X changes; _scaleXDirty holds the value against beginUpdate until
                // actualUpdate writes it to the transform.
                _scaleX = value;
                _scaleXDirty = true;
                if (protocolExist)
                {
                    protocol.scaleXDirty = true;
                }
            }
        }
        /// <summary>
        /// Unity ScaleY
        /// </summary>
        public virtual float scaleY
        {
            get { return _scaleY; }
            set{
                // Only Y changes; like scaleX, it waits for actualUpdate to reach the transform.
                _scaleY = value;
                _scaleYDirty = true;
                if (protocolExist)
                {
                    protocol.scaleYDirty = true;
                }
            }
        }
        //缩放y 为缩放
        protected float _scaleY = 1;
        /// <summary>
        /// Unity rotation
        /// </summary>
        public virtual float rotation
        {
            get{ return _rotation; }
            set{
                // Stored in the unit that FloatConvert.toRadian converts from. It is written to
                // the transform by actualUpdate, not here.
                _rotation = value;
                _rotationDirty = true;
                if (protocolExist)
                {
                    protocol.rotationDirty = true;
                }
            }
        }

        /// <summary>
        /// radian（弧度）
        /// </summary>
        public virtual float radian
        {
            // Has no storage of its own: it is converted from rotation on each read, and a write
            // goes through the rotation setter, so it marks the same dirty flags.
            get { return FloatConvert.toRadian(rotation); } 
            set { rotation = FloatConvert.toAngle(value); }
        }

        /// <summary>
        /// 旋转角度
        /// </summary>
        protected float _rotation = 0;
        /// <summary>
        /// Unity 透明度
        /// </summary>
        public virtual float opacity
        {
            get { return _color.a; }
            set
            {
                // The early return compares against the displayed alpha, not _color.a. With
                // cascading, a node with _color.a 1 under a parent showing 0.5 displays 0.5, so
                // setting opacity to 0.5 then returns without changing _color.a.
                if (_displayColor.a == value)
                {
                    return;
                }
                // Both alphas take the raw value first; cascadeOpacityIfNeeded then recomputes the
                // displayed alpha from the parent when cascading is on. For example, value 0.8
                // under a parent displaying 0.5 becomes 0.4 on this node, its children and the
                // renderer.
                _displayColor.a = _color.a = value;
                cascadeOpacityIfNeeded ();
                if (renderExist)
                {
                    RendererSetter.setOpacity(render, _displayColor.a);
                }
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string title
        {
            get { return _title; }
            set
            {
                _title = value;
                // getChild and getChildByHash compare only this hash, so titles whose hashes are
                // equal are treated as the same name. A null title is stored as 0.
                titleHashCode = _title == null ? 0 : _title.GetHashCode ();
            }
        }
        //名称
        private string _title = null;
        /// <summary>
        /// 返回名称哈希值
        /// </summary>
        public int titleHashCode
        {
            get;
            set;
        }
        /// <summary>
        /// sortingLayerName
        /// </summary>
        public string zLayer
        {
            get { return _zLayer; }
            set
            {
                // The given layer is stored, applied to the renderer and pushed to children.
                _zLayer = value;
                // The layer is applied to this renderer, and then each child's zLayer setter
                // repeats the same steps, so the whole subtree ends up on the new layer before
                // handleZLayerChanged runs.
                if (renderExist)
                {
                    render.sortingLayerName = _zLayer;
                }
                if (_children.Count > 0)
                {
                    foreach (INode child in childrenArray)
                    {
                        child.zLayer = _zLayer;
                    }
                }
                handleZLayerChanged ();
            }
        }
        /// <summary>
        /// 渲染层
        /// </summary>
        protected string _zLayer = "0";
        /// <summary>
        /// sortingOrder
        /// </summary>
        public int zOrder
        {
            get { return _zOrder; }
            set{
                // The value is stored first because resortChild and addSortingList both read the
                // new zOrder. The node's run is unlinked before the parent re-sorts its list and
                // relinked after, so the prev/next links follow the new child order.
                _zOrder = value;
                // SortingList
                removeSortingList();
                if (parentExist)
                {
                    parent.resortChild(this);
                }
                addSortingList();
                if (protocolExist)
                {
                    protocol.zOrderDirty = true;
                }
            }
        }
        /// <summary>
        /// 渲染顺序
        /// </summary>
        protected int _zOrder = 0;
        /// <summary>
        /// Moves the child to its zOrder position in the children list.
        /// </summary>
        public void resortChild(INode child)
        {
            // A node that is not in this list is left untouched. The scan runs from the end and
            // inserts after the last child whose zOrder is less than or equal to the moved
            // child's. For example, orders [0,2,2,5] with a child now at 2 stop at i = 2 and
            // insert at index 3, placing it after existing equals. If every child is greater,
            // index stays 0.
            if (_children.Remove(child) == false)
            {
                return;
            }
            int index = 0;
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                if (_children[i].zOrder <= child.zOrder)
                {
                    index = i + 1;
                    break;
                }
            }
            _children.Insert(index, child);
        }
        /// <summary>
        /// enabled
        /// </summary>
        public virtual bool visible
        {
            get { return _visible; }
            set
            {
                // Unchanged values return here, so handleVisibleChanged, its recursion into
                // children and the protocol flag run only on a real change.
                if (_visible == value)
                {
                    return;
                }
                _visible = value;
                handleVisibleChanged ();
                if (protocolExist)
                {
                    protocol.visibleDirty = true;
                }
            }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        protected bool _visible = true;
        /// <summary>
        /// 是否暂停(包括父节点)
        /// </summary>
        public bool paused
        {
            get
            {
                // True when this node's own flag is set or when any ancestor's paused getter is
                // true. Each ancestor's getter walks its own chain, so pausing one node pauses its
                // whole subtree without touching the children's flags.
                bool result = _paused;
                if (result == false)
                {
                    INode node = this;
                    while (true)
                    {
                        if (node.parentExist == false)
                        {
                            break;
                        }
                        node = node.parent;
                        if (node.paused == true)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }
            set
            {
                if (_paused == value)
                {
                    return;
                }
                // Only this node's flag is stored; descendants see the change through the getter's
                // ancestor walk.
                _paused = value;
            }
        }
        /// <summary>
        /// whether or not the node is paused
        /// </summary>
        protected bool _paused = false;
        /// <summary>
        /// position
        /// </summary>
        public virtual Vector3 position{
            get { return _position; }
            set
            {
                _position = value;
                // After onEnable clears _positionBegin, the first write goes straight to the
                // transform. Later writes only mark _positionDirty and are applied by
                // actualUpdate, or by fixedUpdate when a Rigidbody2D is attached.
                if (_positionBegin)
                {
                    _positionDirty = true;
                }
                else
                {
                    TransformSetter.setPosition(tf, value);
                }
                _positionBegin = true;
            }
        }
        /// <summary>
        /// 位置
        /// </summary>
        protected Vector3 _position = Vector3.zero;
        /// <summary>
        /// 是否可以启动cascade
        /// </summary>
        public virtual bool cascadeColorEnabled
        {
            get
            {
                return _cascadeColorEnabled;
            }
            set
            {
                // Turning cascading on immediately recombines this node's color with its parent's.
                // Turning it off leaves the displayed color as it was, because
                // cascadeColorIfNeeded returns at once.
                _cascadeColorEnabled = value;
                cascadeColorIfNeeded();
                if (protocolExist)
                {
                    protocol.cascadeColorEnabledDirty = true;
                }
            }
        }
        protected bool _cascadeColorEnabled = false;
        /// <summary>
        /// 能够以cascade打开
        /// </summary>
        public virtual bool cascadeOpacityEnabled
        {
            get{
                return _cascadeOpacityEnabled;
            }
            set{
                // Turning cascading on recomputes the displayed alpha for this node and all
                // descendants; turning it off keeps the last displayed alpha.
                _cascadeOpacityEnabled = value;
                cascadeOpacityIfNeeded();
                if (protocolExist)
                {
                    protocol.cascadeOpacityEnabledDirty = true;
                }
            }
        }
        protected bool _cascadeOpacityEnabled = false;
        /// <summary>
        /// 内容大小
        /// </summary>
        public virtual Vector2 contentSize { 
            get{
                return _contentSize;
            }
            set{
                // Equal sizes return early, so handleContentSizeChanged runs only on a real
                // change.
                if (_contentSize == value)
                {
                    return;
                }
                _contentSize = value;
                handleContentSizeChanged ();
            }
        }
        /// <summary>
        ///内容大小
        /// </summary>
        protected Vector2 _contentSize = Vector2.zero;
        /// <summary>
        /// 是否递归计算可见性
        /// </summary>
        protected bool _recursionVisible = false;
        /// <summary>
        /// 包围盒
        /// </summary>
        public Rect boundingBox{
            get;
        }
        /// <summary>
        /// 渲染器
        /// </summary>
        public Renderer render{
            get {
                return _render; }
            set{
                // renderExist is refreshed together with the reference. The opacity, zLayer,
                // visibility and sorting code test that flag before touching the renderer.
                _render = value;
                renderExist = _render != null;
            }
        }
        //渲染器
        private Renderer _render = null;
        /// <summary>
        /// 渲染器存在
        /// </summary>
        public bool renderExist;
        /// <summary>
        /// Unity3D 颜色
        /// </summary>
        public Color color{
            get{ return _color;}
            set{
                // 保留原有alpha值
                float opacity = _color.a;
                // 设置颜色并保持透明度
                _displayColor = _color = value;
                _displayColor.a = _color.a = opacity;
                cascadeColorIfNeeded ();
                if (protocolExist)
                {
                    protocol.colorDirty = true;
                }
            }
        }
        /// <summary>
        /// 显示颜色
        /// </summary>
        public Color displayColor{
            // This is the node's own color multiplied by the cascaded parent color, as computed by
            // updateDisplayedColor and updateDisplayedOpacity.
            get{return _displayColor;}
        }
        /// <summary>
        /// 染色
        /// </summary>
        protected Color _color = Color.white;
        /// <summary>
        /// 显示颜色
        /// </summary>
        protected Color _displayColor = Color.white;
        /// <summary>
        /// 锚点 (0,0)
        /// </summary>
        protected Vector2 _anchorPoint = Vector2.zero;
        /// <summary>
        /// 锚点
        /// </summary>
        public Vector2 anchorPoint
        {
            get { return _anchorPoint; }
            set
            {
                // Equal values return early, so handleAnchorPointChanged and the protocol flag
                // fire only on change.
                if (_anchorPoint == value)
                {
                    return;
                }
                _anchorPoint = value;
                handleAnchorPointChanged ();
                if (protocolExist)
                {
                    protocol.anchorPointDirty = true;
                }
            }
        }
        /// <summary>
        /// 速度
        /// </summary>
        public virtual Vector2 velocity { 
            get{
                return _velocity;
            }
            set{
                // The dirty flag is consumed only by fixedUpdate, and only when a Rigidbody2D is
                // attached; without one, setting velocity has no further effect in this class.
                if (_velocity == value)
                {
                    return;
                }
                _velocity = value;
                _velocityDirty = true;
            }
        }
        /// <summary>
        /// 速度
        /// </summary>
        protected Vector2 _velocity = Vector2.zero;
        #endregion

        #region Children Util

        /// <summary>
        /// 所有节点
        /// </summary>
        public IEnumerable<INode> childrenArray { 
            get { 
                // As an iterator, nothing runs until enumeration. An empty list yields nothing;
                // otherwise it walks _children.ToArray rather than _children itself.
                if (_children.Count == 0)
                {
                    yield break;
                }
                foreach (INode node in _children.ToArray)
                {
                    yield return node; 
                }
            } 
        }

        /// <summary>
        /// 孩子
        /// </summary>
        protected ExtendList<INode> _children = new ExtendList<INode>();

        /// <summary>
        /// 内嵌Rigidbody2D
        /// </summary>
        public Rigidbody2D attachBody
        {
            get { return _attachBody; }
            set
            {
                // While a body is set, fixedUpdate sends dirty position and velocity to it, and
                // actualUpdate stops writing position to the transform.
                _attachBody = value;
                attachBodyExist = _attachBody != null;
            }
        }
        private Rigidbody2D _attachBody = null;
        /// <summary>
        /// 刚体存在
        /// </summary>
        public bool attachBodyExist
        {
            get;
            set;
        }
        /// <summary>
        /// 可见
        /// </summary>
        protected bool _actualVisible = true;

        #endregion

        #region Node Create And Remove

        /// <summary>
        /// 初始化组件
        /// </summary>
        public void initialize()
        {
            // tf must be set before initializeProtocol and before onEnable, which writes through
            // TransformSetter; Awake calls this and Unity runs Awake before OnEnable.
            tf = this.gameObject.transform;
            initializeProtocol();
        }
        private bool _removeOver = false;
        /// <summary>
        /// 开始
        /// </summary>
        public virtual void onEnable()
        {
            // Clearing _removeOver lets remove() act again on a reused object. Clearing
            // _positionBegin makes the next position write go straight to the transform.
            _removeOver = false;
            _positionBegin = false;
            // reset 
            TransformSetter.setPosition(tf, Vector3.zero);
            TransformSetter.setScale(tf, new Vector3(1f, 1f));
            TransformSetter.setRotation(tf, 0f);
            updateParameterByTransform();
            // Runs last so the protocol sees the reset transform values.
            onEnableProtocol();
        }
        /// <summary>
        /// 取消活动时使用的方法
        /// </summary>
        public virtual void onDisable()
        {
            onDisableProtocol();
        }
        /// <summary>
        /// 被摧毁时执行的方法
        /// </summary>
        public virtual void onDestroy()
        {
            // The protocol link is cut before tf and render are cleared, and clearing them also
            // resets tfExist and renderExist.
            destoryProtocol();
            tf = null;
            render = null;
        }
        //处理translate位置bool值
        private bool _positionBegin = false;

        #endregion

        #region Node Setter

        /// <summary>
        /// opacity
        /// </summary>
        public void cascadeOpacityIfNeeded ()
        {
            if (_cascadeOpacityEnabled == false)
            {
                return;
            }
            // The parent's displayed alpha is used only if the parent cascades too; otherwise the
            // base is 1, so the node shows just its own _color.a.
            float parentOpacity = 1;
            if (parentExist == true && parent.cascadeOpacityEnabled == true)
            {
                parentOpacity = parent.displayColor.a;
            }
            updateDisplayedOpacity (parentOpacity);
        }

        public void updateDisplayedOpacity(float parentOpacity)
        {
            // Each child is rebased on this node's new displayed alpha whether or not the child
            // has cascading enabled. For example, _color.a 0.8 under 0.5 gives 0.4, and a child
            // with alpha 1 then shows 0.4.
            _displayColor.a = _color.a * parentOpacity;
            if (_children.Count > 0)
            {
                foreach (INode child in childrenArray)
                {
                    child.updateDisplayedOpacity(_displayColor.a);
                }
            }
            if (renderExist)
            {
                RendererSetter.setOpacity(render, _displayColor.a); 
            }
        }

        /// <summary>
        /// color
        /// </summary>
        public void cascadeColorIfNeeded()
        {
            if (_cascadeColorEnabled == false)
            {
                return;
            }
            // Mirrors cascadeOpacityIfNeeded for RGB: white is the neutral base when there is no
            // cascading parent.
            Color parentColor = Color.white;
            if (parentExist == true && parent.cascadeColorEnabled == true)
            {
                parentColor = parent.displayColor;
            }
            updateDisplayedColor (parentColor);
        }

        public void updateDisplayedColor(Color parentColor)
        {
            // Only RGB is multiplied; alpha is left to the opacity path. No renderer is updated
            // here.
            _displayColor.r = _color.r * parentColor.r;
            _displayColor.g = _color.g * parentColor.g;
            _displayColor.b = _color.b * parentColor.b;
            if (_children.Count > 0)
            {
                foreach (INode child in childrenArray)
                {
                    child.updateDisplayedColor (_displayColor);
                }
            }
        }
        /// <summary>
        /// z
        /// </summary>
        public virtual void handleZLayerChanged()
        {
        }
        /// <summary>
        /// handleVisibleChanged
        /// </summary>
        public virtual void handleVisibleChanged()
        {
            // Without a renderer or _recursionVisible, the effective visibility is just the node's
            // own flag. Otherwise the node is effectively visible only if it and every ancestor
            // have visible set; each step reads an ancestor's own flag, and the loop keeps
            // climbing.
            _actualVisible = _visible;
            if (renderExist || _recursionVisible)
            {
                bool visible = _visible; 
                if (visible)
                {
                    INode node = this;
                    while (true)
                    {
                        if (node.parentExist == false)
                        {
                            break;
                        }
                        node = node.parent;
                        if (node.visible == false)
                        {
                            visible = false;
                            break;
                        }
                    }
                }
                _actualVisible = visible;
                if (renderExist)
                {
                    render.enabled = _actualVisible;
                }
            }
            // Each child recomputes its own effective visibility, so descendant renderers follow a
            // parent being shown or hidden even when their own flags are unchanged.
            if (_children.Count > 0)
            {
                foreach (INode child in childrenArray)
                {
                    child.handleVisibleChanged();
                }
            }
        }
        /// <summary>
        /// 内容大小改变
        /// </summary>
        public virtual void handleContentSizeChanged()
        {
        }
        /// <summary>
        /// 处理颜色改变染色
        /// </summary>
        public virtual void handleColorChanged()
        {
        }
        /// <summary>
        /// 锚点改变
        /// </summary>
        public virtual void handleAnchorPointChanged()
        {
        }

        #endregion

        #region Tree Controll

        /// <summary>
        /// 添加孩子
        /// </summary>
        public void addChild (INode child)
        {
            // The defaults are this node's layer, the child's current zOrder and the child's
            // current title.
            addChild(child, zLayer, child.zOrder);
        }
        /// <summary>
        /// 添加孩子
        /// </summary>
        public void addChild (INode child, int z)
        {
            addChild(child, zLayer, z);
        }
        /// <summary>
        /// 添加孩子
        /// </summary>
        public void addChild (INode child, string layer, int z)
        {
            addChild(child, layer, z, child.title);
        }

        public void addChild (INode child, int z, string name)
        {
            addChild (child, zLayer, z, name);
        }
        /// <summary>
        /// 添加孩子
        /// 插入位置取决于zOrder
        /// </summary>
        public void addChild (INode child, string layer, int z, string name)
        {
            // With worldPositionStays false, the child keeps its local position, scale and
            // rotation under the new parent.
            child.tf.SetParent (tf, false);
            child.title = name;
            child.zLayer = layer;
            // zOrder is set before parent: the zOrder setter relinks against the old parent, if
            // any, and then the parent setter moves the run so it follows this node's
            // lower-ordered children. The child is not yet in _children, so that scan does not see
            // it.
            child.zOrder = z;
            child.parent = this;
            int index = 0;
            // The same rule as resortChild: insert after the last child with zOrder less than or
            // equal to the new child's, so equal orders keep insertion order.
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                INode node = _children [i];
                if (node.zOrder <= child.zOrder)
                {
                    index = i + 1;
                    break;
                }
            }
            _children.Insert (index, child);
            // Both callbacks recurse through the child's own subtree.
            child.onEnter ();
            child.onEnterTransitionDidFinish ();
        }

        public void remove()
        {
            // The guard makes repeated calls, for example from cleanup recursion followed by
            // removeFromParent, act only once until onEnable clears it.
            if (_removeOver)
            {
                return;
            }
            _removeOver = true;
            // Title, opacity and visibility are reset before the GameObject is handed to
            // TrashMan.despawn, so a reused object starts with default values. opacity goes
            // through its setter, which returns early if the displayed alpha is already 1.
            title = null;
            opacity = 1;
            visible = true;
            _actualVisible = true;
            _recursionVisible = false;
            if (renderExist)
            {
                render.enabled = true;
            }
            INodeAction.stopAllActions(this);
            TrashMan.despawn(gameObject);
        }
        /// <summary>
        /// 从父节点移除并清除 <see cref="CCNode.removeFromParentAndCleanup"/> removeFromParentAndCleanup(true)
        /// </summary>
        public virtual void removeFromParent()
        {
            removeFromParentAndCleanup(true);
        }
        /// <summary>
        /// 从父节点移除
        /// </summary>
        public void removeFromParentAndCleanup(bool cleanup)
        {
            // A node without a parent removes all its children with cleanup and then itself. A
            // node with a parent is detached by that parent; with cleanup false it is detached
            // without remove(), so its GameObject is not despawned.
            if (parentExist == false)
            {
                removeAllChildren();
                remove();
                return;
            }
            parent.removeChild(this, cleanup);
        }
        /// <summary>
        /// 从父母清除父级提取子节点 <see cref="removeFromParentAndCleanup"/>
        /// </summary>
        public void removeChild(INode child)
        {
            removeChild(child, true);
        }
        ///清除父级提取子节点并使用清除 <see cref="removeFromParentAndCleanup"/>
        public void removeChild(INode child, bool cleanup)
        {
            // A null child is ignored. Any other node goes to detachChild even if it is not in
            // this list.
            if (child == null)
            {
                return;
            }
            detachChild(child, cleanup);
        }
        /// 子级提取按名称指定的节点 <see cref="removeChildByName(string name, bool cleanup)"/>
        public void removeChildByName(string name)
        {
            removeChildByName(name, true);
        }
        /// <summary>
        /// 移除通过名称指定的子节点
        /// </summary>
        public void removeChildByName(string name, bool cleanup)
        {
            // Only direct children are searched, by title hash.
            INode node = getChild(name);
            if (node == null)
            {
                Debug.Log("cocos2d: removeChildByName: child not found!");
            }
            else
            {
                removeChild(node, cleanup);
            }
        }
        /// <summary>
        /// 移除所有子节点 <see cref="removeAllChildrenWithCleanup"/>
        /// </summary>
        public void removeAllChildren()
        {
            removeAllChildrenWithCleanup(true);
        }
        /// <summary>
        /// 移除所有子节点
        /// </summary>
        public void removeAllChildrenWithCleanup(bool cleanup)
        {
            if (_children.Count == 0)
            {
                return;
            }
            // Each child receives exit callbacks, optionally cleanup (which despawns its subtree),
            // and then loses its parent, which unlinks it from the sorting list. The list is
            // cleared once at the end.
            foreach (INode node in childrenArray)
            {
                node.onExitTransitionDidStart();
                node.onExit();
                if (cleanup)
                {
                    node.cleanup();
                }
                node.parent = null;
            }
            _children.Clear();
        }
        /// <summary>
        /// 从父节点分离孩子
        /// </summary>
        public void detachChild(INode child, bool doCleanup)
        {
            //被分离后*触发退出
            child.onExitTransitionDidStart();
            // onExitTransitionDidStart has already run; onExit follows, then optional cleanup,
            // before the parent link is dropped.
            child.onExit();
            if (doCleanup)
            {
                child.cleanup();
            }
            child.parent = null;
            // This drops every child whose parent link is now null, not only the one passed in.
            _children.RemoveAll(x => x.parentExist == false);
        }
        void INode.cleanup()
        {
            // Children are cleaned depth-first and the list is cleared. Then this node drops its
            // own parent, which unlinks it from the sorting list, and despawns. It stays in its
            // former parent's list until that parent removes it, as detachChild and
            // removeAllChildrenWithCleanup do.
            if (_children.Count > 0)
            {
                foreach (INode child in childrenArray)
                {
                    child.cleanup();
                }
                _children.Clear();
            }
            parent = null;
            remove();
        }

        /// <summary>
        /// 通过名称获取子项
        ///递归搜索
        /// </summary>
        INode INode.getChildByName(string name, INode root)
        {
            // root is skipped so a search started at a node never returns that node. The search is
            // depth-first in child order, and the first match wins.
            if (root != this && StringConvert.equals(title, name))
            {
                return this;
            }
            if (_children.Count == 0)
            {
                return null;
            }
            foreach (INode child in childrenArray)
            {
                INode node = child.getChildByName(name, root);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// 通过名称哈希值获取子项
        /// 递归搜索
        /// </summary>
        INode INode.getChildByHash(int nameHashCode, INode root)
        {
            // Same walk as getChildByName, but it compares the cached titleHashCode instead of the
            // title string.
            if (root != this && titleHashCode == nameHashCode)
            {
                return this;
            }
            if (_children.Count == 0)
            {
                return null;
            }
            foreach (INode child in childrenArray)
            {
                INode node = child.getChildByHash(nameHashCode, root);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// 通过名称哈希值获取子项
        /// 递归搜索
        /// </summary>
        public INode getChild(string name, bool isRecursive = false)
        {
            // name must not be null, because its hash is taken directly.
            return ((INode)this).getChild(name.GetHashCode(), isRecursive);
        }

        INode INode.getChild(int nameHashCode, bool isRecursive)
        {
            // A recursive search covers all descendants depth-first. Otherwise only direct
            // children are checked, in zOrder order.
            if (isRecursive)
            {
                return ((INode)this).getChildByHash(nameHashCode, this);
            }
            if (_children.Count == 0)
            {
                return null;
            }
            foreach (INode child in childrenArray)
            {
                if (child.titleHashCode == nameHashCode)
                {
                    return child;
                }
            }
            return null;
        }
        #endregion

        #region Transform

        /// <summary>
        /// convert
        /// </summary>
        public Vector3 convertToNodeSpace (float x, float y)
        {
            // The float overloads build a Vector3 with z = 0.
            return convertToNodeSpace(new Vector3(x, y));
        }

        public Vector3 convertToNodeSpace(Vector3 vector)
        {
            return TransformConvert.convertToNodeSpace(tf, vector);
        }
        /// <summary>
        /// 节点空间转换到世界空间
        /// </summary>
        public Vector3 convertToWorldSpace (float x, float y)
        {
            return convertToWorldSpace(new Vector3(x, y));
        }

        public Vector3 convertToWorldSpace (Vector3 vector)
        {
            return TransformConvert.convertToWorldSpace(tf, vector);
        }

        /// <summary>
        /// 获取子数
        /// </summary>
        public int childrenCount
        {
            get
            {
                // Counts all descendants, not just direct children. Two children where one has
                // three descendants give 2 + 3 = 5. getSortingList relies on this to find the end
                // of the node's run.
                int count = _children.Count;
                if (count == 0)
                {
                    return count;
                }
                foreach (INode child in childrenArray)
                {
                    count += child.childrenCount;
                }
                return count;
            }
        }

        #endregion

        #region Sorting List

        /// <summary>
        /// 子类对象添加到所有列表中
        /// </summary>
        public void addSortingList()
        {
            if (parentExist == false)
            {
                return;
            }
            // bi is this node and ei is the last entry of its subtree's run. The run must already
            // be cut out of any surrounding list, as the parent and zOrder setters ensure by
            // calling removeSortingList first.
            INode bi = null;
            INode ei = null;
            getSortingList(out bi, out ei);
            INode prevNode = null;
            INode self = this;
            // Finds the last sibling, other than this node, whose zOrder is less than or equal to
            // this node's. For example, siblings A(0) and C(2) with this node at 1 stop at C, so
            // prevNode is A.
            foreach (INode child in parent.childrenArray)
            {
                if (child == self)
                {
                    continue;
                }
                if (child.zOrder > _zOrder)
                {
                    break;
                }
                prevNode = child;
            }
            INode prevNextNode = null;
            INode nextPrevNode = null;
            // With no such sibling, the run goes directly after the parent. Otherwise it goes
            // after the end of prevNode's run, so the sibling's descendants stay ahead of this
            // node.
            if (prevNode == null)
            {
                prevNode = parent;
                prevNextNode = prevNode;
                nextPrevNode = prevNode.next;
            }
            else
            {
                INode prevNodeBI = null;
                INode prevNodeEI = null;
                prevNode.getSortingList(out prevNodeBI, out prevNodeEI);
                prevNextNode = prevNodeEI;
                nextPrevNode = prevNodeEI.next;
            }
            // The four links splice the run bi..ei between prevNextNode and its former next. The
            // internal links of the subtree are left as they are.
            if (prevNextNode != null)
            {
                prevNextNode.next = bi;
            }
            if (bi != null)
            {
                bi.prev = prevNextNode;
            }
            if (nextPrevNode != null)
            {
                nextPrevNode.prev = ei;
            }
            if (ei != null)
            {
                ei.next = nextPrevNode;
            }
            // The Director is told the order changed; updateSortingList renumbers renderers one
            // sortingOrder at a time.
            SingletonData<Director>.Instance.zOrderDirty = true;
        }

        /// <summary>
        /// 从所有列表中移除子项
        /// </summary>
        public void removeSortingList()
        {
            if (parentExist == false)
            {
                return;
            }
            INode bi = null;
            INode ei = null;
            getSortingList(out bi, out ei);
            // The nodes on either side of the run are joined, and the run's outer links are
            // nulled. Its internal links stay, so the subtree can be relinked as one block.
            INode prevNode = bi == null ? null : bi.prev;
            INode nextNode = ei == null ? null : ei.next;
            if (prevNode != null)
            {
                prevNode.next = nextNode;
            }
            if (nextNode != null)
            {
                nextNode.prev = prevNode;
            }
            if (bi != null)
            {
                bi.prev = null;
            }
            if (ei != null)
            {
                ei.next = null;
            }
            SingletonData<Director>.Instance.zOrderDirty = true;
        }

        /// <summary>
        /// 获取自身及所有子节点在排序列表中的首尾节点
        /// </summary>
        public void getSortingList(out INode bi, out INode ei)
        {
            bi = null;
            ei = null;
            // Walks next childrenCount times from this node. A leaf gives count 1, so bi = ei =
            // this; with two descendants ei is this.next.next. The result is right only while the
            // subtree is contiguous in the list, and ei is null if the list ends early.
            int count = childrenCount + 1;
            INode node = this;
            for (int i = 0; i < count; i++)
            {
                if (i == 0)
                {
                    bi = node;
                }
                if (i == count - 1)
                {
                    ei = node;
                }
                if (node != null)
                {
                    node = node.next;
                }
            }
        }

        /// <summary>
        /// 更新所有列表
        /// </summary>
        public virtual void updateSortingList(ref int sortingOrder)
        {
            // Only nodes with a renderer take a number. Starting at 5, this renderer gets 5 and
            // the caller continues at 6, while renderless nodes leave the counter unchanged.
            if (renderExist)
            {
                render.sortingOrder = sortingOrder;
                sortingOrder = sortingOrder + 1;
            }
        }

        #endregion

        #region Event Handle

        /// <summary>
        /// 进入时的回调方法(包括子)
        /// </summary>
        public virtual void onEnter()
        {
            // The base version only forwards to children, so an override that skips base stops the
            // callback from reaching descendants. The same holds for the three callbacks below.
            if (_children.Count == 0)
            {
                return;
            }
            foreach (INode child in childrenArray)
            {
                child.onEnter();
            }
        }

        /// <summary>
        /// 进入过渡完成时的回调方法(包括子)
        /// </summary>
        public virtual void onEnterTransitionDidFinish()
        {
            if (_children.Count == 0)
            {
                return;
            }
            foreach (INode child in childrenArray)
            {
                child.onEnterTransitionDidFinish();
            }
        }

        /// <summary>
        /// 退出过渡开始时的回调方法(包括子)
        /// </summary>
        public virtual void onExitTransitionDidStart()
        {
            if (_children.Count == 0)
            {
                return;
            }
            foreach (INode child in childrenArray)
            {
                child.onExitTransitionDidStart();
            }
        }

        /// <summary>
        /// 退出时的回调方法(包括子)
        /// </summary>
        public virtual void onExit()
        {
            if (_children.Count == 0)
            {
                return;
            }
            foreach (INode child in childrenArray)
            {
                child.onExit();
            }
        }

        public float ScaleX
        {
            set
            {
                // Writes the transform at once and clears the dirty flag, and it does not raise
                // the protocol flag that scaleX sets.
                _scaleX = value;
                _scaleXDirty = false;
                TransformSetter.setScaleX(tf, value);
            }
        }


        #endregion

        #region INodeProtocol

        /// <summary>
        /// 网络协议
        /// </summary>
        public INodeProtocol protocol{get;set;}
        /// <summary>
        /// protocolExist
        /// </summary>
        public bool protocolExist;
        /// <summary>
        /// 操作模式
        /// </summary>
        private OperateMode _operatoMode;

        public virtual void initializeProtocol()
        {
            // The mode is read once here. Only Operator and Observer modes get a protocol, fetched
            // by runtime type name so subclasses get their own. In any other mode protocolExist
            // stays false and every protocol flag write is skipped.
            _operatoMode = SingletonData<Director>.Instance.operateMode;
            if (_operatoMode == OperateMode.Operator || _operatoMode == OperateMode.Observer)
            {
                protocol = SingletonData<ProtocolUtils>.Instance.getINodeProtocol(GetType().Name);
                protocol.node = this;
                protocolExist = true;
            }
        }

        /// <summary>
        /// 　触发活动发送相应的信息
        /// </summary>
        public virtual void onEnableProtocol()
        {
            if (_operatoMode == OperateMode.Operator)
            {
                // The protocol's onEnable is sent only in Operator mode while the network utility
                // status is Stay.
                if (SingletonData<PhotonUtils>.Instance.status == PhotonUtilsStatus.Stay && protocolExist)
                {
                    protocol.onEnable(0);
                }
            }
            // Cleared so the first observed position after enabling snaps instead of being queued.
            _observerPosition = false;
        }

        /// <summary>
        /// 失活时的协议处理
        /// </summary>
        public virtual void onDisableProtocol()
        {
            if (protocolExist)
            {
                protocol.onDisable();
            }
            // Clears queued observer moves so a reused node does not replay old movement.
            _observerPositions.Clear();
        }

        /// <summary>
        /// 摧毁各种协议
        /// </summary>
        public virtual void destoryProtocol()
        {
            if (protocolExist)
            {
                // The back-reference on the protocol is cleared first, and protocolExist is turned
                // off so setters stop flagging it.
                protocol.node = null;
                protocol = null;
                protocolExist = false;
            }
        }

        #region OperateMode observer variate parameter

        /// <summary>
        /// observer是否进入
        /// </summary>
        private bool _observerPosition = false;
        /// <summary>
        /// observerPosition参数数组
        /// </summary>
        private ExtendList<ObserverPosition> _observerPositions = new ExtendList<ObserverPosition>();

        /// <summary>
        ///observer更新
        /// </summary>
        public void observerUpdate(float dt)
        {
            if (_observerPositions.Count == 0)
            {
                return;
            }
            // dt is spent across queued segments in order. Each segment moves position by its
            // offset times the fraction of its delay used. For a segment with delay 0.1,
            // currentDelay 0.1 and offset (1,0,0), dt 0.05 moves it by (0.5,0,0) and leaves 0.05.
            // A next dt of 0.08 finishes it and carries 0.03 into the following segment.
            float last = dt;
            bool needClear = false;
            foreach (ObserverPosition observerPosition in _observerPositions.ToArray)
            {
                float allot = Mathf.Min(observerPosition.currentDelay, last);
                // Moves go through the position setter, so they reach the transform or body
                // through the dirty-flag path.
                position += (allot / observerPosition.delay) * observerPosition.offset;
                observerPosition.currentDelay -= allot;
                last -= allot;
                if (FloatConvert.isZero(observerPosition.currentDelay))
                {
                    needClear = true;
                }
                if (FloatConvert.isZero(last))
                {
                    break;
                }
            }
            // Finished segments are removed after the loop rather than during it.
            if (needClear)
            {
                _observerPositions.RemoveAll(x => FloatConvert.isZero(x.currentDelay));
            }
        }

        /// <summary>
        /// observerTransform
        /// </summary>
        public void observerTransform(Vector3 position)
        {
            // protocol is read without a protocolExist check, so this must only be called when a
            // protocol is set.
            if (protocol.needUpdate == false)
            {
                return;
            }
            if (_observerPosition == true)
            {
                // Each new sample is queued with its offset from the previous queued target, or
                // from the current position if the queue is empty. With the node at (0,0,0), a
                // sample at (2,0,0) queues (2,0,0), and a following (3,0,0) queues (1,0,0).
                Vector3 last = this.position;
                if (_observerPositions.Count > 0)
                {
                    last = _observerPositions[_observerPositions.Count - 1].position;
                }
                _observerPositions.Add(new ObserverPosition(position, position - last));
            }
            else
            {
                // The first sample after enabling jumps straight to the received position.
                this.position = position;
                _observerPosition = true;
            }
        }

        #endregion

        #endregion

        #region Update

        /// <summary>
        /// 从Transform更新参数
        /// </summary>
        private void updateParameterByTransform(bool relyDirty = false)
        {
            if (tfExist == false)
            {
                return;
            }
            // With relyDirty, values with pending writes are kept so the transform cannot undo
            // them before actualUpdate. Without it, as in onEnable, all cached values are
            // overwritten. Velocity is never read back.
            if (relyDirty)
            {
                if (_positionDirty == false)
                {
                    _position = TransformGetter.getPosition(tf);
                }
                Vector3 scale = TransformGetter.getScale(tf);
                if (_scaleXDirty == false)
                {
                    _scaleX = scale.x;
                }
                if (_scaleYDirty == false)
                {
                    _scaleY = scale.y;
                }
                if (_rotationDirty == false)
                {
                    _rotation = TransformGetter.getRotation(tf);
                }
            }
            else
            {
                _position = TransformGetter.getPosition(tf);
                Vector3 scale = TransformGetter.getScale(tf);
                _scaleX = scale.x;
                _scaleY = scale.y;
                _rotation = TransformGetter.getRotation(tf);
            }
        }

        /// <summary>
        /// position是否校对
        /// </summary>
        protected bool _positionDirty = false;
        /// <summary>
        /// _velocity是否校对
        /// </summary>
        protected bool _velocityDirty = false;
        /// <summary>
        /// scaleX是否校对
        /// </summary>
        protected bool _scaleXDirty = false;
        /// <summary>
        /// scaleY是否校对
        /// </summary>
        protected bool _scaleYDirty = false;
        /// <summary>
        /// rotation是否校对
        /// </summary>
        protected bool _rotationDirty = false;

        public void iterateActualUpdate(float dt)
        {
            actualUpdate(dt);
        }

        public void actualUpdate(float dt)
        {
            // Position is written here only when no Rigidbody2D is attached; otherwise fixedUpdate
            // moves the body. Each flag is cleared after writing, so beginUpdate reads these
            // values back from the transform again.
            if (_positionDirty == true && attachBodyExist == false)
            {
                TransformSetter.setPosition(tf, _position);
                _positionDirty = false;
            }
            if (_scaleXDirty == true)
            {
                TransformSetter.setScaleX(tf, _scaleX);
                _scaleXDirty = false;
            }
            if (_scaleYDirty == true)
            {
                TransformSetter.setScaleY(tf, _scaleY);
                _scaleYDirty = false;
            }
            if (_rotationDirty == true)
            {
                TransformSetter.setRotation(tf, _rotation);
                _rotationDirty = false;
            }
        }

        public void iterateBeginUpdate(float dt)
        {
            // Each iterate method forwards to its virtual counterpart; in this class, only
            // LateUpdate calls one of them from Unity.
            beginUpdate(dt);
        }


        public void iterateUpdate(float dt)
        {
            update(dt);
        }

        public void iterateMidUpdate (float dt)
        {
            midUpdate(dt);
        }

        public void iterateFixedUpdate(float dt)
        {
            fixedUpdate(dt);
        }

        public void iterateLateUpdate(float dt)
        {
            lateUpdate(dt);
        }
        /// <summary>
        /// beginUpdate
        /// </summary>
        public virtual void beginUpdate(float dt)
        {
            // Refreshes non-dirty cached values from the transform so code running later in the
            // frame sees external changes.
            updateParameterByTransform(true);
        }
        /// <summary>
        /// update
        /// </summary>
        public virtual void update(float dt)
        {
        }
        /// <summary>
        /// midUpdate
        /// </summary>
        public virtual void midUpdate(float dt)
        {
        }

        /// <summary>
        /// fixedUpdate
        /// </summary>
        public virtual void fixedUpdate(float dt)
        {
            // A body takes world-space values: the local _position is converted through the
            // parent, and velocity is rotated and scaled by the parent's TransformVector. A parent
            // must be set whenever a body is attached and either flag is dirty.
            if (_positionDirty == true && attachBodyExist == true)
            {
                attachBody.position = parent.convertToWorldSpace(_position);
                _positionDirty = false;
            }
            if (_velocityDirty == true && attachBodyExist == true)
            {
                attachBody.velocity = parent.tf.TransformVector(_velocity);
                _velocityDirty = false;
            }
        }
        /// <summary>
        /// lateUpdate
        /// </summary>
        public virtual void lateUpdate(float dt)
        {
        }
        #endregion

        #region Util

        public static CCNode node(string name = "Node")
        {
            // The non-generic form creates from a prefab lookup by name, while the generic form
            // creates a new object with component T.
            return GameObjectCreate.createByPrefab<CCNode>(name, null);
        }

        public static T node<T>(string name = "Node") where T :CCNode
        {
            return GameObjectCreate.create<T>(name);
        }

        #endregion

        #region Async Method

        /// <summary>
        /// Awake
        /// </summary>
        protected virtual void Awake()
        {
            // Subclasses that override Awake must call base so that tf and the protocol are set up
            // before OnEnable.
            initialize();
        }
        /// <summary>
        /// onEnable
        /// </summary>
        void OnEnable()
        {
            onEnable();
        }
        /// <summary>
        /// Start
        /// </summary>
        protected virtual void Start()
        {
        }
        /// <summary>
        /// late update
        /// </summary>
        void LateUpdate()
        {
            // Per-frame lateUpdate uses Unity's frame delta.
            iterateLateUpdate(Time.deltaTime);
        }
        /// <summary>
        /// onDisable
        /// </summary>
        void OnDisable()
        {
            onDisable();
        }
        /// <summary>
        /// onDestroy
        /// </summary>
        void OnDestroy()
        {
            onDestroy();
        }
        #endregion
    }
}
