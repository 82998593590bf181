/*
 * Runs a timed boss skill that summons copies of the monster at configured room locations and
 * fires bullets from them while a looping round plays. A setter-driven state machine moves through
 * Prepare, Stay, Wait, WaitOver, Disappear and Over. Entering each state sets up its animations
 * and the wait stored in _delay, while update counts elapsed time and advances the state. Stay
 * ends either when the configured effect time runs out or when the round object calls roundStop.
 * Bullets arrive through createOtherBullet and leave from the "shoot" bone of a chosen copy.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	// 蟑螂侦察机技能
	public class MonsterSkill319 : MonsterQualitySkill
	{
		public static string BossTrackMonsterSkill319 = "PetSkill5";

		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime; // 非循环track轮回时间

		/// <summary>
		/// Copies created on entering Stay; they are removed and the list cleared on entering Over.
		/// </summary>
		private List<SkeletonAnimation> _nodes;
		private MonsterSkill319Status _status;
		/// <summary>
		/// Assigning the current value does nothing. Otherwise the matching setup runs and the
		/// timer resets afterwards, so each state's wait starts from zero.
		/// </summary>
		private MonsterSkill319Status status
		{
			set
			{
				if (_status == value) {
					return;
				}

				_status = value;

				Monster me = (Monster)this.unit;

				// Plays the boss track, whose returned duration sets the Prepare wait, and adds
				// two one-shot effects at the eye and shadow bones.
				if (_status == MonsterSkill319Status.Prepare) {
					_delay = me.setTrack(BossTrackMonsterSkill319);
					SkeletonAnimation eftNode = this.createEffect("petskills1", me.sa, "eye_shine");
					eftNode.zOrder = me.node.zOrder;
					SkeletonAnimation eftNode2 = this.createEffect("petskills2", me.sa, "shadow_ctrl");
					eftNode2.zOrder = me.node.zOrder - 1;
				} else if ( _status == MonsterSkill319Status.Stay ) {
					me.setTrack(MonsterTrack.PetCombineFloat, false, false);

					// Creates one copy per location entry, each looping "heromode_atk3_4" with its
					// own shadow effect. The Stay length comes from "effectTime" inside "stop" and
					// defaults to 0.
					List<object> locations = DictionaryConvert.listValue<string, object>(_config, "locations", null);
					foreach (Dictionary<string, object> l in locations) {
						Vector3 p = this.unit.getRoomLocationVec(l, true);
						Vector3 p1 = p;
						SkeletonAnimation node = cacheMgr.getSkeletonAnimationForKey(me.spineKey, false);
						me.node.parent.addChild(node, me.node.zOrder);
						node.position = p1;
						node.setAnimationForTrack(0, "heromode_atk3_4", true);
						this._nodes.Add(node);

						SkeletonAnimation eftNode2 = this.createEffect("petskills2", node, "shadow_ctrl");
						eftNode2.zOrder = node.zOrder - 1;
					}

					this._roundObject.loop = true;
					this._roundObject.start();
					this._currentEffectTime = 0;
					_delay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(_config, "stop", null), "effectTime", 0);
					this.disableAttack = false;
				} else if ( _status == MonsterSkill319Status.WaitOver ) {
					// Waits until the copies' looping animation reaches the end of a cycle,
					// measured on the first copy. Example: a 0.5 s duration with 1.2 s elapsed
					// gives ceil(2.4) * 0.5 - 1.2 = 0.3 s.
					SkeletonAnimation sa = this._nodes[0];
					float duration = sa.state.GetCurrent(0).Animation.Duration;
					this._delay = Mathf.Ceil(this._currentEffectTime / duration) * duration - this._currentEffectTime;
				} else if ( _status == MonsterSkill319Status.Disappear ) {
					{
						// Every copy plays its exit animation once; _delay ends up as the duration
						// of the last copy processed.
						foreach (SkeletonAnimation sa in this._nodes) {
							Spine.TrackEntry animationEntry = sa.setAnimationForTrack(0,  "heromode_atk3_5", false);
							_delay = animationEntry.Animation.Duration;
							SkeletonAnimation eftNode2 = this.createEffect("petskills2", sa, "shadow_ctrl");
							eftNode2.zOrder = sa.zOrder - 1;
						}
					}
				} else if ( _status == MonsterSkill319Status.Over ) {
					foreach (SkeletonAnimation node in this._nodes) {
						node.removeFromParent();
					}

					this._nodes.Clear();
					// Marks the skill as having finished normally.
					this._normalOver = true;
				}

				_currentDelay = 0;
			}
			get
			{
				return _status;
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_nodes = new List<SkeletonAnimation>();
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = MonsterSkill319Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

			if (_status == MonsterSkill319Status.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill319Status.Stay;
				}
			} else if ( _status == MonsterSkill319Status.Stay ) {
				this._currentEffectTime += dt;
				this._roundObject.update(dt);
				
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill319Status.Wait;
				}
			} else if ( _status == MonsterSkill319Status.Wait ) {
				this._currentEffectTime += dt;
				status = MonsterSkill319Status.WaitOver;
			} else if ( _status == MonsterSkill319Status.WaitOver ) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill319Status.Disappear;
				}
			} else if ( _status == MonsterSkill319Status.Disappear ) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill319Status.Over;
				}
			}
		}

		/// <summary>
		/// Forces Over so the copies are removed before the base stop.
		/// </summary>
		public override void stop()
		{
			status = MonsterSkill319Status.Over;
			base.stop();
		}

		/// <summary>
		/// Ends Stay early when the round stops.
		/// </summary>
		public override void roundStop (RoundObject roundObject)
		{
			status = MonsterSkill319Status.Wait;
		}

		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			if (key == "shot") {
				this.createShotBullet(bulletObj);
			}
		}

		private Vector3 bulletFollowPoint()
		{
			Monster me = (Monster)this.unit;
			return me.sa.getBonePosition(me.baseNode, "shoot");
		}

		/// <summary>
		/// Shifts the 1-based "index" down by one and clamps it into the copy list, so 0 maps to
		/// the first copy and 5 with two copies maps to the second. The angle is converted to
		/// radians, and the bullet starts at that copy's "shoot" bone.
		/// </summary>
		private void createShotBullet(Dictionary<string, object> bulletObj)
		{
			float angle = FloatConvert.toRadian(DictionaryConvert.floatValue(bulletObj, "angle"));
			int index = Mathf.Min(Mathf.Max(0, DictionaryConvert.intValue(bulletObj, "index") - 1), this._nodes.Count - 1);
			SkeletonAnimation node = this._nodes[index];
			Vector3 p1 = node.getBonePosition(this.unit.baseNode, "shoot");

			var copyObj = DictionaryConvert.copy(bulletObj);
			copyObj["point"] = p1;
			copyObj["sourceUnit"] = this.unit;
			copyObj["skillId"] = this.skillId;
			copyObj["spineKey"] = "eft_ammo_162";
			copyObj["track"] = "ammo2";
			copyObj["loop"] = true;
			copyObj["targetRadian"] = angle;
			copyObj["deleteAnimate"] = "eft_impact_77.impact" + (IntConvert.toWDRandomIndex(2) + 1);
			if (this.numberConfig != null) {
				copyObj["number"] = this.numberConfig;
			}
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterCockWarriorBullet", copyObj);
		}

		/// <summary>
		/// Takes a cached effect skeleton, attaches it to the monster's node and places it at the
		/// given skeleton's bone, converted into that node's space. It then plays the track through
		/// runRemoveActionByAnimation.
		/// </summary>
		private SkeletonAnimation createEffect(string track, SkeletonAnimation sa, string bone)
		{
			SkeletonAnimation eftNode = cacheMgr.getSkeletonAnimationForKey("eft_petskills_36", false);
			unit.node.addChild(eftNode);
			eftNode.position = sa.getBonePosition(eftNode.parent, bone);
			eftNode.runRemoveActionByAnimation(track);
			return eftNode;
		}
	}
}
