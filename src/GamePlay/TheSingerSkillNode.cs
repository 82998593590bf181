/*
 * Holds two displays that follow the hero, each run by a status machine that updateNode advances
 * with timers taken from animation lengths. TheSingerSkillNode is a grid of skeleton cells snapped
 * to a grid corner near the hero. Its Bomb and Safe states spawn one-shot copies of the cells on
 * the back animation layer. TheSingerSkillEffectNode is a single skeleton that TheSingerSkill
 * drives into Warning and Bomb from its damage timer. For both displays, entering a pattern area
 * leads to Safe, and leaving one restarts from Prepare.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePlay {
	public class TheSingerSkillNode : CCNode {
		private ExtendList<SkeletonAnimation> _nodes;
		private Vector2 _gridSize;
		private int _width;
		private int _height;
		private string _track;
		private float _currentDelay;
		private float _delay;
		private Unit _unit;
		public Unit unit {
			get {
				return _unit;
			}
				
			set {
				_unit = value;
				// Building the grid needs the grid size from the unit, so it happens in this
				// setter; setting null, as onDisable does, skips it.
				if (unit != null) {
					_gridSize = ObjectConvert.toVector2(unit.getOtherInfo(TheSingerDisplay.TheSingerDisplayGridSize));
					// Gives the cell count per axis. A content size of 3 by 3 with a grid size of
					// 1 by 1 gives three by three, nine cells.
					_width = ObjectConvert.toInt(contentSize.x / _gridSize.x);
					_height = ObjectConvert.toInt(contentSize.y / _gridSize.y);
					
					BattleCacheManager cacheMgr = unit.cacheMgr;
					string key = "eft_boss_13";
					SkeletonDataAsset skeletonDataAsset = cacheMgr.getSkeletonDataAssetForKey(key, false);
					for (uint i = 0; i < _height; ++i) {
						for (uint j = 0; j < _width; ++j) {
							SkeletonAnimation node = SkeletonAnimation_Init.getSkeletonAnimation(skeletonDataAsset, key);
							addChild(node);
							// Cells are added row by row, so cell (j, i) sits at index j + i *
							// _width, which playDeleteAnimation relies on.
							node.position = new Vector3(j * _gridSize.x, i * _gridSize.y);
							_nodes.Add(node);
						}
					}
				}
			}
		}
		private TheSingerSkillNodeStatus _status;
		private TheSingerSkillNodeStatus status {
			get {
				return _status;
			}
			
			set {
				if (_status == value) {
					return;
				}
				
				_status = value;
				_currentDelay = 0.0f;
				
				if (_status == TheSingerSkillNodeStatus.Prepare) {
					visible = true;
					_delay = setTrackIndex("boss1", 0, false);
				} else if (_status == TheSingerSkillNodeStatus.Effect) {
					_delay = setTrackIndex("boss2", 0, true);
				} else if (_status == TheSingerSkillNodeStatus.Warning) {
					_delay = setTrackIndex("boss3", 0, false);
				} else if (_status == TheSingerSkillNodeStatus.Bomb) {
					playDeleteAnimation("boss4");
					status = TheSingerSkillNodeStatus.Prepare;
				} else if (_status == TheSingerSkillNodeStatus.Safe) {
					playDeleteAnimation("boss5");
					// Cleared so a later Prepare replays its track even when the cells were last
					// on that same track, as after going from Prepare straight to Safe.
					_track = null;
					status = TheSingerSkillNodeStatus.None;
					visible = false;
				}
			}
		}
		private bool _inPatterns;
		public bool inPatterns {
			get {
				return _inPatterns;
			}
			
			set {
				if (_inPatterns == value) {
					return;
				}
				
				_inPatterns = value;
				// Entering a pattern area sends any non-idle grid to Safe, which ends at None;
				// leaving one restarts the cycle from Prepare.
				if (_inPatterns) {
					if (status != TheSingerSkillNodeStatus.None) {
						status = TheSingerSkillNodeStatus.Safe;
					}
				} else if (status == TheSingerSkillNodeStatus.Safe || status == TheSingerSkillNodeStatus.None) {
					status = TheSingerSkillNodeStatus.Prepare;
				}
			}
		}
		
		protected override void Awake() {
			base.Awake();
			contentSize = new Vector2(FloatConvert.toMP(3.0f), FloatConvert.toMP(3.0f));
			_nodes = new ExtendList<SkeletonAnimation>();
		}
		
		/// <summary>
		/// Only Prepare and Warning time out here; Effect loops until another status is set.
		/// </summary>
		public void updateNode(float dt) {
			if (_status == TheSingerSkillNodeStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerSkillNodeStatus.Effect;
				}
			} else if (_status == TheSingerSkillNodeStatus.Warning) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerSkillNodeStatus.Bomb;
				}
			}
			
			if (_status != TheSingerSkillNodeStatus.None) {
				updatePosition();
			}
		}
		
		public void updatePosition() {
			Boss boss = (Boss)unit;
			if (!boss.baseNode.unitMgr.heroExist) {
				return;
			}
			
			Hero hero = boss.baseNode.unitMgr.hero;
			// Shifts by whole cells so the middle cell lands on the chosen corner. With _width 3,
			// integer division 3/2 gives an offset of one cell.
			position = getGridAtPoint(hero.getAnimateBodyCenter()) - new Vector3(_width/2*_gridSize.x, _height/2*_gridSize.y);
		}
		
		/// <summary>
		/// Returns zero when the track is already set. Otherwise it returns the longest duration
		/// among the cells' new track entries, ignoring cells that return no entry.
		/// </summary>
		private float setTrackIndex(string track, int index, bool loop) {
			if (StringConvert.equals(_track, track)) {
				return 0.0f;
			}
			
			_track = track;
			float delay = 0.0f;
			foreach (SkeletonAnimation node in _nodes.ToArray) {
				Spine.TrackEntry trackEntry = node.setAnimationForTrack(index, track, loop, 0.0f);
				if (trackEntry != null) {
					delay = Mathf.Max(delay, trackEntry.Animation.Duration);
				}
			}
			
			return delay;
		}
		
		/// <summary>
		/// Each copy takes the grid's current position plus its cell offset and the visibility of
		/// the matching cell, then plays the track once and removes itself. A copy whose animation
		/// has zero length is removed at once.
		/// </summary>
		private void playDeleteAnimation(string track) {
			BattleCacheManager cacheMgr = unit.cacheMgr;
			string key = "eft_boss_13";
			SkeletonDataAsset skeletonDataAsset = cacheMgr.getSkeletonDataAssetForKey(key, false);
			INode bkNode = unit.baseNode.getChild(ShowTag.BattleBackAnimateNode, false);
			for (int i = 0; i < _height; i++) {
				for (int j = 0; j < _width; j++) {
					SkeletonAnimation node = SkeletonAnimation_Init.getSkeletonAnimation(skeletonDataAsset, key);
					bkNode.addChild(node);
					node.skeleton.SetToSetupPose();
					node.position = position + new Vector3(j*_gridSize.x, i*_gridSize.y);
					node.visible = _nodes[j+i*_width].visible;
					float delay = node.runRemoveActionByAnimation(track);
					if (FloatConvert.isZero(delay)) {
						node.removeFromParent();
					}
				}
			}
		}
		
		/// <summary>
		/// Takes the cell from the point's index and picks the nearest of its four corners. Corners
		/// are compared in order, so a tie keeps the earlier corner.
		/// </summary>
		private Vector3 getGridAtPoint(Vector3 point) {
			int xIndex = ObjectConvert.toInt(point.x/_gridSize.x);
			int yIndex = ObjectConvert.toInt(point.y/_gridSize.y);
			Vector3 grid1 = new Vector3(xIndex*_gridSize.x, yIndex*_gridSize.y);
			Vector3 grid2 = new Vector3(grid1.x+_gridSize.x, grid1.y);
			Vector3 grid3 = new Vector3(grid2.x, grid2.y+_gridSize.y);
			Vector3 grid4 = new Vector3(grid1.x, grid1.y+_gridSize.y);
			Vector3 grid = grid1;
			if (Vector3.Distance(grid, point) > Vector3.Distance(grid2, point)) {
				grid = grid2;
			}
			
			if (Vector3.Distance(grid, point) > Vector3.Distance(grid3, point)) {
				grid = grid3;
			}
			
			if (Vector3.Distance(grid, point) > Vector3.Distance(grid4, point)) {
				grid = grid4;
			}
			
			return grid;
		}

		public override void onDisable()
		{
			unit = null;
			base.onDisable();
		}
	}

	/// <summary>
	/// A single skeleton that follows the hero's body centre. Unlike the grid, it plays its Bomb
	/// and Safe animations itself and times them before moving on.
	/// </summary>
	class TheSingerSkillEffectNode : SkeletonAnimation {
		private float _currentDelay;
		private float _delay;
		private string _track;
		public Unit unit;
		private TheSingerSkillEffectStatus _status;
		public TheSingerSkillEffectStatus status {
			get {
				return _status;
			}
			
			set {
				if (_status == value) {
					return;
				}
				
				_status = value;
				_currentDelay = 0.0f;
				
				if (_status == TheSingerSkillEffectStatus.Prepare) {
					visible = true;
					_delay = setTrackIndex("boss1", 0, false);
				} else if (_status == TheSingerSkillEffectStatus.Effect) {
					// Loops, and _delay keeps its old value because Effect never times out in
					// updateNode.
					setTrackIndex("boss2", 0, true);
				} else if (_status == TheSingerSkillEffectStatus.Warning) {
					_delay = setTrackIndex("boss3", 0, false);
				} else if (_status == TheSingerSkillEffectStatus.Bomb) {
					_delay = setTrackIndex("boss4", 0, false);
				} else if (_status == TheSingerSkillEffectStatus.Safe) {
					_delay = setTrackIndex("boss5", 0, false);
				} else if (_status == TheSingerSkillEffectStatus.None) {
					visible = false;
				}
			}
		}
		private bool _inPatterns;
		public bool inPatterns {
			get {
				return _inPatterns;
			}
			
			set {
				if (_inPatterns == value) {
					return;
				}
				
				_inPatterns = value;
				if (_inPatterns) {
					// Bomb is not interrupted here. When Bomb ends, updateNode reads inPatterns to
					// choose None over Prepare.
					if (status == TheSingerSkillEffectStatus.Prepare || status == TheSingerSkillEffectStatus.Effect || status == TheSingerSkillEffectStatus.Warning) {
						status = TheSingerSkillEffectStatus.Safe;
					}
				} else if (status == TheSingerSkillEffectStatus.Safe || status == TheSingerSkillEffectStatus.None) {
					status = TheSingerSkillEffectStatus.Prepare;
				}
			}
		}
		
		public void updateNode(float dt) {
			if (_status == TheSingerSkillEffectStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerSkillEffectStatus.Effect;
				}
			} else if (_status == TheSingerSkillEffectStatus.Warning) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerSkillEffectStatus.Bomb;
				}
			} else if (_status == TheSingerSkillEffectStatus.Bomb) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					if (inPatterns) {
						status = TheSingerSkillEffectStatus.None;
					} else {
						status = TheSingerSkillEffectStatus.Prepare;
					}
				}
			} else if (_status == TheSingerSkillEffectStatus.Safe) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerSkillEffectStatus.None;
				}
			}
			
			if (_status != TheSingerSkillEffectStatus.None) {
				updatePosition();
			}
		}
		
		public void updatePosition() {
			Boss boss = (Boss)unit;
			if (!boss.baseNode.unitMgr.heroExist) {
				return;
			}
			
			Hero hero = boss.baseNode.unitMgr.hero;
			position = hero.getAnimateBodyCenter();
		}
		
		/// <summary>
		/// Returns zero for a track that is already set, so a status that gets this value times out
		/// on the next update.
		/// </summary>
		private float setTrackIndex(string track, int index, bool loop) {
			if (StringConvert.equals(_track, track)) {
				return 0.0f;
			}
			
			_track = track;
			return setAnimation(track, loop, index);
		}

		public override void onDisable()
		{
			unit = null;
			base.onDisable();
		}
	}

}
