/*
 * Runs a pet skill as a timed state machine. Prepare plays a windup track with the unit stealthed
 * and a full-screen effect shown, and Attack loops that effect for the configured effect time.
 * AttackOver fires one blade bullet and spends a secondary use, and Over cleans up and flags
 * normal completion. Stages change only through the status setter, whose entry code stores each
 * stage's duration in _delay. update advances stages by timer, and an item-box touch notification
 * can cut Attack short.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using QuavoLin.NotificationCenter;
namespace GamePlay
{
	public class MonsterSkill105 : MonsterFollower
	{
		private float _effectTime;
		private float _currentDelay;
		private float _delay;
		private SkeletonAnimation _effectSa;
		private MonsterSkill105Status _status;
		private bool _stealth;
		private bool _disableMonsterSkill;
		public MonsterSkill105()
		{
		}
		
		/// <summary>
		/// Entry code runs only on a real change, and each entry resets _currentDelay so the next
		/// timer starts from zero.
		/// </summary>
		private MonsterSkill105Status status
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
				_currentDelay = 0f;
				Monster monster = (Monster)(object)unit;
				if (_status == MonsterSkill105Status.Prepare)
				{
					disableMonsterSkill = true;
					stealth = true;
					_delay = monster.setTrack(MonsterTrack.PetSkill1);
					// The effect animation created here is reused by Attack and AttackOver, so
					// those states rely on Prepare having run first.
					_effectSa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_21", false);
					INode node = unit.baseNode.getChild(ShowTag.BattleSpaceForegroundNode, false);
					node.addChild(_effectSa, Floor.TwelfthFloor);
					_effectSa.setAnimationForTrack(0, "petskills1", false, 0f);
					_effectSa.position = UnityEngine.Vector3.zero;
					UnityEngine.Vector2 viewSize = (UnityEngine.Vector2)SingletonData<Director>.Instance.viewSize;
					// y is the view height in the units of Space.OriginSize.x: for example, a
					// width of 20 on a 1920 by 1080 view gives 20 * 1080 / 1920 = 11.25, which is
					// then divided by the fixed constant to scale the effect vertically.
					float y = Space.OriginSize.x * viewSize.y / viewSize.x;
					_effectSa.scaleY = y / 12.369f;
				}
				else if (_status == MonsterSkill105Status.Attack)
				{
					disableMonsterSkill = false;
					monster.track = MonsterTrack.PetSkill2;
					_effectSa.setAnimationForTrack(0, "petskills2", true, 0f);
					// Attack lasts stop.effectTime from the config; a missing value gives 0, so
					// Attack ends on the next update.
					_delay = _effectTime;
				}
				else if (_status == MonsterSkill105Status.AttackOver)
				{
					_delay = monster.setTrack(MonsterTrack.PetSkill4);
					_effectSa.setAnimationForTrack(0, "petskills3", false, 0f);
					stealth = false;
					createBullet();
					// One secondary use is spent on both the skill data and the item box, and
					// items are disabled again for the closing animation.
					skillData.useSecondary();
					battleUI.skillBox.itemBox.useSecondary();
					disableMonsterSkill = true;
				}
				else if (_status == MonsterSkill105Status.Over)
				{
					INodeChild.removeFromParent<SkeletonAnimation>(ref _effectSa);
					disableMonsterSkill = false;
					stealth = false;
					monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
					_normalOver = true;
				}
			}
		}
		
		/// <summary>
		/// The guard ensures addStealth and removeStealth are each called once per change, not on
		/// every assignment.
		/// </summary>
		private bool stealth
		{
			get
			{
				return _stealth;
			}
			set
			{
				if (_stealth == value)
				{
					return;
				}
				Monster monster = (Monster)(object)unit;
				_stealth = value;
				if (_stealth)
				{
					monster.addStealth(0.5f);
				}
				else
				{
					monster.removeStealth();
				}
			}
		}
		
		private bool disableMonsterSkill
		{
			get
			{
				return _disableMonsterSkill;
			}
			set
			{
				if (_disableMonsterSkill == value)
				{
					return;
				}
				_disableMonsterSkill = value;
				if (_disableMonsterSkill)
				{
					skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
				}
				else
				{
					skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
				}
			}
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_effectTime = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(parameters, "stop", null), "effectTime", 0f);
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack);
			// While this registration is active, a touch on the disabled item box ends Attack
			// early; stop removes the registration.
			noticeCenter.Register(Combiner.ItemBoxDisabledTouchNotification, this, delegate(NotificationMessage msg)
			{
				itemBoxDisabledTouch(msg);
			});
			status = MonsterSkill105Status.Prepare;
		}
		
		public override void stop()
		{
			// Forcing Over runs the cleanup even when stop comes mid-skill; if the skill is
			// already Over, the setter does nothing.
			status = MonsterSkill105Status.Over;
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack);
			noticeCenter.RemoveRegister(Combiner.ItemBoxDisabledTouchNotification, this, null);
			base.stop();
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill105Status.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill105Status.Attack;
				}
			}
			else if (_status == MonsterSkill105Status.Attack)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill105Status.AttackOver;
				}
			}
			else if (_status == MonsterSkill105Status.AttackOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill105Status.Over;
				}
			}
		}
		
		private void createBullet()
		{
			Monster monster = (Monster)(object)unit;
			SkeletonAnimation skeletonAnimation = cacheMgr.getSkeletonAnimationForKey(monster.spineKey, false);
			monster.node.parent.addChild(skeletonAnimation, monster.node.zOrder + 1);
			skeletonAnimation.position = monster.position;
			skeletonAnimation.runRemoveActionByAnimation("heromode_atk2_3");
			string boneName = "root";
			UnityEngine.Vector3 bonePosition = skeletonAnimation.getBonePosition(monster.baseNode, boneName);
			// The bullet gets a copy of the config, so the keys written below leave _config
			// unchanged.
			Dictionary<string, object> bulletConfig = DictionaryConvert.copy<string, object>(_config);
			bulletConfig["point"] = bonePosition;
			bulletConfig["sourceUnit"] = unit;
			bulletConfig["skillId"] = skillId;
			bulletConfig["spineKey"] = "eft_petskills_20";
			// The track name is petskills followed by one more than the index returned by
			// toWDRandomIndex(2).
			bulletConfig["track"] = "petskills" + (IntConvert.toWDRandomIndex(2) + 1);
			bulletConfig["loop"] = false;
			bulletConfig["skeletonNode"] = skeletonAnimation;
			bulletConfig["bone"] = boneName;
			monster.unitMgr.createUnit(UnitGroup.Bullet, "MonsterCockWarriorBladeBullet", bulletConfig, -1);
		}
		
		private void itemBoxDisabledTouch(NotificationMessage msg)
		{
			if (status == MonsterSkill105Status.Attack)
			{
				status = MonsterSkill105Status.AttackOver;
			}
		}
	}
}
