/*
 * Dash-and-burst pet skill for a color-changing monster. The monster turns red, stops following,
 * and dashes forward. On contact or after the dash time, it hides behind a bomb bullet. When that
 * bullet is marked for deletion, the monster reappears at its follow point beside the hero.
 * Counters changed in Prepare are restored by playOverAction, whether the skill reaches Over or is
 * stopped early.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
namespace GamePlay
{
	public class MonsterSkill107 : MonsterFollower
	{
		private float _effectDelay;
		private float _currentDelay;
		private float _delay;
		private MonsterSkill107Status _status;
		private Bullet bullet;
		public MonsterSkill107()
		{
		}
		
		private MonsterSkill107Status status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value)
				{
					return;
				}
				_status = value;
				// Entry actions can set status again themselves: Prepare switches straight to
				// Move, so update never sees Prepare.
				_currentDelay = 0f;
				if (_status == MonsterSkill107Status.Prepare)
				{
					playPrepareAction();
				}
				else if (_status == MonsterSkill107Status.Move)
				{
					playMoveAction();
				}
				else if (_status == MonsterSkill107Status.Animate)
				{
					playAnimateAction();
				}
				else if (_status == MonsterSkill107Status.Effect)
				{
					playEffectAction();
				}
				else if (_status == MonsterSkill107Status.Over)
				{
					playOverAction();
					_normalOver = true;
				}
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
			status = MonsterSkill107Status.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill107Status.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill107Status.Move;
				}
			}
			else if (_status == MonsterSkill107Status.Move)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill107Status.Animate;
				}
			}
			else if (_status == MonsterSkill107Status.Animate)
			{
				_currentDelay += dt;
				if (_currentDelay >= _effectDelay)
				{
					status = MonsterSkill107Status.Effect;
				}
			}
			else if (_status == MonsterSkill107Status.Effect && bullet.deleteLater)
			{
				// Effect waits until the bomb bullet is marked for deletion, then snaps the hidden
				// monster to its follow point before Over makes it visible again.
				VaryMonster varyMonster = (VaryMonster)(object)unit;
				varyMonster.setBodyPosition(getTargetVec());
				status = MonsterSkill107Status.Over;
			}
		}
		
		public override void stop()
		{
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			if (status != MonsterSkill107Status.Over)
			{
				playOverAction();
			}
			base.stop();
		}
		
		private void playPrepareAction()
		{
			// Damage is switched to Continue and is no longer triggered on contact.
			_damageObject.damageType = DamageType.Continue;
			_damageObject.triggerDamageWhenContact = false;
			VaryMonster varyMonster = (VaryMonster)(object)unit;
			varyMonster.colorIndex = VaryColorIndex.Red;
			varyMonster.isFollow = false;
			// fixtureSensorCount and disableCounterCount are adjusted here and reversed in
			// playOverAction, so the two changes must stay paired.
			varyMonster.fixtureSensorCount--;
			varyMonster.node.rotation = 0f;
			varyMonster.disableCounterCount++;
			SkeletonAnimation skeletonAnimation = cacheMgr.getSkeletonAnimationForKey(varyMonster.spineKey, false);
			varyMonster.node.addChild(skeletonAnimation, 10);
			skeletonAnimation.position = varyMonster.sa.getBonePosition(varyMonster.node, "root");
			skeletonAnimation.runRemoveActionByAnimation("shine2");
			status = MonsterSkill107Status.Move;
		}
		
		private void playMoveAction()
		{
			_delay = 0.5f;
			Monster monster = (Monster)(object)unit;
			monster.track = MonsterTrack.PetSkill3;
			// Horizontal speed is distance over time: 6.6 / 0.5 = 13.2 per second, covering 6.6
			// units in the 0.5 s Move window unless a contact ends the dash sooner.
			monster.updateLinearVelocity(6.6000004f / _delay, 0f);
		}
		
		private void playAnimateAction()
		{
			Monster monster = (Monster)(object)unit;
			monster.removeLinearVelocity();
			// With _effectDelay at zero, Animate moves to Effect on the very next update.
			_effectDelay = 0f;
			soundManager.addSound("MonsterCounterPomponRedSing");
		}
		
		private void playEffectAction()
		{
			createRedBullet();
		}
		
		private void playOverAction()
		{
			Monster monster = (Monster)(object)unit;
			monster.fixtureSensorCount++;
			monster.isFollow = true;
			monster.disableCounterCount--;
			monster.track = MonsterTrack.PetFollow;
			monster.node.visible = true;
			if (bullet != null)
			{
				// The bullet is told to delete itself and the reference is dropped, so a later
				// call cannot reach it.
				bullet.deleteLater = true;
				bullet = null;
			}
		}
		
		private void createRedBullet()
		{
			Monster monster = (Monster)(object)unit;
			monster.node.visible = false;
			UnityEngine.Vector3 bonePosition = monster.sa.getBonePosition(unit.baseNode, "root");
			Dictionary<string, object> bulletConfig = DictionaryConvert.copy<string, object>(_config);
			bulletConfig["point"] = bonePosition;
			bulletConfig["sourceUnit"] = unit;
			bulletConfig["skillId"] = skillId;
			bulletConfig["spineKey"] = "eft_boom_18";
			bulletConfig["birdSpineKey"] = monster.spineKey;
			bulletConfig["birdTrack"] = "petmode_atk2";
			bullet = unitMgr.createUnit(UnitGroup.Bullet, "PomponBombBullet", bulletConfig, -1) as Bullet;
		}
		
		public override bool checkContactUnit(Unit unit)
		{
			// Heroes are excluded from contact, so the dash is ended by other units, not by the
			// hero the monster follows.
			if (unit.group == UnitGroup.Hero)
			{
				return false;
			}
			return base.checkContactUnit(unit);
		}
		
		public override void beginContactBySingle(Contact contact)
		{
			if (status == MonsterSkill107Status.Move)
			{
				status = MonsterSkill107Status.Animate;
			}
		}
		
		/// <summary>
		/// Computes where the monster rests beside the hero. The follow bone's position is read in
		/// the hero skeleton's space, converted to world space, and then to the hero's base-node
		/// space. With no follow bone, the point starts at the origin.
		/// </summary>
		private UnityEngine.Vector3 getTargetVec()
		{
			BattleData battleData = (BattleData)(object)unit.baseNode.baseData;
			Monster monster = (Monster)(object)unit;
			Hero hero = monster.hero;
			UnityEngine.Vector3 followPoint = UnityEngine.Vector3.zero;
			if (monster.followBone != null)
			{
				followPoint = new UnityEngine.Vector3(monster.followBone.WorldX, monster.followBone.WorldY);
				followPoint = hero.sa.convertToWorldSpace(followPoint);
				followPoint = hero.baseNode.convertToNodeSpace(followPoint);
			}
			UnityEngine.Vector3 point = followPoint;
			UnityEngine.Rect spaceBox = battleData.spaceBox;
			float x = point.x;
			float y = point.y;
			UnityEngine.Vector2 bodyCollisionSize = monster.getBodyCollisionSize();
			if (hero.limitInSpace)
			{
				// When the hero is kept in the space box, the point is clamped half a body size
				// inside it: a box starting at x 0 with width 20 and a body width of 2 keeps x
				// within 1 to 19.
				x = Mathf.Min(x, spaceBox.x + spaceBox.width - bodyCollisionSize.x / 2f);
				x = Mathf.Max(x, spaceBox.x + bodyCollisionSize.x / 2f);
				y = Mathf.Min(y, spaceBox.y + spaceBox.height - bodyCollisionSize.y / 2f);
				y = Mathf.Max(y, spaceBox.y + bodyCollisionSize.y / 2f);
			}
			UnityEngine.Vector3 result = new UnityEngine.Vector3(x, y);
			return result;
		}
	}
}
