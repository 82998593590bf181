/*
 * Builds and tears down the scenery for one background and area pair in a battle scene. change
 * reads the CloseSpace entry for the background id and preloads its spine data. It then creates an
 * empty node for each map entry whose parent is found, in ascending order value, positioned and
 * scaled for the device aspect. Finally it instantiates a config-named SpaceExtraNode subclass
 * that receives those nodes. baseNode and baseScene must be set before change; update and
 * timeScale are passed on to the extra node, and clean removes everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QuavoLin;

namespace GamePlay
{
	// 游戏空间配置类
	public class SpaceNode
	{
		private Dictionary<string, object> _closeSpaceConfig;
		
		private BaseNode _baseNode;
		public BaseScene baseScene;
		
		private List<INode> _nodes;
		public Vector3 point;
		
		private float _timeScale;
		private int _bgId;
		private int _areaId;		
		
		private SpaceExtraNode _extraNode;

	    public SpaceNode()
	    {
	        // The default anchor is half the origin width horizontally, at y 0.
	        this.point = new Vector3(Space.OriginSize.x * 0.5f, 0);
			this._nodes = new List<INode>();
			this._bgId = 0;
			this._timeScale = 1;

			this._closeSpaceConfig = SingletonData<DataUtils>.Instance.getDictionaryData("CloseSpace");
	    }

		public BaseNode baseNode
		{
	        get
			{
				return this._baseNode;
			}
	        set
			{
				this._baseNode = value;
			}
		}
	    public float timeScale
		{
	        get
			{
				return this._timeScale;
			}
	        set
			{
				this._timeScale = value;
	            // An existing extra node follows the new scale at once; one created later receives
	            // it in change.
	            if (this._extraNode != null)
				{
	                this._extraNode.timeScale = this._timeScale;
				}
			}
		}
	    public float speed
		{
	        get
			{
				// Reads 0 while no extra node exists.
				return this._extraNode == null ? 0 : this._extraNode.speed;
			}
		}
		public SpaceExtraNode extraNode
		{
	        get
			{
				return this._extraNode;
			}
		}
	    
	    ~SpaceNode()
	    {
	        this._extraNode = null;
	        this._nodes.Clear();
	        this._closeSpaceConfig = null;
	    }
	    
	    // 切换背景节点
	    public void change(int bgId, int areaId)
	    {
			// _areaId is only compared here and never read elsewhere in this class, so on a fresh
			// instance change(0, 0) returns without building anything.
			if (this._bgId == bgId && this._areaId == areaId)
			{
				return;
			}
			
	        // Old nodes and the old extra node are removed before the ids are overwritten.
	        this.clean();
	        
	        this._bgId = bgId;
			this._areaId = areaId;

			Dictionary<string, object> closeSpaceData = this._closeSpaceConfig.dictionaryValue<string, object>(ObjectConvert.toString(this._bgId), null);

			BattleScene battleScene = (BattleScene)this.baseScene;
	        List<object> spines = closeSpaceData.listValue<string, object>("spines", null);
	        battleScene.cacheMgr.addSpineData(spines, 0.5f);
			
			List<object> mapData = ListConvert.copy<object>(closeSpaceData.listValue<string, object>("map", null));
			// Sorting ascending by order means lower order entries are added to their parents
			// first.
			mapData.Sort((x, y) =>
						{
							Dictionary<string, object> xDict = x.toDictionary();
							Dictionary<string, object> yDict = y.toDictionary();
							return xDict.intValue<string, object>("order").CompareTo(yDict.intValue<string, object>("order"));
						});
			
			Vector2 rectSize = SingletonData<Director>.Instance.viewSize;
			Vector2 originSize = Space.OriginSize;
			// Converts the view height into origin-width units; for example, a 1920x1080 view with
			// an origin width of 1136 gives 1080 * 1136 / 1920 = 639.
			float rectHeight = rectSize.y * originSize.x / rectSize.x;

	        float scale = 1;
	        Vector3 point = this.point;
	        float originHeight = 528f;
	        if (closeSpaceData.stringValue<string, object>("adaptDevice") == "center")
	        {
	            // With rectHeight 639, (528 - 639) * 0.5 = -55.5, so the anchor's y rises by 55.5.
	            point = new Vector3(point.x, point.y - (originHeight - rectHeight) * 0.5f);
	        }
	        else if (closeSpaceData.stringValue<string, object>("adaptDevice") == "scale")
	        {
		        // With rectHeight 639 the scale is about 1.21; with 480 it is about 0.909, which
		        // is then raised by 10% to about 1.0.
		        scale = rectHeight / originHeight;
		        if (scale < 1)
		        {
					scale *= 1.1f;
				}
			}
	        
	        // The three standard parents are looked up once, while any other parent name is looked
	        // up per entry.
	        INode bsn = this.baseNode.getChild(ShowTag.BattleSpaceBackgroundNode);
	        INode bsgbn = this.baseNode.getChild(ShowTag.BattleSpaceGroundBackNode);
	        INode bsgfn = this.baseNode.getChild(ShowTag.BattleSpaceGroundForeNode);
			
	        foreach (Dictionary<string, object> mapNodeDict in mapData)
			{
	            int zOrder = mapNodeDict.intValue<string, object>("zOrder");
	            string name = mapNodeDict.stringValue<string, object>("name");
	            string parent = mapNodeDict.stringValue<string, object>("parent");
				
				INode parentNode = null;
				if (parent == ShowTag.BattleSpaceBackgroundNode)
				{
					parentNode = bsn;
				}
				else if (parent == ShowTag.BattleSpaceGroundBackNode)
				{
					parentNode = bsgbn;
				}
				else if (parent == ShowTag.BattleSpaceGroundForeNode)
				{
					parentNode = bsgfn;
				}
				else
				{
					parentNode = baseNode.getChild(parent);
				}
				
	            // Entries whose parent cannot be found are skipped, so _nodes can hold fewer nodes
	            // than the map has entries.
	            if (parentNode == null)
				{
					continue;
				}
				
				// Every created node gets the same adjusted point and scale.
				CCNode node = CCNode.node("Node");
	            parentNode.addChild(node, zOrder, name);
	            node.position = point;
				
				this._nodes.Add(node);
				node.scale = scale;
			}

	        Dictionary<string, object> extraNodeConfig = closeSpaceData.dictionaryValue<string, object>("extraNode");
	        // Without a configured class the name falls back on the background id, for example
	        // bgId 3 gives "Space3ExtraNode".
	        string className = extraNodeConfig.stringValue<string, object>("class") ?? String.Format("Space{0}ExtraNode", this._bgId);
	        Type type = DataUtils.getType(GamePlayCommon.getClassName(className));
	        // When the type cannot be resolved, no extra node exists, so speed reads 0 and update
	        // does nothing.
	        if (type != null)
	        {
				this._extraNode = SingletonData<DataUtils>.Instance.getActivator<SpaceExtraNode>(type);
	            this._extraNode.baseNode = this.baseNode;
	            this._extraNode.point = point;
	            this._extraNode.timeScale = this.timeScale;
	            this._extraNode.bgId = this._bgId;
				
	            this._extraNode.config = extraNodeConfig;
	            this._extraNode.parentNodes = this._nodes;
	            this._extraNode.create();
			}
		}
	    
	    // 清理节点
	    public void clean(bool cleanup = false)
	    {
	        // Passing true also drops baseNode and baseScene, which must be set again before the
	        // next change; false keeps them for an immediate rebuild.
	        if (cleanup)
	        {
	            this.baseNode = null;
	            this.baseScene = null;
			}

	        
	        foreach (INode node in this._nodes)
	        {
	            node.removeFromParent();
			}
	        this._nodes.Clear();
	        
	        if (this._extraNode != null)
	        {
	            // The extra node is cleaned with the same flag before the reference is dropped.
	            this._extraNode.clean(cleanup);
	            this._extraNode = null;
			}
		}
	    
	    // 更新节点
	    public void update(float dt)
	    {
	        if (this._extraNode != null)
	        {
	            this._extraNode.update(dt);
			}
		}

		private void onShipSprint(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			// Jumps to 3x speed, holds for about 1.67 s, then tweens down to 1.5 over about 1.33
			// s. SetUpdate(true) runs that tween on unscaled time, and every step goes through the
			// property so the extra node follows.
			this.timeScale = 3f;
			DOTween
			    .Sequence()
				.SetTarget(this)
			    .AppendInterval(1.6666666f)
			    .Append
				(
					DOTween.To(() => this.timeScale, x => this.timeScale = x, 1.5f, 1.3333334f).SetUpdate(true).SetTarget(this)
				);
			
			INodeAction.runShipSprintShakeAction(this.baseNode);
		}
	}
}
