/*
 * Runs a monster skill as a state machine. The body turns yellow and plays a charge animation,
 * then is hidden and replaced by two bird animations at its bird1 and bird2 bones, each with a
 * progress ring over the bird's buff2 bone. During the attack, each bird fires a straight bullet
 * from its shoot bone whenever a cooldown entry expires, and the rings show the lives display's
 * time ratio. When the configured effect time runs out, the birds and their UI are removed, the
 * body returns to its follow animation and the skill ends.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 怪物技能306.
	/// 每隔一段时间发射一轮3发子弹
	/// </summary>
	public class MonsterSkill306 : MonsterQualitySkill
	{
		/// <summary>
		/// 冷却数据
		/// </summary>
		private ExtendList<MonsterSkill306BulletData> _cooldownDatas;
		/// <summary>
		/// 节点
		/// </summary>
		private Dictionary<string, SkeletonAnimation> _nodes;
		/// <summary>
		/// 当前时间
		/// </summary>
		private float _currentDelay;
		/// <summary>
		/// 延时
		/// </summary>
		private float _delay;
		/// <summary>
		/// 状态
		/// </summary>
		private MonsterSkill306Status _status;

		/// <summary>
		/// 声音数据
		/// </summary>
		private SoundData soundData;

		/// <summary>
		/// 状态
		/// </summary>
		new private MonsterSkill306Status status
		{
			// Each new state resets the timer and runs that state's entry action, which sets
			// _delay; entering Over also marks the skill as finished normally.
			set
			{
				if (_status == value)return;
				_status = value;
				_currentDelay = 0;
				if (_status == MonsterSkill306Status.Prepare)
				{
					playPrepareAction();
				}
				else if (_status == MonsterSkill306Status.AttackPrepare)
				{
					playAttackPrepareAction();
				}
				else if (_status == MonsterSkill306Status.Attack)
				{
					playAttackAction();
				}
				else if (_status == MonsterSkill306Status.AttackOver)
				{
					playAttackOverAction();
				}
				else if (_status == MonsterSkill306Status.Over)
				{
					playOverAction();
					_normalOver = true;
				}
				return;
			}
			get { return _status; }
		}

		//初始化相关
		#region

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			//数据
			_nodes = new Dictionary<string, SkeletonAnimation>();
			//解析数据
			_cooldownDatas = new ExtendList<MonsterSkill306BulletData>();
			// The three config lists are padded to the longest by repeating their last value;
			// cooldown [1, 2, 3], angle [90] and speed [5, 6] give entries (1, 90, 5), (2, 90, 6)
			// and (3, 90, 6).
			var cooldownList = DictionaryConvert.objectValue(parameters, "cooldown", null).toObjectList();
			var angleList = DictionaryConvert.objectValue(parameters, "angle", null).toObjectList();
			var speedList = DictionaryConvert.objectValue(parameters, "speed", null).toObjectList();
			var maxCount = Mathf.Max(Mathf.Max(cooldownList.Count, angleList.Count), speedList.Count);
			for (var i = 0; i < maxCount; i++)
			{
				var data = new MonsterSkill306BulletData();
				data.cooldown = cooldownList[Mathf.Min(i, cooldownList.Count - 1)].toFloat(0);
				data.angle = angleList[Mathf.Min(i, angleList.Count - 1)].toFloat(0);
				data.speed = speedList[Mathf.Min(i, speedList.Count - 1)].toFloat(0);
				_cooldownDatas.Add(data);
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			//播放开始动作
			status = MonsterSkill306Status.Prepare;
		}

		#endregion

		//更新相关
		#region

		/// <summary>
		/// 更新
		/// </summary>
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill306Status.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill306Status.AttackPrepare;
				}
			}
			else if (_status == MonsterSkill306Status.AttackPrepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill306Status.Attack;
				}
			}
			else if (_status == MonsterSkill306Status.Attack)
			{
				// Bullets keep firing on every frame of the Attack state until the effect time
				// held in _delay runs out.
				_currentDelay += dt;
				//玩家更新
				updateAttack(dt);
				//判定结束
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill306Status.AttackOver;
				}
			}
			else if (_status == MonsterSkill306Status.AttackOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill306Status.Over;
				}
			}
			//更新
			foreach (var key in _nodes.Keys)
			{
				// This runs every frame in every state and keeps each bird's background and ring
				// on its buff2 bone; after removeNodes the dictionary is empty and the loop does
				// nothing.
				var node = _nodes[key];
				var background = ui.GetChild(key + "background");
				var progress = ui.GetChild(key + "progressNode");
				var position = node.getBonePosition(background.parent, "buff2");
				background.position = position;
				progress.position = position;
			}
		}

		/// <summary>
		/// 更新攻击
		/// </summary>
		private void updateAttack(float dt)
		{
			var monster = unit as Monster;
			//记录比例
			var livesDisplay = monster.skillManager.getSkillByTag(CommonDefine.LivesDisplay) as MonsterLivesDisplay;
			// Ring fill is the lives display ratio clamped to 0..100; currentTime 3 of maxTime 6
			// gives 50. As in createBirdNodeForBone, a missing lives display keeps the ring full.
			var progress = 100f;
			if (livesDisplay != null)
			{
				progress = Mathf.Clamp(livesDisplay.currentTime / livesDisplay.maxTime, 0, 1) * 100;
			}
			foreach (var key in _nodes.Keys)
			{
				var node = _nodes[key];
				// Each bird follows the hidden body's bone that has the same name as its key, so
				// it moves with the monster.
				node.position = monster.sa.getBonePosition(node.parent, key);
				var gProgress = ui.GetChild(key + "progressNode").asProgress;
				gProgress.value = progress;
			}
			// Each cooldown entry keeps its own timer; when it expires, each bird fires one bullet
			// with that entry's angle and speed, so two birds and three entries give up to six
			// bullets. The timer is set back to zero rather than reduced by the cooldown, so
			// leftover time from that frame is dropped.
			foreach (var data in _cooldownDatas.ToArray)
			{
				data.elapsed += dt;
				if (data.elapsed >= data.cooldown)
				{
					foreach (var key in _nodes.Keys)
					{
						var node = _nodes[key];
						// The spawn point is the bird's shoot bone, converted into the unit's base
						// node space.
						var point = node.getBonePosition(unit.baseNode, "shoot");
						createYellowBullet(point, data);
					}
					data.elapsed = 0;
				}
			}
		}

		#endregion

		/// <summary>
		/// 停止
		/// </summary>
		public override void stop()
		{
			//移除声音
			if (soundData != null)
			{
				// The looping shoot sound is removed here as well as in playAttackOverAction,
				// because the skill can be stopped during the attack.
				soundManager.removeSoundByData(soundData);
				soundData = null;
			}
			//移除节点
			removeNodes();
			//恢复身体
			var monster = unit as Monster;
			// The body is restored only when the skill did not reach Over, since playOverAction
			// has already restored it in that case.
			if (monster != null && _status != MonsterSkill306Status.Over)
			{
				monster.visible = true;
				monster.isFaceFollow = true;
			}
			base.stop();
		}

		/// <summary>
		/// 移除节点
		/// </summary>
		private void removeNodes()
		{
			foreach (var key in _nodes.Keys)
			{
				var node = _nodes[key];
				node.removeFromParent();
				var background = ui.GetChild(key + "background");
				var progress = ui.GetChild(key + "progressNode");
				FairyGUIChild.removeFromParent(background);
				FairyGUIChild.removeFromParent(progress);
			}
			// Clearing the dictionary keeps update and a later removeNodes call from touching
			// nodes and UI that were already removed.
			_nodes.Clear();
		}

		//动作相关
		#region

		/// <summary>
		/// 播放一开始动作
		/// </summary>
		private void playPrepareAction()
		{
			//变色
			var vary = unit as VaryMonster;
			// The unit is cast to VaryMonster and turned yellow, and a one-shot shine animation is
			// added at its root bone, removed when that animation ends.
			vary.colorIndex = VaryColorIndex.Yellow;
			var node = cacheMgr.getSkeletonAnimationForKey(vary.spineKey, false);
			var basePoint = vary.sa.getBonePosition(vary.node, "root");
			vary.node.addChild(node, 10);
			node.position = basePoint;
			node.runRemoveActionByAnimation("shine1");
			//攻击状态
			vary.isFaceFollow = false;
			vary.node.rotation = 0;
			//动画
			_delay = vary.setTrack(MonsterTrack.PetSkill4);
			soundManager.addSound("MonsterCounterPomponYellowSing");
		}

		/// <summary>
		/// 播放攻击准备动作
		/// </summary>
		private void playAttackPrepareAction()
		{
			//隐藏原来身体
			var monster = unit as Monster;
			monster.track = MonsterTrack.PetSkill5;
			monster.visible = false;
			//节点
			_nodes.Clear();
			createBirdNodeForBone("bird1");
			createBirdNodeForBone("bird2");
			//延时
			var config = DictionaryConvert.dictionaryValue(_config, "stop");
			// The stop config's effectTime becomes the attack length. Because status is then set
			// to Attack inside this entry action, the timer resets again but _delay is kept.
			// AttackPrepare is thus passed through within one assignment, and Attack waits
			// effectTime seconds.
			_delay = config.floatValue("effectTime", 0);
			status = MonsterSkill306Status.Attack;
		}

		/// <summary>
		/// 播放攻击动作
		/// </summary>
		private void playAttackAction()
		{
			// The shoot sound loops, and its data is kept so it can be removed when the attack
			// ends or the skill stops.
			soundData = soundManager.addSound(new SoundInfo("MonsterCounterPomponYellowShoot", Sound.SoundDataTypeEffectLoop));
		}

		/// <summary>
		/// 播放攻击结束动作
		/// </summary>
		private void playAttackOverAction()
		{
			//重新设置身体
			var monster = unit as Monster;
			//移除节点
			removeNodes();
			//跟随
			monster.track = MonsterTrack.PetFollow;
			// A zero delay lets the next update move straight to Over.
			_delay = 0;
			//关闭声音
			if (soundData != null)
			{
				soundManager.removeSoundByData(soundData);
				soundData = null;
			}
			soundManager.addSound("MonsterCounterPomponYellowSing");
		}

		/// <summary>
		/// 播放结束动作
		/// </summary>
		private void playOverAction()
		{
			var monster = unit as Monster;
			monster.visible = true;
			monster.isFaceFollow = true;
			monster.track = MonsterTrack.PetFollow;
		}

		#endregion

		/// <summary>
		/// 通过定位为鸟创建节点
		/// </summary>
		private void createBirdNodeForBone(string boneName)
		{
			var monster = unit as Monster;
			//动画
			var node = cacheMgr.getSkeletonAnimationForKey(monster.spineKey, false);
			node.setAnimationForTrack(0, "petmode_atk3_2", true, 0);
			// The bird is added beside the monster's node at the same zOrder, as a sibling rather
			// than a child.
			monster.node.parent.addChild(node, monster.node.zOrder);
			node.position = monster.sa.getBonePosition(node.parent, boneName);
			//添加UI对象
			var backgroup = FairyGUIInit.image("Other", "MonsterTimeBg");
			ui.AddChild(backgroup);
			// UI children are named after the bone, which is how update, updateAttack and
			// removeNodes find them again.
			backgroup.name = boneName + "background";
			var progress = FairyGUIInit.progressBar("Other", "MonsterTimeBar", FillMethod.Horizontal);
			progress.value = 100;
			ui.AddChild(progress);
			progress.name = boneName + "progressNode";
			var position = node.getBonePosition(backgroup.parent, "buff2");
			backgroup.position = position;
			progress.position = position;
			//记录比例
			var value = 100f;
			var livesDisplay = monster.skillManager.getSkillByTag(CommonDefine.LivesDisplay) as MonsterLivesDisplay;
			if (livesDisplay != null)
			{
				// This uses the same ratio as updateAttack, so the ring is correct before the
				// first attack frame.
				value = Mathf.Clamp(livesDisplay.currentTime / livesDisplay.maxTime, 0, 1) * 100;
			}
			progress.value = value;

			_nodes[boneName] = node;
		}

		/// <summary>
		/// 创建黄色子弹
		/// </summary>
		private void createYellowBullet(Vector3 point, MonsterSkill306BulletData data)
		{
			// The bullet data starts from a copy of the skill config, so the config's other keys
			// reach the bullet while the keys set here override them; the angle is converted from
			// degrees to radians.
			var objData = _config.copy();
			objData["point"] = point;
			objData["sourceUnit"] = unit;
			objData["skillId"] = skillId;
			objData["spineKey"] = "eft_ammo_111";
			objData["track"] = "ammo2";
			objData["loop"] = true;
			objData["deleteAnimate"] = "eft_impact_75.impact2";
			objData["speed"] = data.speed;
			objData["targetRadian"] = FloatConvert.toRadian(data.angle);
			objData["collisionBox"] = DataUtils.bulletNormalCollisionBox2;
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", objData);
		}
	}
}
