/*
 * Runs a boss's configured group skill on top of the shared contact-damage flow of
 * DamageGroupSkill, and adds boss-specific presentation: a named skill announcement through the
 * unit's skillManager, per-boss missile bullets, optional rotation toward a point and a toggled
 * level-1 defense option. initialize reads the config and builds optional round and path helpers,
 * which report back through the delegate hooks at the end. startWithUnit resolves the boss's other
 * config and announces the skill before the base start-up, and stop detaches the helpers and ends
 * the announcement. Every contact phase with heroes, monsters, ships and bosses reaches the
 * inherited damage handling. Most helpers cast unit to Boss, so the skill must run on a Boss.
 */
using UnityEngine;
using QuavoLin;
using System.Collections.Generic;

namespace GamePlay
{
	public class BossGroupSkill: DamageGroupSkill, PathObjectDelegate, RoundObjectDelegate
	{
		/// <summary>
		/// Records whether the level-1 defense option is applied, so add and remove each post their
		/// option change only once per toggle.
		/// </summary>
		bool _hasLv1Defense;

		/// <summary>
		/// Boss data entry named by _otherConfigName and resolved in startWithUnit; it stays null
		/// before that and when no name is configured.
		/// </summary>
		protected Dictionary<string, object> _otherConfig;
		protected string _otherConfigName;

		protected RoundObject _roundObject;
		protected PathObject _pathObject;

		/// <summary>
		/// Collects the names reported to skillManager; skillBegin and skillEnd are only called
		/// when it reports exist.
		/// </summary>
		UnitSkillNameObject _nameObject;

		public BossGroupSkill()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			_nameObject = new UnitSkillNameObject();
			// The name lookup and the round and path key checks read the same dictionary, because
			// GroupSkill stores parameters as _config.
			_otherConfigName = DictionaryConvert.stringValue(_config, "otherConfigName");
			// The round and path helpers exist only when their keys are present, which is why
			// later code null-checks them.
			if (parameters.ContainsKey("round")) {
				_roundObject = new RoundObject(parameters);
				_roundObject.listener = this;
			}

			if (parameters.ContainsKey("path")) {
				_pathObject = new PathObject(parameters);
				_pathObject.listener = this;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			object skillName;
			// Filled before skillBegin below so that the announcement carries the configured
			// names.
			if (_config.TryGetValue("actualSkillName", out skillName)) {
				_nameObject.actualSkillName = ObjectConvert.toString(skillName);
			}

			if (_otherConfigName != null) {
				// The cast throws if a skill with otherConfigName runs on a unit that is not a
				// Boss.
				Boss boss = (Boss)unit;
				_nameObject.skillName = _otherConfigName;
				_otherConfig = ObjectConvert.toDictionary(boss.data.getOtherConfig(_otherConfigName));
			}

			if (_nameObject.exist) {
				unit.skillManager.skillBegin(_nameObject);
			}

			if (_pathObject != null) {
				_pathObject.unit = unit;
			}

			// The base start-up (target selection and damage listener wiring) runs after the
			// announcement and the config lookup, so _otherConfig is already set by then.
			base.startWithUnit(unit);
		}

		/// <summary>
		/// The listeners are cleared before base.stop, so the helpers no longer reach this skill
		/// through their delegates.
		/// </summary>
		public override void stop()
		{
			if (_roundObject != null) {
				_roundObject.listener = null;
			}

			if (_pathObject != null) {
				_pathObject.unit = null;
				_pathObject.listener = null;
			}

			// For damage skills _normalOver starts false (DamageGroupSkill.initialize replaces
			// GroupSkill's true), so skillEnd is only sent if something has set it to true before
			// stop.
			if (_normalOver && _nameObject.exist) {
				unit.skillManager.skillEnd(_nameObject);
			}

			base.stop();
		}

		public override void presolveContactWithHero(Contact contact)
		{
			presolveContact(contact);
		}

		public override void presolveContactWithMonster(Contact contact)
		{
			presolveContact(contact);
		}

		public override void presolveContactWithShip(Contact contact)
		{
			presolveContact(contact);
		}

		public override void endContactWithHero(Contact contact)
		{
			endContact(contact);
		}

		public override void endContactWithMonster(Contact contact)
		{
			endContact(contact);
		}

		public override void endContactWithShip(Contact contact)
		{
			endContact(contact);
		}

		public override void beginContactWithBoss(Contact contact)
		{
			beginContact(contact);
		}

		public override void presolveContactWithBoss(Contact contact)
		{
			presolveContact(contact);
		}

		public override void endContactWithBoss(Contact contact)
		{
			endContact(contact);
		}

