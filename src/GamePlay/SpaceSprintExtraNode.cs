/*
 * A state machine for space-sprint background effects. Battle notifications for prepare, dash
 * stage, over and finish set status. The status setter does the entry work for each state, and
 * update advances timers every frame. During dash stages updateEvent consumes copies of the
 * effect, event and wind config lists by elapsed time, creating DashEffectNodes on skeleton bones
 * or on background nodes. Notification registrations follow the baseNode setter, which unregisters
 * from the old battle node first.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using UnityEngine;

namespace GamePlay
{
	public class SpaceSprintExtraNode : SpaceFlyCommonExtraNode
	{
		/// <summary>
		/// Effect nodes created by updateEvent. getDashNode searches only this list when it looks
		/// for a node to replay.
		/// </summary>
		private List<global::INode> _dashEffectNodes;

		private List<global::INode> _dashEventNodes;

		/// <summary>
		/// Wind nodes that updateWind scrolls left and culls.
		/// </summary>
		private List<global::INode> _windEffectNodes;

		private CCNode _windNode;

		/// <summary>
		/// Scroll speed before toMP conversion. It starts at 16, and the dash stages set it to 24,
		/// 36 and 48.
		/// </summary>
		private float _windSpeed;

		/// <summary>
		/// Time since entering Dash1, compared with each config entry's "delay". It resets only on
		/// Dash1, so Dash2 and Dash3 share the same clock.
		/// </summary>
		private float _elapsed;

		/// <summary>
		/// Per-state timer, reset on every status assignment. _delay is the target it must reach in
		/// Prepare and Over.
		/// </summary>
		private float _currentDelay;

		private float _delay;

		/// <summary>
		/// Taken from the notification's "delay". A value of zero falls back to 2 seconds.
		/// </summary>
		private float _prepareTime;

		private float _overTime;

		private Dictionary<string, object> _sprintExtraData;

		/// <summary>
		/// The config lists act as templates. Each Dash1 entry copies them into the status lists,
		/// which are consumed from the front.
		/// </summary>
		private List<Dictionary<string, object>> _effectConfigs;

		private List<Dictionary<string, object>> _effectStatus;

		private List<Dictionary<string, object>> _eventConfigs;

		private List<Dictionary<string, object>> _eventStatus;

		private List<Dictionary<string, object>> _windConfigs;

		private List<Dictionary<string, object>> _windStatus;

		private SpaceSprintExtraNodeStatus _status;

		public bool translucency;

		private SpaceSprintExtraNodeStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				// Assigning a status always reruns its entry work, even if the value is unchanged.
				// Assigning Dash1 again recopies the lists and restarts _elapsed.
				_status = value;
				_currentDelay = 0f;
				if (_status == SpaceSprintExtraNodeStatus.Prepare)
				{
					// For example, a _prepareTime of 0 gives a 2-second delay, and 1.5 gives 1.5
					// seconds.
					_delay = 2f;
					if (!FloatConvert.isZero(_prepareTime))
					{
						_delay = _prepareTime;
					}
					// Hides parentNodes[3] for the whole sprint until None calls stopChange.
					startChange(null);
				}
				else if (_status != SpaceSprintExtraNodeStatus.Stay)
				{
					if (_status == SpaceSprintExtraNodeStatus.Dash1)
					{
						_elapsed = 0f;
						_windSpeed = 24f;
						_effectStatus = ListConvert.copy(_effectConfigs);
						_eventStatus = ListConvert.copy(_eventConfigs);
						_windStatus = ListConvert.copy(_windConfigs);
						// Group "1" is hidden while dash groups 2, 5, 6 and 7 are built.
						// removeAllDashNode shows it again.
						foreach (SpaceFlyMoveGroup group in _otherMoveNodes["1"])
						{
							foreach (global::INode node in group.getNodes())
							{
								node.visible = false;
							}
						}
						createOtherMoveNodes("2", true, _sprintExtraData);
						createOtherMoveNodes("5", false, _sprintExtraData);
						createOtherMoveNodes("6", false, _sprintExtraData);
						createOtherMoveNodes("7", false, _sprintExtraData);
					}
					else if (_status == SpaceSprintExtraNodeStatus.Dash2)
					{
						_windSpeed = 36f;
						// Dash2 swaps group 2 for group 3 and fades group 5 out. Dash3 then swaps
						// group 3 for group 4.
						removeOtherMoveNodes("2", false);
						hideOtherNode("5");
						createOtherMoveNodes("3", true, _sprintExtraData);
					}
					else if (_status == SpaceSprintExtraNodeStatus.Dash3)
					{
						_windSpeed = 48f;
						removeOtherMoveNodes("3", false);
						createOtherMoveNodes("4", true, _sprintExtraData);
					}
					else if (_status == SpaceSprintExtraNodeStatus.Over)
					{
						_delay = 2f;
						if (!FloatConvert.isZero(_overTime))
						{
							_delay = _overTime;
						}
						// Over removes dash nodes at once but keeps parentNodes[3] hidden. None,
						// reached after _delay, also restores it.
						removeAllDashNode();
					}
					else if (_status == SpaceSprintExtraNodeStatus.None)
					{
						removeAllDashNode();
						stopChange(null);
					}
				}
			}
		}

		public override BaseNode baseNode
		{
			get
			{
				return base.baseNode;
			}
			set
			{
				// Unregistering from the old battle node first means this node never listens on
				// two notice centers at once.
				if (baseNode is BattleNode)
				{
					BattleNode battleNode = (BattleNode)baseNode;
					battleNode.noticeCenter.RemoveRegister(this);
				}
				base.baseNode = value;
				if (baseNode is BattleNode)
				{
					BattleNode battleNode = (BattleNode)baseNode;
					battleNode.noticeCenter.Register(HeroSprint.HeroSprintSpacePrepareNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg)
					{
						sprintSpacePrepare(msg);
					});
					battleNode.noticeCenter.Register(HeroSprint.HeroSprintSpaceOverNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg)
					{
						sprintSpaceOver(msg);
					});
					battleNode.noticeCenter.Register(HeroSprint.HeroSprintSpaceDashNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg)
					{
						sprintSpaceStage(msg);
					});
					battleNode.noticeCenter.Register(GamePlayNoticeDefine.SpaceNodeStartChangeNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg)
					{
						startChange(msg);
					});
					battleNode.noticeCenter.Register(GamePlayNoticeDefine.SpaceNodeStopChangeNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg)
					{
						stopChange(msg);
					});
					battleNode.noticeCenter.Register(GamePlayNoticeDefine.GameBattleFinishNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg)
					{
						gameBattleFinish(msg);
					});
				}
			}
		}

		private BattleScene battleScene
		{
			get
			{
				return (BattleScene)baseNode.baseScene;
			}
		}

		public BattleCacheManager cacheMgr
		{
			get
			{
				return battleScene.cacheMgr;
			}
		}

		public BaseData baseData
		{
			get
			{
				return battleScene.baseData;
			}
		}

		public SpaceSprintExtraNode()
			: base()
		{
			_windEffectNodes = new List<global::INode>();
			_dashEffectNodes = new List<global::INode>();
			_dashEventNodes = new List<global::INode>();
			_sprintExtraData = global::SingletonData<DataUtils>.Instance.getDictionaryData("CloseSpaceSprintExtraData");
			_windSpeed = 16f;
			_effectConfigs = new List<Dictionary<string, object>>();
			_eventConfigs = new List<Dictionary<string, object>>();
			_windConfigs = new List<Dictionary<string, object>>();
		}

		public override void update(float dt)
		{
			base.update(dt);
			// Prepare moves to Stay after _delay. Stay waits for a dash notification. Each dash
			// stage spawns wind at its own interval and runs the timed events. Over moves to None
			// after _delay.
			if (_status == SpaceSprintExtraNodeStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = SpaceSprintExtraNodeStatus.Stay;
				}
			}
			else if (_status != SpaceSprintExtraNodeStatus.Stay)
			{
				if (_status == SpaceSprintExtraNodeStatus.Dash1)
				{
					_currentDelay += dt;
					// The timer resets to zero instead of subtracting, so leftover time is
					// dropped. A single frame with dt 0.35 in Dash1 creates one wind, not one plus
					// a remainder.
					if (_currentDelay >= 0.3f)
					{
						createWind("eft_dash_stage1_e5");
						_currentDelay = 0f;
					}
					updateEvent(dt);
				}
				else if (_status == SpaceSprintExtraNodeStatus.Dash2)
				{
					_currentDelay += dt;
					if (_currentDelay >= 0.2f)
					{
						createWind("eft_dash_stage2_e5");
						_currentDelay = 0f;
					}
					updateEvent(dt);
				}
				else if (_status == SpaceSprintExtraNodeStatus.Dash3)
				{
					_currentDelay += dt;
					if (_currentDelay >= 0.15f)
					{
						createWind("eft_dash_stage3_e5");
						_currentDelay = 0f;
					}
					updateEvent(dt);
				}
				else if (_status == SpaceSprintExtraNodeStatus.Over)
				{
					_currentDelay += dt;
					if (_currentDelay >= _delay)
					{
						status = SpaceSprintExtraNodeStatus.None;
					}
				}
			}
			// Wind scrolling runs in every state, so existing wind keeps moving after the dash
			// ends.
			updateWind(dt);
		}

		private void hideOtherNode(string key)
		{
			// A group key that was never created is skipped.
			if (!_otherMoveNodes.ContainsKey(key))
			{
				return;
			}
			foreach (SpaceFlyMoveGroup group in _otherMoveNodes[key])
			{
				foreach (global::INode node in group.getNodes())
				{
					// Each node fades out over 1 second and is then hidden by a sequence that
					// targets the node.
					Sequence s = DOTween.Sequence();
					s.target = node;
					s.Append(INodeAction.fadeOut(node, 1f));
					s.AppendCallback(INodeAction.hideCallBack(node));
				}
			}
		}

		private void removeAllDashNode()
		{
			INodeChild.removeFromParent(ref _windNode);
			_windEffectNodes.Clear();
			foreach (global::INode dashEffectNode in _dashEffectNodes)
			{
				dashEffectNode.removeFromParent();
			}
			_dashEffectNodes.Clear();
			foreach (global::INode dashEventNode in _dashEventNodes)
			{
				dashEventNode.removeFromParent();
			}
			_dashEventNodes.Clear();
			removeOtherMoveNodes("2", false);
			removeOtherMoveNodes("3", false);
			removeOtherMoveNodes("4", false);
			removeOtherMoveNodes("5", false);
			removeOtherMoveNodes("6", false);
			removeOtherMoveNodes("7", false);
			foreach (SpaceFlyMoveGroup group in _otherMoveNodes["1"])
			{
				foreach (global::INode node in group.getNodes())
				{
					node.visible = true;
				}
			}
		}

		/// <summary>
		/// Only an idle node starts preparing. A prepare notification that arrives mid-sprint is
		/// ignored.
		/// </summary>
		private void sprintSpacePrepare(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			if (_status == SpaceSprintExtraNodeStatus.None)
			{
				_prepareTime = DictionaryConvert.floatValue(msg.UserInfo.toDictionary(null), "delay");
				status = SpaceSprintExtraNodeStatus.Prepare;
			}
		}

		private void sprintSpaceOver(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			// Repeated over notifications do not restart the Over delay.
			if (_status != SpaceSprintExtraNodeStatus.None && _status != SpaceSprintExtraNodeStatus.Over)
			{
				_overTime = DictionaryConvert.floatValue(msg.UserInfo.toDictionary(null), "delay");
				status = SpaceSprintExtraNodeStatus.Over;
			}
		}

		private void sprintSpaceStage(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			// The stage is read from msg.Source, unlike the "delay" values, which come from
			// UserInfo. Any stage other than 1 to 3 is ignored.
			int stage = DictionaryConvert.intValue(msg.Source.toDictionary(null), "stage");
			if (stage == 1)
			{
				status = SpaceSprintExtraNodeStatus.Dash1;
			}
			else if (stage == 2)
			{
				status = SpaceSprintExtraNodeStatus.Dash2;
			}
			else if (stage == 3)
			{
				status = SpaceSprintExtraNodeStatus.Dash3;
			}
		}

		private void startChange(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			global::INode iNode = parentNodes[3];
			iNode.visible = false;
		}

		private void stopChange(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			global::INode iNode = parentNodes[3];
			iNode.visible = true;
		}

		private void gameBattleFinish(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			// Finish forces None, which removes dash nodes and shows parentNodes[3] again.
			if (_status != SpaceSprintExtraNodeStatus.None)
			{
				status = SpaceSprintExtraNodeStatus.None;
			}
		}

		private void createWind(string spine)
		{
		}

		private void removeWind(global::INode node)
		{
			node.removeFromParent();
			_windEffectNodes.Remove(node);
		}

		private void updateWind(float dt)
		{
			// After removeWind, i is stepped back so the entry shifted into slot i is not skipped.
			for (int i = 0; i < _windEffectNodes.Count; i++)
			{
				global::INode iNode = _windEffectNodes[i];
				Vector3 worldPos = _windNode.convertToWorldSpace(iNode.position);
				Vector2 size = iNode.boundingBox.size;
				// A node is culled once its world x is left of minus half its width.
				if (worldPos.x < (0f - size.x) / 2f)
				{
					removeWind(iNode);
					i--;
				}
				// For example, dt 0.1 at speed 24 moves the node 2.4 units before the toMP
				// conversion.
				iNode.position -= new Vector3(dt * _windSpeed.toMP(), 0f);
			}
		}

		private void updateEvent(float dt)
		{
			_elapsed += dt;
			int i = 0;
			// Each list is read in order, and the loop stops at the first entry not yet due.
			// Entries must be sorted by delay, or a later entry with a smaller delay will wait.
			// Because consumed entries are removed and the index steps back, the loop always reads
			// the head.
			while (i < _effectStatus.Count)
			{
				Dictionary<string, object> effectConfig = _effectStatus[i];
				float delay = DictionaryConvert.floatValue(effectConfig, "delay");
				if (_elapsed < delay)
				{
					break;
				}
				string bone = DictionaryConvert.stringValue(effectConfig, "bone");
				string spine = DictionaryConvert.stringValue(effectConfig, "spine");
				int z = DictionaryConvert.intValue(effectConfig, "z");
				string key = DictionaryConvert.stringValue(effectConfig, "key");
				int order = DictionaryConvert.intValue(effectConfig, "order");
				// key and order pick one move group. Every node in that group gets an effect at
				// the named bone.
				SpaceFlyMoveGroup moveGroup = _otherMoveNodes[key][order];
				foreach (global::INode groupNode in moveGroup.getNodes())
				{
					DashEffectNode dashEffectNode = createDashNode(spine, bone, groupNode, z);
					dashEffectNode.defaultAnimation = DictionaryConvert.stringValue(effectConfig, "animation");
					dashEffectNode.duration = DictionaryConvert.floatValue(effectConfig, "duration");
					dashEffectNode.runDefaultAnimation();
					_dashEffectNodes.Add(dashEffectNode);
				}
				_effectStatus.RemoveAt(i);
				i--;
				i++;
			}
			int j = 0;
			while (j < _eventStatus.Count)
			{
				Dictionary<string, object> eventConfig = _eventStatus[j];
				float eventDelay = DictionaryConvert.floatValue(eventConfig, "delay");
				if (_elapsed < eventDelay)
				{
					break;
				}
				string type = DictionaryConvert.stringValue(eventConfig, "type");
				string eventSpine = DictionaryConvert.stringValue(eventConfig, "spine");
				// "event" posts a notification named by the config. "static" adds a full-height
				// animation to a background node. "hero" plays a skill effect on the hero. Any
				// other type replays or creates a bone effect.
				if (type == "event")
				{
					string noticeName = DictionaryConvert.stringValue(eventConfig, "name");
					BattleNode battleNode = (BattleNode)battleScene.baseNode;
					battleNode.noticeCenter.Post(noticeName, null, null, false);
				}
				else if (type == "static")
				{
					int nodeIndex = DictionaryConvert.intValue(eventConfig, "bgNode");
					global::INode bgNode = parentNodes[nodeIndex];
					int eventZ = DictionaryConvert.intValue(eventConfig, "z");
					DashEffectNode staticNode = createDashNode(eventSpine, bgNode, eventZ);
					staticNode.position = new Vector3(0f - point.x, point.y);
					TrackEntry trackEntry = staticNode.setAnimationForTrack(0, eventConfig["animation"].toString(null), true, 0f);
					// An explicit "duration" wins. Otherwise the length of the looped animation is
					// used.
					if (eventConfig.ContainsKey("duration"))
					{
						staticNode.duration = eventConfig["duration"].toFloat(0f);
					}
					else
					{
						staticNode.duration = trackEntry.Animation.Duration;
					}
					// The node is scaled to the view height relative to the device-adapt height
					// constant, divided by the battle node scale. For example, a view twice that
					// height with scale 1 gives scaleY 2.
					float heightScale = global::SingletonData<Director>.Instance.viewSize.y / global::CommonDefine.DEVICE_ADAPT_IPHONE6_HEIGHT / battleScene.baseNode.scale;
					staticNode.scaleY = heightScale;
					_dashEventNodes.Add(staticNode);
				}
				else if (type == "hero")
				{
					BattleNode battleNode = (BattleNode)baseNode;
					Unit hero = battleNode.unitMgr.hero;
					hero.triggerSkillEffectDisplay(eventSpine);
				}
				else
				{
					string eventBone = DictionaryConvert.stringValue(eventConfig, "bone");
					string groupKey = DictionaryConvert.stringValue(eventConfig, "key");
					int groupOrder = DictionaryConvert.intValue(eventConfig, "order");
					SpaceFlyMoveGroup moveGroup = _otherMoveNodes[groupKey][groupOrder];
					foreach (global::INode groupNode in moveGroup.getNodes())
					{
						// An existing effect with the same spine, bone and parent plays the event
						// animation, then returns to its default animation after that duration.
						// Otherwise a new node is created and tracked in _dashEventNodes.
						DashEffectNode dashNode = getDashNode(eventSpine, eventBone, groupNode);
						if (dashNode != null)
						{
							TrackEntry trackEntry2 = dashNode.setAnimationForTrack(0, eventConfig["animation"].toString(null), true, 0f);
							if (trackEntry2 != null)
							{
								TweenCallback callback = delegate
								{
									dashNode.runDefaultAnimation();
								};
								INodeAction.runCallbackByDuration(dashNode, trackEntry2.Animation.Duration, callback);
							}
							else
							{
								dashNode.runDefaultAnimation();
							}
						}
						else
						{
							int eventZ = DictionaryConvert.intValue(eventConfig, "z");
							dashNode = createDashNode(eventSpine, eventBone, groupNode, eventZ);
							TrackEntry trackEntry3 = dashNode.setAnimationForTrack(0, eventConfig["animation"].toString(null), true, 0f);
							if (eventConfig.ContainsKey("duration"))
							{
								dashNode.duration = DictionaryConvert.floatValue(eventConfig, "duration");
							}
							else
							{
								dashNode.duration = trackEntry3.Animation.Duration;
							}
							_dashEventNodes.Add(dashNode);
						}
					}
				}
				_eventStatus.RemoveAt(j);
				j--;
				j++;
			}
			int k = 0;
			while (k < _windStatus.Count)
			{
				Dictionary<string, object> windConfig = _windStatus[k];
				float windDelay = DictionaryConvert.floatValue(windConfig, "delay");
				if (_elapsed < windDelay)
				{
					break;
				}
				float rate = DictionaryConvert.floatValue(windConfig, "rate");
				List<WindEffectNode> windNodes = getWindNodes(rate);
				foreach (WindEffectNode windNode in windNodes)
				{
					// The wind animation length is end minus delay. For example, end 3 with delay
					// 1 gives 2.
					windNode.runWindAnimation(DictionaryConvert.floatValue(windConfig, "end") - windDelay);
				}
				_windStatus.RemoveAt(k);
				k--;
				k++;
			}
		}

		private DashEffectNode getDashNode(string spine, string bone, global::INode parent)
		{
			foreach (DashEffectNode dashEffectNode in _dashEffectNodes)
			{
				if (dashEffectNode.spine == spine && dashEffectNode.bone == bone && dashEffectNode.parent == parent)
				{
					return dashEffectNode;
				}
			}
			return null;
		}

		private DashEffectNode createDashNode(string spine, global::INode parent, int z)
		{
			DashEffectNode dashEffectNode = cacheMgr.getSkeletonAnimationForKey<DashEffectNode>(spine);
			dashEffectNode.spine = spine;
			// A null bone marks nodes placed on background nodes. extraNode records this node as
			// the owner.
			dashEffectNode.bone = null;
			dashEffectNode.extraNode = this;
			parent.addChild(dashEffectNode, z);
			return dashEffectNode;
		}

		private DashEffectNode createDashNode(string spine, string bone, global::INode parent, int z)
		{
			DashEffectNode dashEffectNode = createDashNode(spine, parent, z);
			// The parent must be a SpaceFlyContainerNode. The bone position is converted from
			// skeleton space to world space and then to parent space, and the bone's rotation and
			// scale are copied.
			Spine.Unity.SkeletonAnimation skeletonNode = (parent as SpaceFlyContainerNode).skeletonNode;
			Bone spineBone = skeletonNode.Skeleton.FindBone(bone);
			Vector3 position = new Vector3(spineBone.WorldX, spineBone.WorldY);
			dashEffectNode.position = parent.convertToNodeSpace(skeletonNode.convertToWorldSpace(position));
			dashEffectNode.rotation = spineBone.Rotation;
			dashEffectNode.scaleX = spineBone.ScaleX;
			dashEffectNode.scaleY = spineBone.ScaleY;
			return dashEffectNode;
		}

		/// <summary>
		/// Removes the node from the scene and from whichever tracking list holds it.
		/// </summary>
		public void removeDashNode(DashEffectNode node)
		{
			node.removeFromParent();
			if (_dashEffectNodes.Contains(node))
			{
				_dashEffectNodes.Remove(node);
			}
			if (_dashEventNodes.Contains(node))
			{
				_dashEventNodes.Remove(node);
			}
		}

		private List<WindEffectNode> getWindNodes(float rate)
		{
			List<WindEffectNode> freeNodes = new List<WindEffectNode>();
			// count is ceil(total × rate) over all wind nodes, animated or not, so fewer may be
			// returned. For example, 5 nodes at rate 0.5 gives count 3.
			int count = Mathf.CeilToInt(_windEffectNodes.Count * rate);
			for (int i = 0; i < _windEffectNodes.Count; i++)
			{
				WindEffectNode windEffectNode = _windEffectNodes[i] as WindEffectNode;
				if (!windEffectNode.animated)
				{
					freeNodes.Add(windEffectNode);
					if (freeNodes.Count >= count)
					{
						break;
					}
				}
			}
			return freeNodes;
		}
	}
}
