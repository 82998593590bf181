/*
 * Base class for stage background extras. It holds the owning node, a config, the parent display
 * nodes, a time scale and a speed. It tracks the nodes and particle systems it created so that
 * clean can detach them. Subclasses override create, update and clean. getParticleSystemNodeByName
 * caches emitters by name and adds each new one under ShowTag.ForeParticleNode.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using Spine;

namespace GamePlay
{
	public class SpaceExtraNode
	{
		private BaseNode _baseNode;

		public Vector3 point;

		/// <summary>
		/// Defaults to 1.0 in the constructor.
		/// </summary>
		private float _timeScale;

		public int bgId;

		public Dictionary<string,object> config;
		
		public List<INode> parentNodes;

		public float speed;

		private List<INode> _nodes;

		private Dictionary<string, CCParticleSystem> _particleSystemNodes;

		public SpaceExtraNode(){
			_nodes = new List<INode>();
			_timeScale = 1.0f;
			_particleSystemNodes = new Dictionary<string, CCParticleSystem>();
		}

		public virtual BaseNode baseNode{

			set{
				_baseNode = value;
			}
			
			get{
				return _baseNode;
			}
		}

		public virtual float timeScale{
			set{
				_timeScale = value;
			}
			
			get{
				return _timeScale;
			}
		}

		public virtual void create(){

		}

		public virtual void clean(bool cleanup = false){

			if(cleanup) {
				baseNode = null;
			}

			foreach(var node in _particleSystemNodes) {
				node.Value.removeFromParent();
			}
			_particleSystemNodes.Clear();

			foreach(var node in _nodes) {
				node.removeFromParent ();
			}

			_nodes.Clear ();
			parentNodes = null;

			// Drops every notification registered with this object as owner, such as the listener
			// that Space57ExtraNode adds.
			if (this.baseNode is BattleNode) {
				BattleNode battleNode = this.baseNode as BattleNode;
				battleNode.noticeCenter.RemoveRegister (this);
			}

		}
		
		public virtual void update(float dt){

		}

		protected CCParticleSystem getParticleSystemNodeByName(string name) {
			CCParticleSystem particleSystem = null;
			
			// A repeated name returns the cached emitter without adding another child.
			if(_particleSystemNodes.TryGetValue(name, out particleSystem))
			{
				return particleSystem;
			}

			particleSystem = CCParticleSystem.paticle(name);

			// Requires baseNode to be set and to have a ForeParticleNode child.
			baseNode.getChild(ShowTag.ForeParticleNode).addChild(particleSystem);

			_particleSystemNodes [name] = particleSystem;

			return particleSystem;
		}
	}
}