		/// <summary>
		/// Writes into the caller's parameters dictionary in place and spawns one missile bullet
		/// for the current boss. The collision box comes from boss data for _otherConfigName when
		/// there is one, and a fresh number object is added only if the caller supplied none.
		/// </summary>
		public void createMissileBullet(Dictionary<string, object> parameters)
		{
			Boss boss = (Boss)unit;
			BulletCollisionBoxObject boxObj = boss.data.getBulletCollisionBox(this._otherConfigName);
			if (boxObj != null) {
				parameters["collisionBox"] = boxObj;
			}

			if (!parameters.ContainsKey("number")) {
				parameters["number"] = Unit.getNumberObject();
			}

			string unitKey = null;
			// Visual settings are chosen by boss.index: 3001 gets its own bullet type with no
			// spine key, the other listed indices each pick a spine key, and any unlisted index
			// falls back to the default skeleton missile.
			if (boss.index == 3001) {
				parameters["nodeFixAngle"] = 0;
				parameters["bodyFixRadian"] = 0;
				unitKey = "RockKingMissileBullet";
			} else if (boss.index == 2110) {
				parameters["spineKey"] = "eft_ammo_115";
				parameters["track"] = "ammo1";
				parameters["loop"] = true;
				unitKey = "BossMissileSkeletonBullet";
			} else if (boss.index == 5001) {
				parameters["nodeFixAngle"] = 0;
				parameters["bodyFixRadian"] = 0;
				parameters["spineKey"] = "eft_ammo_8";
				parameters["track"] = "ammo1";
				parameters["loop"] = true;
				// The impact animation name gets a randomly chosen numeric suffix on each call.
				parameters["deleteAnimate"] = "eft_impact_6.impact" + (IntConvert.toCCRandomIndex(2) + 1);
				unitKey = "BossMissileSkeletonBullet";
			} else if (boss.index == 5002) {
				parameters["nodeFixAngle"] = 0;
				parameters["bodyFixRadian"] = 0;
				parameters["spineKey"] = "eft_ammo_7";
				parameters["track"] = "ammo1";
				parameters["loop"] = true;
				unitKey = "BossMissileSkeletonBullet";
			} else if (boss.index == 3010) {
				parameters["nodeFixAngle"] = 0;
				parameters["bodyFixRadian"] = 0;
				parameters["spineKey"] = "eft_ammo_12";
				parameters["track"] = "ammo1";
				parameters["loop"] = true;
				unitKey = "BossMissileSkeletonBullet";
			} else if (boss.index == 3013) {
				parameters["nodeFixAngle"] = 0;
				parameters["bodyFixRadian"] = 0;
				parameters["spineKey"] = "eft_ammo_17";
				parameters["track"] = "ammo1";
				parameters["loop"] = true;
				unitKey = "BossMissileSkeletonBullet";
			} else {
				parameters["nodeFixAngle"] = 0;
				parameters["bodyFixRadian"] = 0;
				parameters["spineKey"] = "eft_ammo_2";
				parameters["track"] = "ammo1";
				parameters["loop"] = true;
				unitKey = "BossMissileSkeletonBullet";
			}

			// Missiles go into the Bullet group, the same group that triggerTargetDamageByContact
			// casts to Bullet.
			unitMgr.createUnit(UnitGroup.Bullet, unitKey, parameters, -1);
		}

		/// <summary>
		/// Does nothing unless the boss's other config sets needRotate to true; the three-argument
		/// overload skips this check.
		/// </summary>
		public void startRotate(float delay, Vector3 targetVec)
		{
			if (!DictionaryConvert.boolValue(_otherConfig, "needRotate", false)) {
				return;
			}

			startRotate(delay, targetVec, unit);
		}

		public void startRotate(float delay, Vector3 targetVec, Unit unit)
		{
			Vector3 centerVec = unit.damageCenter;
			Vector3 objVec = targetVec;
			float angle = Vector3Convert.angle(
				centerVec,
				Mathf.Cos(FC.PI_2),
				Mathf.Sin(FC.PI_2),
				objVec
			);
			// The rotation is 90 minus the measured angle, multiplied by scaleX so that a mirrored
			// unit (scaleX -1) turns the other way; for example an angle of 60 gives 30 degrees,
			// or -30 when mirrored.
			unit.node.rotateTo((90.0f - angle) * unit.scaleX, delay);
		}

		/// <summary>
		/// Uses the same needRotate gate as startRotate; the overload below turns the node back to
		/// 0 over delay.
		/// </summary>
		public void stopRotate(float delay)
		{
			if (!DictionaryConvert.boolValue(_otherConfig, "needRotate", false)) {
				return;
			}

			stopRotate(delay, unit);
		}

		public void stopRotate(float delay, Unit unit)
		{
			unit.node.rotateTo(0.0f, delay);
		}

		/// <summary>
		/// Idempotent: a second call before removeLv1Defense changes nothing.
		/// </summary>
		public void addLv1Defense()
		{
			if (_hasLv1Defense) {
				return;
			}
			_hasLv1Defense = true;

			Boss boss = (Boss)unit;
			boss.updateOption(BossOption.Lv1Af);
		}

		public void removeLv1Defense()
		{
			if (!_hasLv1Defense) {
				return;
			}
			_hasLv1Defense = false;

			Boss boss = (Boss)unit;
			boss.updateOption(BossOption.Lv1Di);
		}

		/// <summary>
		/// Returns the position of the bone named by "bone" in the other config, or the boss's
		/// damage center when no bone is configured.
		/// </summary>
		protected virtual Vector3 getBonePointByOtherConfig()
		{
			Boss boss = (Boss)unit;
			string bone = DictionaryConvert.stringValue(_otherConfig, "bone");
			if (bone != null) {
				return boss.sa.getBonePosition(boss.baseNode.gameObject, bone);
			}
			return boss.damageCenter;
		}

		/// <summary>
		/// Ignores its argument and always uses the shared boss normal-skill info.
		/// </summary>
		public override void getSkillInfo(Unit unit)
		{
			skillInfo = SingletonData<DataUtils>.Instance.bossNormalSkillInfo;
		}

		// RoundObjectDelegate
		public virtual void roundCreateBullet(List<object> bulletObjs,
			RoundObject roundObject)
		{
		}

		/// <summary>
		/// These round and path delegate hooks are empty here; subclasses override them to react to
		/// the helpers created in initialize.
		/// </summary>
		public virtual void roundStop(RoundObject roundObject)
		{
		}

		public virtual void roundNext(Dictionary<string, object> roundObj)
		{
		}

		// PathObjectDelegate
		public virtual void pathStart(Dictionary<string, object> pathObj)
		{
		}

		public virtual void pathStop()
		{
		}
	}
}
