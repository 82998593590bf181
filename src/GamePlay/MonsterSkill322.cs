/*
 * Runs a timed state machine for a skill that hides the monster's skeleton behind a looping effect
 * and creates bullets requested under the "shot" key, then restores the skeleton. Entering a state
 * through the status setter performs that state's actions and resets the phase timer. update
 * advances the timer: Stay moves to Wait when effectTime runs out, Wait moves to WaitOver on the
 * next frame, and WaitOver moves to Over when the closing track ends. roundStop can end Stay
 * early, and stop forces Over so the skeleton is shown and the effect removed even when the skill
 * is interrupted.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	// 火藥技能
	public class MonsterSkill322 : MonsterQualitySkill
	{
		public static string BossTrackMonsterSkill322Over = "PetSkill2";

		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime; // 非循环track轮回时间
		private SkeletonAnimation _effectSa;
		private MonsterSkill322Status _status;

		private Bullet bullet;
		private MonsterSkill322Status status
		{
			set
			{
				// A Prepare to Stay hop happens inside this setter, so the guard prevents the
				// entry actions from repeating.
				if (_status == value) {
					return;
				}

				_status = value;

				Monster me = (Monster)this.unit;

				if (_status == MonsterSkill322Status.Prepare) {
					// Prepare has no animation of its own and moves straight into Stay.
					status = MonsterSkill322Status.Stay;
				} else if ( _status == MonsterSkill322Status.Stay ) {
					// The monster's skeleton is hidden while the looping effect stands in for it,
					// and it is shown again in WaitOver.
					me.sa.visible = false;
					this._effectSa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_38", false);
					me.node.addChild(this._effectSa, me.sa.zOrder);
					this._effectSa.setAnimationForTrack(0, "petskills1", true);

					this._roundObject.loop = true;
					this._roundObject.start();
					this._currentEffectTime = 0;
					// A missing "stop" config or effectTime gives 0, so Stay ends on its first
					// update.
					_delay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(_config, "stop", null), "effectTime", 0);
				} else if ( _status == MonsterSkill322Status.WaitOver ) {
					me.sa.visible = true;
					// The closing track's returned length becomes the WaitOver wait before Over.
					this._delay = me.setTrack(BossTrackMonsterSkill322Over);
					this._effectSa.runRemoveActionByAnimation("petskills2");
					// The reference is cleared once the fade-out has begun, so removeFromParent in
					// Over only acts on a skill that was interrupted.
					this._effectSa = null;
				} else if ( _status == MonsterSkill322Status.Over ) {
					me.sa.visible = true;
					me.setTrack(MonsterTrack.PetCombineFloat, false, false);
					INodeChild.removeFromParent<SkeletonAnimation>(ref this._effectSa);
					this._normalOver = true;
				}

				_currentDelay = 0;
			}
			get
			{
				return _status;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// The setter hops from Prepare straight to Stay within this call, so the hidden
			// skeleton, the effect and the round object are all in place before the first update.
			status = MonsterSkill322Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

			if (_status == MonsterSkill322Status.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill322Status.Stay;
				}
			} else if ( _status == MonsterSkill322Status.Stay ) {
				this._currentEffectTime += dt;
				this._roundObject.update(dt);
				
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill322Status.Wait;
				}
			} else if ( _status == MonsterSkill322Status.Wait ) {
				this._currentEffectTime += dt;
				status = MonsterSkill322Status.WaitOver;
			} else if ( _status == MonsterSkill322Status.WaitOver ) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill322Status.Over;
				}
			}
		}

		public override void stop()
		{
			// Forcing Over shows the skeleton and restores the idle track. If the skill has
			// already reached Over, the same-value guard makes this a no-op.
			status = MonsterSkill322Status.Over;
			base.stop();
		}

		public override void roundStop(RoundObject roundObject)
		{
			status = MonsterSkill322Status.Wait;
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

		private void createShotBullet(Dictionary<string, object> bulletObj)
		{
			Monster me = (Monster)this.unit;
			// Bullets start from the monster's root bone, not the shoot bone that
			// bulletFollowPoint reads.
			Vector3 p1 = me.sa.getBonePosition(me.baseNode, "root");
			float angle = FloatConvert.toRadian(DictionaryConvert.floatValue(bulletObj, "angle"));
			var copyObj = DictionaryConvert.copy(bulletObj);
			copyObj["point"] = p1;
			copyObj["sourceUnit"] = this.unit;
			copyObj["skillId"] = this.skillId;
			copyObj["spineKey"] = "eft_ammo_156";
			copyObj["track"] = "ammo1";
			copyObj["loop"] = true;
			copyObj["targetRadian"] = angle;
			// Picks one of the two impact variants at random.
			copyObj["deleteAnimate"] = FloatConvert.toCCRandomMINUS11(1) > 0 ? "eft_impact_81.impact1" : "eft_impact_81.impact2";
			copyObj["needUpdateFixture"] = true;
			if (this.numberConfig != null) {
				copyObj["number"] = this.numberConfig;
			}
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", copyObj);
		}
	}
}
