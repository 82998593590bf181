/*
 * Declares the node contract of the battle scene. Each node wraps a GameObject and a Transform,
 * links to a parent and to prev and next nodes, and carries display properties. It manages
 * children by name or name hash, converts between spaces, and receives enter and exit callbacks
 * and several per-frame iterate passes with a delta. INode extends INodeSetter, so every node also
 * takes the cascade and change handlers declared there.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of the battle scene graph (GamePlay.CCNode and Spine.Unity.SkeletonAnimation).
/// </summary>
public interface INode : INodeSetter
{
    GameObject go { get; }
    UnityEngine.Transform tf { get; }
    INode parent { get; set; }
    INode prev { get; set; }
    INode next { get; set; }
    bool parentExist { get; set; }
    float scaleX { get; set; }
    float scaleY { get; set; }
    float rotation { get; set; }
    float opacity { get; set; }
    string title { get; set; }
    int titleHashCode { get; }
    string zLayer { get; set; }
    int zOrder { get; set; }
    bool visible { get; set; }
    bool paused { get; set; }
    Vector3 position { get; set; }
    bool cascadeColorEnabled { get; set; }
    bool cascadeOpacityEnabled { get; set; }
    Vector2 contentSize { get; set; }
    Rect boundingBox { get; }
    Color color { get; set; }
    Color displayColor { get; }
    Vector2 anchorPoint { get; set; }
    IEnumerable<INode> childrenArray { get; }
    int childrenCount { get; }
    INodeProtocol protocol { get; set; }

    void addChild(INode child);
    void addChild(INode child, int floor);
    void addChild(INode child, int floor, string name);
    void resortChild(INode child);
    void removeFromParent();
    void removeChild(INode child, bool cleanup);
    void cleanup();
    INode getChildByName(string name, INode root);
    INode getChildByHash(int nameHashCode, INode root);
    /// <summary>
    /// Only this overload gives isRecursive a default of false; the hash overload needs the flag
    /// passed.
    /// </summary>
    INode getChild(string name, bool isRecursive = false);
    INode getChild(int nameHashCode, bool isRecursive);
    Vector3 convertToNodeSpace(float x, float y);
    Vector3 convertToNodeSpace(Vector3 vector);
    Vector3 convertToWorldSpace(Vector3 vector);
    /// <summary>
    /// Both are out parameters, so an implementation must assign bi and ei on every return path.
    /// </summary>
    void getSortingList(out INode bi, out INode ei);
    /// <summary>
    /// sortingOrder is passed by ref, so an implementation can hand a changed value back to its
    /// caller.
    /// </summary>
    void updateSortingList(ref int sortingOrder);
    void onEnter();
    void onEnterTransitionDidFinish();
    void onExitTransitionDidStart();
    void onExit();
    void observerUpdate(float dt);
    void observerTransform(Vector3 position);
    void iterateActualUpdate(float dt);
    void iterateBeginUpdate(float dt);
    void iterateUpdate(float dt);
    void iterateMidUpdate(float dt);
    void iterateFixedUpdate(float dt);
}

/// <summary>
/// The setters' side of a node: how opacity, colour, layer, visibility, size and anchor changes
/// reach it and its children.
/// </summary>
public interface INodeSetter
{
    void cascadeOpacityIfNeeded();
    /// <summary>
    /// Both updateDisplayed methods take the parent's value as an argument, while INode gives
    /// displayColor only a getter.
    /// </summary>
    void updateDisplayedOpacity(float parentOpacity);
    void cascadeColorIfNeeded();
    void updateDisplayedColor(Color parentColor);
    void handleZLayerChanged();
    void handleVisibleChanged();
    void handleContentSizeChanged();
    void handleColorChanged();
    void handleAnchorPointChanged();
}
