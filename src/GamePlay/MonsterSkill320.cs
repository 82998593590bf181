/*
 * Runs a timed boss skill in which the monster turns partly stealthed behind a full-screen effect
 * while a looping round plays and bullets are fired from the monster. A setter-driven state
 * machine goes through Prepare, Stay, Wait, WaitOver and Over. update counts time against _delay
 * to advance it, and roundStop forces Wait early. After the closing track ends, the monster
 * returns to its float track and the skill reports a normal finish, which stop uses to decide
 * whether the effect must still be removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	// 啟迪精靈技能
	public class MonsterSkill320 : MonsterQualitySkill
	{
		public static string BossTrackMonsterSkill320Prepare = "PetSkill5";
		public static string BossTrackMonsterSkill320 = "PetSkill6";
		public static string BossTrackMonsterSkill320Over = "PetSkill7";

		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime; // 非循环track轮回时间
		private SkeletonAnimation _effectSa;
		private MonsterSkill320Status _status;
		/// <summary>
		/// There is no equality check, so assigning any value, even the current one, reruns its
		/// setup and resets the timer.
		/// </summary>
		private MonsterSkill320Status status
		{
			set
			{
				_status = value;

				Monster me = (Monster)this.unit;

				if (_status == MonsterSkill320Status.Prepare) {
					// The screen effect plays "petskills1" once and then loops "petskills2",
					// queued after the intro's duration. It sits at the origin on the twelfth
					// floor of the foreground node.
					_delay = me.setTrack(BossTrackMonsterSkill320Prepare);
					_effectSa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_21", false);
					var parent = unit.baseNode.getChild(ShowTag.BattleSpaceForegroundNode);
					parent.addChild(_effectSa, Floor.TwelfthFloor);
					Spine.TrackEntry introEntry = _effectSa.setAnimationForTrack(0, "petskills1", false);
					_effectSa.state.AddAnimation(0, "petskills2", true, introEntry.Animation.Duration);
					_effectSa.position = Vector3.zero;
					Vector2 viewSize = SingletonData<Director>.Instance.viewSize;
					// Takes the screen height that matches the view's aspect ratio at the origin
					// width, divides it by a fixed constant, and uses the result as the vertical
					// scale.
					float newHeight = Space.OriginSize.x * viewSize.y / viewSize.x;
					_effectSa.scaleY = newHeight / 12.369f;

					SkeletonAnimation eftNode = this.createEffect("petskills1", me.sa, "eye_shine");
					eftNode.zOrder = me.node.zOrder;
					SkeletonAnimation eftNode2 = this.createEffect("petskills2", me.sa, "shadow_ctrl");
					eftNode2.zOrder = me.node.zOrder - 1;
				} else if ( _status == MonsterSkill320Status.Stay ) {
					// Stealth is applied here and removed only in stop.
					this.stealth = true;
					me.track = BossTrackMonsterSkill320;
					this._roundObject.loop = true;
					this._roundObject.start();
					this._currentEffectTime = 0;
					_delay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(_config, "stop", null), "effectTime", 0);
				} else if ( _status == MonsterSkill320Status.WaitOver ) {
					// Aligns the end to a full cycle of the current track. With a 0.8 s cycle and
					// 2.0 s elapsed, ceil(2.5) * 0.8 - 2.0 = 0.4 s more.
					float duration = me.getTrackAnimateDelay(me.track);
					this._delay = Mathf.Ceil(this._currentEffectTime / duration) * duration - this._currentEffectTime;
				} else if ( _status == MonsterSkill320Status.Over ) {
					this._delay = me.setTrack(BossTrackMonsterSkill320Over);
					// The effect plays its closing animation and is released, so the skill keeps
					// no reference.
					this._effectSa.runRemoveActionByAnimation("petskills3");
                    this._effectSa = null;
				}

				_currentDelay = 0;
			}
			get
			{
				return _status;
			}
		}
		private bool _stealth;
		/// <summary>
		/// Calls addStealth or removeStealth only when the value changes.
		/// </summary>
		private bool stealth
		{
			set
			{
				if (this._stealth == value) {
					return ;
				}

				Monster me = (Monster)this.unit;
				this._stealth = value;
				if ( this._stealth) {
					me.addStealth(0.5f);
				} else {
					me.removeStealth();
				}
			}
			get
			{
				return _stealth;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = MonsterSkill320Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

			if (_status == MonsterSkill320Status.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill320Status.Stay;
				}
			} else if ( _status == MonsterSkill320Status.Stay ) {
				this._currentEffectTime += dt;
				this._roundObject.update(dt);
				
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill320Status.Wait;
				}
			} else if ( _status == MonsterSkill320Status.Wait ) {
				this._currentEffectTime += dt;
				status = MonsterSkill320Status.WaitOver;
			} else if ( _status == MonsterSkill320Status.WaitOver ) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill320Status.Over;
				}
			} else if ( _status == MonsterSkill320Status.Over ) {
				// Once the closing track has played, the monster goes back to its float track and
				// the skill reports a normal finish.
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					Monster me = (Monster)this.unit;
					me.setTrack(MonsterTrack.PetCombineFloat, false, false);
					this._normalOver = true;
				}
			}
		}

		/// <summary>
		/// After a normal finish the effect was already handed off in Over, so only the reference
		/// is cleared; otherwise it is removed from its parent here.
		/// </summary>
		public override void stop()
		{
			this.stealth = false;
			if (_normalOver) {
				this._effectSa = null;
			} else {
				INodeChild.removeFromParent<SkeletonAnimation>(ref this._effectSa);
			}
			base.stop();
		}

		public override void roundStop (RoundObject roundObject)
		{
			status = MonsterSkill320Status.Wait;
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
		/// Bullets start at the monster's "followAttack" bullet point, with the angle converted to
		/// radians and one of three impact animations chosen at random.
		/// </summary>
		private void createShotBullet(Dictionary<string, object> bulletObj)
		{
			Monster me = (Monster)this.unit;
			float angle = DictionaryConvert.floatValue(bulletObj, "angle");
			var copyObj = DictionaryConvert.copy(bulletObj);
			copyObj["point"] = me.getBulletPoint("followAttack");
			copyObj["sourceUnit"] = this.unit;
			copyObj["skillId"] = this.skillId;
			copyObj["spineKey"] = "eft_ammo_162";
			copyObj["track"] = "ammo1";
			copyObj["loop"] = true;
			copyObj["targetRadian"] = FloatConvert.toRadian(angle);
			copyObj["deleteAnimate"] = "eft_impact_59.impact" + (IntConvert.toWDRandomIndex(3) + 1);
			if (this.numberConfig != null) {
				copyObj["number"] = this.numberConfig;
			}
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterCockWarriorBullet", copyObj);
		}

		/// <summary>
		/// Attaches a cached effect skeleton to the monster's node, places it at a bone of the
		/// given skeleton converted into that node's space, and plays the track through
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
