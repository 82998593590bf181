/*
 * Scrolls the background strips of flying stages. create loads "CloseSpace{bgId}ExtraData",
 * collects the children piece1..piece4 of each _pNodes entry into looping move nodes, and then
 * builds SpaceFlyMoveGroup lists for every key preset in _otherMoveNodes. update advances a scaled
 * clock, places each piece on a repeating cycle of four 704-unit widths and updates every group.
 * Subclasses override createParams to choose the strips and keys, and the stop and remove helpers
 * act on one key's groups.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	class SpaceFlyMoveNode
	{
		public INode node;
		/// <summary>
		/// i is the piece number (1.._count) and d is the time in seconds to move one piece width.
		/// </summary>
		public int i;
		public float d;
	}

	public class SpaceFlyExtraNode:SpaceExtraNode
	{
		private float _w;
		private int _count;
		
		protected List<Dictionary<string,object>> _pNodes;

		private ExtendList<SpaceFlyMoveNode> _moveNodes;

		protected Dictionary<string,List<SpaceFlyMoveGroup>> _otherMoveNodes;
		
		private float _elapsed;

		private Dictionary<string,object> _extraData;

		public SpaceFlyExtraNode(){
			_pNodes = new List<Dictionary<string,object>>();
			_moveNodes = new ExtendList<SpaceFlyMoveNode>();
			_otherMoveNodes = new Dictionary<string, List<SpaceFlyMoveGroup>>();

			// Four pieces, each 704 units wide; update wraps positions over these four widths.
			_count = 4;
			_w = 704.0f;
		}

		public override float timeScale{
			set{
				base.timeScale = value;
				
				foreach(List<SpaceFlyMoveGroup> groups in  _otherMoveNodes.Values)
				{
					foreach(SpaceFlyMoveGroup group in groups)
					{
						group.timeScale = timeScale;
					}
				}
			}

			get{
				return base.timeScale;
			}
		}

		// 创建飞行关卡特效节点
		public override void create(){

			string key = string.Format("CloseSpace{0}ExtraData",bgId);

			_extraData = SingletonData<DataUtils>.Instance.getDictionaryData(key);

			createParams();

			if(_pNodes != null){
				foreach(Dictionary<string,object> dic in _pNodes)
				{
					INode curNode = DictionaryConvert.objectValue(dic,"node") as INode;
					float y = DictionaryConvert.floatValue(dic,"y",0.0f);
					float d = DictionaryConvert.floatValue(dic,"d",0.0f);
					
					for(int i = 1; i <= _count; i++)
					{
						INode node = curNode.getChild("piece" + i);
						if(node == null)
						{
							continue;
						}
						// The optional "y" offset is added once, when the node is created.
						node.position = node.position + new Vector3(0.0f,y);
						
						SpaceFlyMoveNode flyNode = new SpaceFlyMoveNode();
						flyNode.node = node;
						flyNode.i = i;
						flyNode.d = d;
						
						_moveNodes.Add(flyNode);
					}
				}
			}

			createOtherMoveNodes();
		}

		protected virtual void createParams(){
			// By default only parentNodes[0] scrolls, at 2.5 seconds per piece width.
			_pNodes.Add(new Dictionary<string,object>(){{"node",parentNodes[0]},{"d",2.5f}});
		}

		protected virtual void createOtherMoveNodes(){
			// Each preset key is filled from the extra data entry of the same name; keys that have
			// no such entry keep empty lists.
			foreach(string index in _otherMoveNodes.Keys)
			{
				createOtherMoveNodes(index,false);
			}
		}

		protected void createOtherMoveNodes(string key,bool animate){
			createOtherMoveNodes(key,animate,_extraData);
		}

		protected void createOtherMoveNodes(string key,bool animate,Dictionary<string,object> extraData){

			createOtherMoveNodes(key,animate,extraData,key);
		}

		protected void createOtherMoveNodes(string key,bool animate,Dictionary<string,object> extraData,string saveKey)
		{
			
			if(extraData == null || !extraData.ContainsKey(key))
			{
				return;
			}

			speed = 0.0f;
			// speed ends up as the fastest config whose bgNode equals parentNodes.Count - 2; with
			// four parent nodes, that is index 2.
			int idx = parentNodes.Count - 2;

			List<object> moveConfigs = ObjectConvert.toList(extraData[key],null);

			List<SpaceFlyMoveGroup> flyMoves = null;
			// saveKey lets groups built from one data key be stored, or appended, under another
			// key.
			if(!_otherMoveNodes.TryGetValue(saveKey,out flyMoves)){
				flyMoves = new List<SpaceFlyMoveGroup>();
				_otherMoveNodes[saveKey] = flyMoves;
			}


			foreach(Dictionary<string,object> dic in moveConfigs)
			{
				Dictionary<string,object> param = DictionaryConvert.copy(dic);
				float mspeed = 0.0f;
				if(dic.ContainsKey("duration"))
				{
					// Speed is one piece width per duration: a duration of 8 gives 704 / 8 = 88
					// units per second.
					mspeed = _w / ObjectConvert.toFloat(dic["duration"],0.0f);
				}

				param["speed"] = mspeed;

				// bgNode defaults to 0 and must be a valid index into parentNodes.
				int bgIndex = DictionaryConvert.intValue(dic,"bgNode",0);
				INode curNode = parentNodes[bgIndex];
				param["bgNode"] = curNode;

				SpaceFlyMoveGroup group = new SpaceFlyMoveGroup();
				group.baseNode = baseNode;
				// New groups take the current scale; later changes reach them through the
				// timeScale setter.
				group.timeScale = timeScale;

				group.create(param,animate);

				flyMoves.Add(group);
				
				if(idx == bgIndex)
				{
					speed = Mathf.Max(speed,mspeed);
				}
			}
		}

		public override void update (float dt)
		{
			// The clock is scaled, so a timeScale of 0 freezes the strips.
			_elapsed += dt * timeScale;
			foreach(SpaceFlyMoveNode node in _moveNodes.ToArray)
			{
				INode curNode = node.node;
				int i = node.i;
				float d = node.d;
				
				// For example, d = 2.5 and _elapsed = 3.0 give p = 1.2; with f = 1 and r = 0.2,
				// piece 1 gets index 0 and x = 704 - 0.2·704 = 563.2, while piece 2 gets index 3
				// and x = -1548.8. Each piece moves left by one width every d seconds and wraps
				// after four widths.
				float p = _elapsed / d;
				int f = ObjectConvert.toInt(p,0);
				float r = p - f;
				f = f + _count - i;
				int index = f % _count;
				
				float v = index + r;
				
				curNode.position = new Vector3(_w - v * _w,curNode.position.y);
			}
			
			foreach(List<SpaceFlyMoveGroup> groups in _otherMoveNodes.Values)
			{
				foreach(SpaceFlyMoveGroup group in groups)
				{
					group.update(dt);
				}
			}
		}

		protected void stopUpdateOtherMoveNodes(string key,int level = 0){
			List<SpaceFlyMoveGroup> groups = null;
			
			if(!_otherMoveNodes.TryGetValue(key,out groups)){
				return;
			}

			foreach(SpaceFlyMoveGroup group in groups)
			{
				// Only sets the flags on each group of that key; the groups stay in the map and
				// keep receiving update calls.
				group.needStopUpdate = true;
				group.needStopUpdateLevel = level;
			}
		}

		protected void removeOtherMoveNodes(string key,bool animate){
			
			List<SpaceFlyMoveGroup> groups = null;
			
			if(!_otherMoveNodes.TryGetValue(key,out groups)){
				return;
			}
			foreach(SpaceFlyMoveGroup group in groups)
			{
				group.removeNodes(animate);
			}

			// With animate, the groups stay in the map and keep being updated; without it, the key
			// is dropped right after removeNodes.
			if(!animate){
				_otherMoveNodes.Remove(key);
			}
		}

	}
}
