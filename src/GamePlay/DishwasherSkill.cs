/*
 * Shared base for the dishwasher skills: it picks a firing bone, spawns sunlight bullets, aims
 * bullets, and manages a muzzle effect. On start it scans the configured rounds for any sunlight
 * bullet. If one is found, the boss uses action "2" and the bone "shoot2" with no effect.
 * Otherwise it uses action "1" and the bone "shoot1" with a spine and particle effect. Subclasses
 * call startEffect and stopEffect from their state changes and wait on _sunlights, and update
 * keeps the spine effect pinned to the bone.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using GamePlay;

namespace GamePlay
{
	public class DishwasherSkill : StageCounter
	{
		/// <summary>
		/// Every sunlight bullet spawned by this skill, in creation order; subclasses poll it to
		/// decide when Wait ends, and stop clears it.
		/// </summary>
		protected List<Unit> _sunlights;
		private string _boneName;
		/// <summary>
		/// True only when no round uses a sunlight bullet; it gates startEffect, stopEffect and
		/// checkUpdateTime.
		/// </summary>
		private bool _needEffect;
		private SkeletonAnimation _effectSa;
		private Bone _effectBone;
		private CCNode _effectNode;
		
		public DishwasherSkill()
		{
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_sunlights = new List<Unit>();
			_effectSa = null;
			_effectBone = null;
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			string bossAction = "1";
			// Stops at the first round that contains a sunlight bullet; the inner break leaves the
			// bullet loop and the outer break leaves the round loop.
			foreach (Dictionary<string, object> round in _config.listValue("round", null))
			{
				foreach (string bulletKey in round.listValue("bullet", null))
				{
					Dictionary<string, object> bulletData = _config.dictionaryValue("bullet").dictionaryValue(bulletKey);
					string type = bulletData.stringValue("type");
					if (type == "sunlight")
					{
						bossAction = "2";
						break;
					}
				}
				if (bossAction == "2")
				{
					_needEffect = false;
					break;
				}
			}
			Boss boss = this.unit as Boss;
			string key = boss.data.getSpliceKey(_otherConfigName);
			// Stores the chosen action on the unit under a key built from _otherConfigName.
			this.unit.setOtherInfo(key, bossAction);
			_boneName = "shoot" + bossAction;
			_needEffect = bossAction == "1";
		}
		
		public override void update(float dt)
		{
			base.update(dt);

			if (_effectBone != null && _effectSa != null)
			{
				Boss boss = this.unit as Boss;
				// Bone coordinates are in skeleton space: converting to world space and then into
				// the effect's parent space keeps the effect on the bone as the boss moves.
				Vector3 p = new Vector3(_effectBone.WorldX, _effectBone.WorldY);
				p = boss.sa.convertToWorldSpace(p);
				p = _effectSa.parent.convertToNodeSpace(p);
				_effectSa.position = p;
				// Reduces the boss's scale to a sign, ±1, so the effect flips with the boss's
				// facing but is not resized.
				_effectSa.scaleX = boss.scaleX / Mathf.Abs(boss.scaleX);
			}
		}
		
		public override void stop()
		{
			// The list is cleared before base.stop.
			_sunlights.Clear();
			stopEffect();
			base.stop();
		}

		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			// Keys other than "sunlight" create nothing here.
			if (key == "sunlight")
			{
				createSunlightBullet(bulletObj);
			}
		}
		
		private void createSunlightBullet(Dictionary<string, object> bulletObj)
		{
			// Works on a copy so the shared bullet config is not changed when point and bone are
			// set.
			Dictionary<string, object> bullet = bulletObj.copy();
			Vector3 p = getBonePointByOtherConfig();
			bullet["point"] = p;
			bullet["bone"] = _boneName;
			
			updateBulletProperty(bullet, "sunlight");
			
			Unit sunlight = unitMgr.createUnit(UnitGroup.Bullet, "DishwasherSunlightBullet", bullet);
			_sunlights.Add(sunlight);
		}
		
		public override void updateAimBulletProperty(Dictionary<string, object> parameters)
		{
			Vector3 startV = unit.damageCenter;
			BattleData battleData = unit.baseNode.baseData as BattleData;
			Vector3 targetV = Vector3.zero;
			// An explicit room location in the parameters takes priority over the boss's current
			// enemy.
			if (parameters.containsKey("location"))
			{
				targetV = unit.getRoomLocationVec(parameters["location"].toDictionary(), false);
			}
			else
			{
				Boss boss = this.unit as Boss;
				targetV = boss.getCurrentEnemy().damageCenter;
			}
			parameters["targetVec"] = targetV;
			// The angle is measured from the unit's damage center to the target.
			parameters["targetRadian"] = Vector3Convert.radian(startV, targetV);
			parameters["className"] = "DishwasherAimBullet";
		}
		
		protected override Vector3 getBonePointByOtherConfig()
		{
			Boss boss = this.unit as Boss;
			return boss.sa.getBonePosition(boss.baseNode, _boneName);
		}
		
		protected virtual void startEffect()
		{
			if (!_needEffect)
			{
				return;
			}
			// Prevents a second effect from being created if Stay is entered again while one
			// already exists.
			if (_effectSa != null)
			{
				return;
			}
			Boss boss = this.unit as Boss;
			_effectBone = boss.sa.Skeleton.FindBone("shoot1");
			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_91");
			// The spine sits two layers above the boss, and the particle node, added below, sits
			// one layer above it.
			boss.parent.addChild(sa, boss.zOrder + 2);
			sa.setAnimationForTrack(0, "ammo1", true);
			_effectSa = sa;
			Vector3 p = new Vector3(_effectBone.WorldX, _effectBone.WorldY);
			p = boss.sa.convertToWorldSpace(p);
			p = _effectSa.parent.convertToNodeSpace(p);
			_effectSa.position = p;
			
			CCNode node = CCNode.node("Node");
			boss.parent.addChild(node, boss.zOrder + 1);
			Dictionary<string, object> skillParams = new Dictionary<string, object>();
			skillParams["bone"] = "shoot1";
			skillParams["hasParticle"] = true;
			skillParams["name"] = "eft_ammo_93.plist";
			skillParams["fixRotation"] = false;
			skillParams["positionType"] = 0;
			skillParams["parentNode"] = node;
			TriggerSkillParamsObject skill = new TriggerSkillParamsObject();
			skill.className = "HeroParticleDisplay";
			skill.tag = CommonDefine.NinjaSmokeDisplay;
			skill.parameters = skillParams;
			// The particle display is tagged with NinjaSmokeDisplay so that stopEffect can remove
			// it through the same tag.
			unit.triggerFixNextFuncSkill(skill);
			
			_effectNode = node;
		}
		
		protected virtual void stopEffect()
		{
			if (!_needEffect)
			{
				return;
			}
			if (_effectSa == null)
			{
				return;
			}
			// Removes the particle skill by its tag, detaches both nodes and drops the bone, so
			// that update stops repositioning the effect.
			unit.addFixNextFunc("removeSkill", CommonDefine.NinjaSmokeDisplay, true, 0);
			INodeChild.removeFromParent<CCNode>(ref _effectNode);
			INodeChild.removeFromParent<SkeletonAnimation>(ref _effectSa);
			_effectBone = null;
		}
		
		/// <summary>
		/// Subclasses use this to decide whether WaitOver waits for the loop to finish; without the
		/// effect the finish is immediate.
		/// </summary>
		protected virtual bool checkUpdateTime()
		{
			return _needEffect;
		}
	}
}
