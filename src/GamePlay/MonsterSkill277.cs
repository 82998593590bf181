/*
 * Turns the monster into a free-moving dash: on the effect phase it picks a target enemy, moves
 * toward it at "speed", rebounds off colliders named left, right, top or bottom, and shifts its
 * speed by "changeSpeed" on each damaging contact, up to "count" times. Contact callbacks only set
 * flags, and update applies them on the next frame while in Effect, then pushes velocity and body
 * angle to the unit again. Touching a hero unit during Stay queues Stay again, which reloads speed
 * and picks a new direction. After the over delay, the Over status restores the contact counters
 * and facing and sets _normalOver.
 */
using Hashtable = System.Collections.Hashtable;
using Array = System.Array;
using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using Rect = UnityEngine.Rect;
using Mathf = UnityEngine.Mathf;
using Int = global::IntConvert;
using Float = global::FloatConvert;
using Dictionary = System.Collections.Generic.Dictionary<string, object>;
using DG.Tweening;
using Spine.Unity;

namespace GamePlay
{
	public class MonsterSkill277 : MonsterToHeroSkill
	{
		private int _currentCount;

		private int _count;

		private float _speed;

		private float _radian;

		private bool _needChangeSpeed;

		private bool _needRebound;

		private string _reboundString;

		private string _prevReboundString;

		private Vector3 _reboundPoint;

		private float _reboundTRadian;

		private bool _needChangeStatus;

		private MonsterSkill277Status _targetStatus;

		private MonsterSkill277Status _status;

		/// <summary>
		/// Assigning a status runs that status's entry work. Stay resets the speed-change counter,
		/// reloads "count" and "speed", picks a new direction, cancels Animate-tagged actions such
		/// as the rotation tween and applies velocity and angle. Over undoes the counter changes
		/// from playEffectAction. None does nothing beyond storing the value.
		/// </summary>
		private MonsterSkill277Status status
		{
			get
			{
				return this._status;
			}
			set
			{
				this._status = value;
				if (this._status == MonsterSkill277Status.Stay)
				{
					this._currentCount = 0;
					this._count = DictionaryConvert.intValue<string, object>(this._config, "count", 0);
					this._speed = DictionaryConvert.floatValue<string, object>(this._config, "speed", 0f);
					this.updateRadian();
					this.unit.node.stopActionByTag(CommonDefine.Animate);
					this.unit.updateLinearVelocity(this._speed, this._radian);
					this.unit.fixAngle(this._radian);
					Monster monster = (Monster)this.unit;
					monster.track = MonsterTrack.PetSkill1;
				}
				else if (this._status == MonsterSkill277Status.Over)
				{
					Monster monster = (Monster)this.unit;
					// These reverse the decrement of fixtureSensorCount and the increment of
					// presolveMonsterContactBossCount made in playEffectAction, so the counts stay
					// balanced only if Over is entered once for each effect phase.
					monster.hero.presolveMonsterContactBossCount--;
					monster.fixtureSensorCount++;
					this.faceHeroDirect = true;
					monster.fixAngleType = FixAngleType.None;
					this._normalOver = true;
				}
			}
		}

		protected override MonsterToHeroSkill.MonsterToHeroSkillStatus skillStatus
		{
			get
			{
				return base.skillStatus;
			}
			set
			{
				// Entering the base Over phase clears _normalOver, so the skill does not finish
				// until update's over delay has elapsed and the Over status sets it again.
				base.skillStatus = value;
				if (value == MonsterToHeroSkill.MonsterToHeroSkillStatus.Over)
				{
					this._normalOver = false;
				}
			}
		}

		public MonsterSkill277()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			this._damageObject.damageType = DamageType.Continue;
			this._numberObject.numberType = NumberType.Multistage;
			this.status = MonsterSkill277Status.None;
		}

		public override void stop()
		{
			base.stop();
		}

		protected override void playPrepareAction()
		{
			Monster monster = (Monster)this.unit;
			// The value returned by setTrack for PetSkill2 becomes the prepare delay.
			this._skillDelay = monster.setTrack(MonsterTrack.PetSkill2);
		}

		protected override void playAnimateAction()
		{
			this._effectDelay = 0f;
		}

		protected override void playEffectAction()
		{
			Monster monster = (Monster)this.unit;
			this._skillDelay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(this._config, "stop", null), "effectTime", 0f);
			monster.isFollow = false;
			monster.fixtureSensorCount--;
			monster.increaseContactSpace();
			monster.hero.presolveMonsterContactBossCount++;
			monster.node.rotation = 0f;
			monster.fixAngleType = FixAngleType.Sprite;
			this.faceHeroDirect = false;
			// Must come after fixAngleType is set to Sprite, because the Stay setter fixes the body
			// angle straight away.
			this.status = MonsterSkill277Status.Stay;
			// The tween is tagged Animate so that a later entry into Stay can stop it, and the
			// rotation is set to 0 again after it starts.
			Tween tween = monster.node.rotateTo(monster.node.rotation, 0.5f);
			tween.id = CommonDefine.Animate;
			monster.node.rotation = 0f;
		}

		protected override void playOverAction()
		{
			// Stops the dash and resets rotation and layer; the value returned by setTrack for
			// PetSkill5 becomes the over delay, which update counts up from zero.
			this.unit.removeLinearVelocity();
			Monster monster = (Monster)this.unit;
			monster.node.rotation = 0f;
			monster.currentLayer = UnitLayer.Monster;
			this._skillDelay = monster.setTrack(MonsterTrack.PetSkill5);
			this._currentSkillDelay = 0f;
		}

		public override void update(float dt)
		{
			base.update(dt);
			// A status change queued by a contact callback is applied here, at the start of the
			// next update, rather than inside the callback.
			if (this._needChangeStatus)
			{
				this._needChangeStatus = false;
				this.status = this._targetStatus;
			}
			// Speed change and rebound update _speed and _radian before they are pushed to the
			// body, so a bounce takes effect in the same frame.
			if (this.skillStatus == MonsterToHeroSkill.MonsterToHeroSkillStatus.Effect)
			{
				this.updateChangeSpeed(dt);
				this.updateRebound(dt);
				this.unit.updateLinearVelocity(this._speed, this._radian);
				this.unit.fixAngle(this._radian);
			}
			else if (this.skillStatus == MonsterToHeroSkill.MonsterToHeroSkillStatus.Over)
			{
				this._currentSkillDelay += dt;
				if (this._currentSkillDelay >= this._skillDelay)
				{
					this.status = MonsterSkill277Status.Over;
				}
			}
		}

		private void updateRebound(float dt)
		{
			if (!this._needRebound)
			{
				return;
			}
			this._needRebound = false;
			if (!this.checkRebound())
			{
				return;
			}
			this._radian = this._reboundTRadian;
			this.createSpaceContactAnimation(this._reboundPoint);
		}

		private void updateChangeSpeed(float dt)
		{
			if (!this._needChangeSpeed)
			{
				return;
			}
			this._needChangeSpeed = false;
			// After "count" speed changes, further hits are ignored until Stay resets the counter.
			// Example: count 3, speed 10, changeSpeed -2 and minSpeed 5 give speeds of 8, 6 and 5,
			// and the speed then stays at 5.
			if (this._currentCount >= this._count)
			{
				return;
			}
			this._currentCount++;
			this._speed += DictionaryConvert.floatValue<string, object>(this._config, "changeSpeed", 0f);
			this._speed = Mathf.Max(DictionaryConvert.floatValue<string, object>(this._config, "minSpeed", 0f), this._speed);
			if (this._currentCount == 1)
			{
				Monster monster = (Monster)this.unit;
				monster.track = MonsterTrack.PetSkill3;
			}
		}

		private void updateRadian()
		{
			Monster monster = (Monster)this.unit;
			Hero hero = monster.hero;
			System.Collections.Generic.List<Unit> currentEnemys = monster.getCurrentEnemys();
			// Enemies are ordered by vertical distance from the hero's damage center, nearest
			// first, and the loop then takes the first one that passes the side check.
			currentEnemys.Sort(new System.Comparison<Unit>(delegate(Unit e1, Unit e2)
			{
				float y = e1.damageCenter.y;
				float y2 = hero.damageCenter.y;
				float distance1 = Mathf.Abs(y - y2);
				y = e2.damageCenter.y;
				y2 = hero.damageCenter.y;
				float distance2 = Mathf.Abs(y - y2);
				return distance1.CompareTo(distance2);
			}));
			Unit target = null;
			for (int i = 0; i < currentEnemys.Count; i++)
			{
				Unit enemy = currentEnemys[i];
				// Only enemies on the hero's facing side are kept: left of the hero for Left,
				// right for Right. If none remain, the monster heads directly away from the
				// hero.
				if (hero.direct == HeroDirect.Left)
				{
					if (enemy.damageCenter.x > hero.damageCenter.x)
					{
						continue;
					}
				}
				if (hero.direct == HeroDirect.Right)
				{
					if (enemy.damageCenter.x < hero.damageCenter.x)
					{
						continue;
					}
				}
				target = enemy;
				break;
			}
			if (target != null)
			{
				this._radian = Vector3Convert.radian(this.unit.bodyCenter, target.damageCenter, 0);
			}
			else
			{
				this._radian = Vector3Convert.radian(monster.hero.bodyCenter, this.unit.bodyCenter, 0);
			}
		}

		private bool checkRebound()
		{
			// reverseAngle is the travel direction turned back, in whole degrees: travelling at 30
			// degrees gives 210. normalAngle is the collider's inward normal: 0 for left, 180 for
			// right, 270 for top and 90 for bottom.
			Vector2 bodyVelocity = this.unit.getBodyVelocity();
			float travelRadian = Vector3Convert.radian(bodyVelocity, 0);
			int reverseAngle = ObjectConvert.toInt(FloatConvert.toAngle(travelRadian) + 180f, 0) % 360;
			int normalAngle = 0;
			if (this._reboundString == Lowercase.Left)
			{
				normalAngle = 0;
			}
			else if (this._reboundString == Lowercase.Right)
			{
				normalAngle = 180;
			}
			else if (this._reboundString == Lowercase.Top)
			{
				normalAngle = 270;
			}
			else if (this._reboundString == Lowercase.Bottom)
			{
				normalAngle = 90;
			}
			float to = IntConvert.toRadian(normalAngle);
			// The angle between the reversed travel direction and the normal; above 90 degrees the
			// body is moving away from that collider, and no rebound happens.
			float offsetRadian = Vector3Convert.radian(Vector3.zero, Mathf.Cos(travelRadian + FC.PI), Mathf.Sin(travelRadian + FC.PI), FloatConvert.toV3(to));
			int offsetAngle = ObjectConvert.toInt(Mathf.Abs(FloatConvert.toAngle(offsetRadian)), 0) % 360;
			if (offsetAngle > 90)
			{
				return false;
			}
			// Mirrors the reversed direction about the normal: hitting the bottom (normal 90)
			// while travelling at 300 degrees gives a reverse of 120 and a rebound of 180 - 120 =
			// 60, so the vertical motion flips and the horizontal motion is kept.
			int reboundAngle = normalAngle * 2 - reverseAngle;
			float reboundRadian = Int.toRadian(reboundAngle);
			// Remembering the collider just bounced off lets beginContactWithSpace skip repeat
			// contacts with it until a different collider is touched.
			this._prevReboundString = this._reboundString;
			this._reboundString = null;
			this._reboundTRadian = reboundRadian;
			return true;
		}

		public override void triggerTargetDamageByContact(Unit unit, Contact contact)
		{
			base.triggerTargetDamageByContact(unit, contact);
			this.createDamageContactAnimation(contact);
			// Only a flag is set here, and updateChangeSpeed applies the change during the next
			// Effect update.
			this._needChangeSpeed = true;
		}

		public override void beginContactWithSpace(Contact contact)
		{
			// A contact with the same collider as the last rebound is ignored, while a collider
			// with no name always passes when the previous name was also null.
			if (contact.otherColliderName != this._prevReboundString || (contact.otherColliderName == null && this._prevReboundString == null))
			{
				this._needRebound = true;
				this._reboundString = contact.otherColliderName;
				this._reboundPoint = contact.contactPoint;
			}
		}

		protected override void beginContact(Contact contact)
		{
			Unit otherUnit = contact.otherUnit;
			if (otherUnit.group == UnitGroup.Hero)
			{
				// Hero contact has an effect only during Stay. It queues Stay again, advances the
				// multistage number index and plays an impact animation and a sound.
				if (this._status == MonsterSkill277Status.Stay)
				{
					this._needChangeStatus = true;
					this._targetStatus = MonsterSkill277Status.Stay;
					this.createSpaceContactAnimationWithContact(contact);
					this.soundManager.addSound("MonsterCounterTroopa");
					this._numberObject.numberIndex++;
				}
			}
			else
			{
				base.beginContact(contact);
			}
		}

		public override bool canUpdateDamage()
		{
			// Damage is updated only while the dash is in Stay.
			return this._status == MonsterSkill277Status.Stay;
		}

		private void createSpaceContactAnimationWithContact(Contact contact)
		{
			Vector3 contactPoint = contact.contactPoint;
			// A contact point of exactly zero is treated as having no point, and no animation is
			// spawned.
			if (contactPoint == Vector3.zero)
			{
				return;
			}
			this.createSpaceContactAnimation(contactPoint);
		}

		private void createSpaceContactAnimation(Vector3 point)
		{
			string[] animationNames = new string[]
			{
				"impact1",
				"impact2"
			};
			// Picks impact1 or impact2 at random.
			int index = Int.toCCRandomIndex(animationNames.Length);
			string name = animationNames[index];
			this.createContactAnimation(name, point);
		}

		private void createDamageContactAnimation(Contact contact)
		{
			Vector3 contactPoint = contact.contactPoint;
			if (contactPoint == Vector3.zero)
			{
				return;
			}
			this.createContactAnimation("impact3", contactPoint);
		}

		/// <summary>
		/// Adds an "eft_impact_36" skeleton under the battle fore-animation node at the given point
		/// and passes the chosen animation name to runRemoveActionByAnimation.
		/// </summary>
		private void createContactAnimation(string name, Vector3 point)
		{
			string tag = ShowTag.BattleForeAnimateNode;
			string spineKey = "eft_impact_36";
			int zOrder = this.animeMgr.getZOrder(tag, spineKey);
			SkeletonAnimation skeletonAnimation = this.cacheMgr.getSkeletonAnimationForKey(spineKey, false);
			this.unit.baseNode.getChild(tag, false).addChild(skeletonAnimation, zOrder);
			skeletonAnimation.position = point;
			skeletonAnimation.runRemoveActionByAnimation(name);
		}
	}
}
