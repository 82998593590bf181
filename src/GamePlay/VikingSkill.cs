/*
 * VikingSkill turns bullet configs keyed "rebound", "drop" or "follow" into bullet units. Each
 * bullet starts from a copy of its config, gets a spawn point, the shared properties from
 * updateBulletProperty, a class name and a kind-specific extra, and is then passed to
 * unitMgr.createUnit. VikingThirdSkill adds a timed state machine on top. Prepare plays the
 * prepare track, starts the path and posts the ship-in notice; the ship's shot notice moves it to
 * Stay, where the barrage runs. roundStop gives Wait, the finished path gives WaitOver, and the
 * ship's disappear notice lets it reach Over, which sets _normalOver after the over track.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class VikingSkill : StageCounter
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public VikingSkill()
		{
		}

		/// <summary>
		/// 创建子弹
		/// </summary>
		/// <param name="bulletObj">子弹配置</param>
		/// <param name="key">类型值</param>
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			// 不同材质
			if (key == "rebound")
			{
				createReboundBullet(bulletObj);
			}
			else if (key == "drop")
			{
				createDropBullet(bulletObj);
			}
			else if (key == "follow")
			{
				// Keys other than these three match no branch and create nothing.
				createFollowBullet(bulletObj);
			}
		}

		/// <summary>
		/// 更新射击子弹类型
		/// </summary>
		/// <param name="parameters"></param>
		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			// Only these five entries are overwritten; other keys in parameters keep their values.
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["spineKey"] = "eft_ammo_68";
			parameters["track"] = "ammo1";
			parameters["loop"] = true;
		}

		/// <summary>
		/// 更新追踪子弹类型
		/// </summary>
		/// <param name="parameters"></param>
		public override void updateHomingBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["animate"] = new Dictionary<string, object>
			{
				{ "name", "ui://BattleOther/BossFrog1" }
			};
			parameters["className"] = "FrogHomingBullet";
		}

		private void createReboundBullet(Dictionary<string, object> bulletObj)
		{
			// All later writes go to tDic, the result of DictionaryConvert.copy, not to bulletObj.
			Dictionary<string, object> tDic = DictionaryConvert.copy(bulletObj);

			// 获得子弹的生成点
			tDic["point"] = getBonePointByOtherConfig();
			// 更新属性(包括到子弹类型有关的属性 公共属性)
			updateBulletProperty(tDic, "rebound");
			// 子弹类型
			tDic["className"] = "VikingReboundBullet";
			// 配置的角度
			var tAngle = DictionaryConvert.floatValue(tDic, "angle");
			// 子弹的方向
			var tRadian = unit.getRadianByStraightUp(tAngle);
			// These are set after updateBulletProperty, so this radian and the class name above
			// replace anything that call wrote to the same keys.
			tDic["targetRadian"] = tRadian;

			// 获得子子弹
			var tChildBullet = DictionaryConvert.copy(ObjectConvert.toDictionary(tDic["child"]));
			// 更新属性(包括到子弹类型有关的属性 公共属性)
			updateBulletProperty(tChildBullet, "reboundChild");
			// The child entry must be something ObjectConvert.toDictionary can convert. The
			// processed child, with the reboundChild properties, replaces the original entry.
			tDic["child"] = tChildBullet;

			// 创建reboundBullet
			unitMgr.createUnit(UnitGroup.Bullet,
				ObjectConvert.toString(tDic["className"]),
				tDic);
		}

		private void createDropBullet(Dictionary<string, object> bulletObj)
		{
			Dictionary<string, object> tDic = DictionaryConvert.copy(bulletObj);

			// 获得落地子弹的坐标点 的的坐标点
			var tX = DictionaryConvert.floatValue(tDic, "x");
			// Only x comes from the config; every drop bullet uses this fixed y in
			// unit.getRoomVec.
			var tY = 1.1f;
			Vector3 tPoint = unit.getRoomVec(tX, tY);
			tDic["point"] = tPoint;
			// 更新属性(包括到子弹类型有关的属性 公共属性)
			updateBulletProperty(tDic, "drop");
			// 子弹类型 
			tDic["className"] = "VikingDropBullet";

			// 创建dropBullet
			unitMgr.createUnit(UnitGroup.Bullet,
				ObjectConvert.toString(tDic["className"]),
				tDic);
		}

		private void createFollowBullet(Dictionary<string, object> bulletObj)
		{
			var tDic = DictionaryConvert.copy(bulletObj);

			// 获得怪物的位置的坐标点 帽子的坐标点
			Vector3 tPoint = unit.getRoomLocationVec(ObjectConvert.toDictionary(tDic["location"]));
			// The spawn point is the boss's configured location. The bullet lives under the boss
			// node's parent, whose title is stored in parent, and is drawn one zOrder above the
			// boss.
			tDic["point"] = tPoint;
			// 更新属性(包括到子弹类型有关的属性 公共属性)
			updateBulletProperty(tDic, "follow");
			// 子弹类型 
			tDic["className"] = "VikingFollowBullet";
			// 坐标系
			tDic["parent"] = unit.node.parent.title;
			// 层级
			tDic["zOrder"] = unit.node.zOrder + 1;

			// 目标
			var tTargetUnit = ((Boss)unit).getCurrentEnemy();
			// The cast requires the owning unit to be a Boss. The target is read once, when the
			// bullet is created.
			tDic["targetUnit"] = tTargetUnit;

			// 创建followBullet
			unitMgr.createUnit(UnitGroup.Bullet,
				ObjectConvert.toString(tDic["className"]),
				tDic);
		}
	}

	public class VikingThirdSkill : VikingSkill
	{
		// 延迟中的 延迟值
		private float _currentDelay;
		// 延迟值
		private float _delay;
		// 射击动画是否播放完
		private bool _shotAnimeOver;

		/// <summary>
		/// This is the backing field. Every assignment goes through status so that the setter's
		/// per-state actions run.
		/// </summary>
		private VikingThirdSkillStatus _status;
		// 状态机
		private VikingThirdSkillStatus status
		{
			get { return _status; }
			set
			{
				_status = value;

				var tBoss = (Boss)unit;
				// 准备
				if (_status == VikingThirdSkillStatus.Prepare)
				{
					// The returned track length is how long update waits in Prepare. The ship-in
					// notice carries this skill's name under className.
					_delay = tBoss.setTrackByStatus(skillPrepareTrack);
					// 开始飞船的移动
					_pathObject.start();
					// 发送创建飞船的进入
					noticeCenter.Post(VikingDisplay.VikingDisplayShipInNotification,
						unit,
						// 飞船方向值
						new Dictionary<string, object>
						{
							{ "className", this.name },
						});
				}
				// 准备结束
				else if (_status == VikingThirdSkillStatus.PrepareOver)
				{
					// update does nothing in PrepareOver, so only the ship-shot notice moves the
					// skill on to Stay.
					tBoss.setTrackByStatus(skillTrack);
				}
				// 停留
				else if (_status == VikingThirdSkillStatus.Stay)
				{
					// 开始播放射击的动画
					tBoss.setTrackByStatus(skillTrack);
					// 开始弹幕
					_roundObject.start();
				}
				// 等待
				else if (_status == VikingThirdSkillStatus.Wait)
				{
				}
				// 等待结束
				else if (_status == VikingThirdSkillStatus.WaitOver)
				{
				}
				// 停留结束
				else if (_status == VikingThirdSkillStatus.Over)
				{
					// _delay now holds the over track's length; update sets _normalOver once that
					// much time has passed.
					_delay = tBoss.setTrackByStatus(skillOverTrack);
				}

				// Each state change restarts the timer, so each delay is counted from when its
				// state was entered.
				_currentDelay = 0f;
			}
		}
		/// <summary>
		/// 开始
		/// </summary>
		public override void startWithUnit(Unit unit)
		{
			// Starts as false; the ship's disappear notice marks the shot animation as finished
			// and lets the skill leave WaitOver.
			base.startWithUnit(unit);

			// 射击动画未播放完
			_shotAnimeOver = false;

			// 注册显示飞船 射击的 的通知
			this.noticeCenter.Register(
				VikingDisplay.VikingDisplayShipShotNotification,
				this,
				(msg) =>
				{
					// 过滤掉不是自己的
					shipShot(msg);
				});

			// 注册显示飞船 消失的 的通知
			this.noticeCenter.Register(
				VikingDisplay.VikingDisplayShipDisappearNotification,
				this,
				(msg) =>
				{
					// 过滤掉不是自己的
					shipDisappear(msg);
				});

			// 设置准备状态
			status = VikingThirdSkillStatus.Prepare;
		}
		/// <summary>
		/// 内容更新
		/// </summary>
		/// <param name="dt">增量时间</param>
		public override void update(float dt)
		{
			// The path is updated in every state, because Prepare starts it and Wait waits for it
			// to finish.
			base.update(dt);

			// 位移更新
			this._pathObject.update(dt);

			// 准备状态
			if (_status == VikingThirdSkillStatus.Prepare)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = VikingThirdSkillStatus.PrepareOver;
				}
			}
			else if (_status == VikingThirdSkillStatus.PrepareOver)
			{
			}
			// 停留 可以点击的状态
			else if (_status == VikingThirdSkillStatus.Stay)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 弹幕更新
				this._roundObject.update(dt);
			}
			// 等待 显示飞船消失
			else if (_status == VikingThirdSkillStatus.Wait)
			{
				// 位移移动完
				if (_pathObject.isDone())
				{
					// 设置状态
					status = VikingThirdSkillStatus.WaitOver;
				}
			}
			// 等待结束
			else if (_status == VikingThirdSkillStatus.WaitOver)
			{
				// 射击也播放完成
				if (_shotAnimeOver)
				{
					// 设置状态
					status = VikingThirdSkillStatus.Over;
				}
			}
			// 停留结束
			else if (_status == VikingThirdSkillStatus.Over)
			{
				// 延迟增加
				_currentDelay += dt;
				// 延迟到时
				if (_currentDelay >= _delay)
				{
					// 通知 技能已经停止了 可以停止此技能
					_normalOver = true;
				}
			}
		}
		/// <summary>
		/// 停止
		/// </summary>
		public override void stop()
		{
			// 取消消息注册
			this.noticeCenter.RemoveRegister(VikingDisplay.VikingDisplayShipShotNotification,
				this);
			// Both registrations made in startWithUnit are removed before base.stop, so later ship
			// notices no longer reach this skill.
			this.noticeCenter.RemoveRegister(VikingDisplay.VikingDisplayShipDisappearNotification,
				this);

			base.stop();
		}
		/// <summary>
		/// 弹幕结束通知
		/// </summary>
		/// <param name="roundObject"></param>
		public override void roundStop(RoundObject roundObject)
		{
			// 设置为等待
			status = VikingThirdSkillStatus.Wait;
		}

		/// <summary>
		/// The source is compared with this skill's unit to ignore other bosses' notices. A
		/// matching notice sets Stay whatever the current state is, which starts the skill track
		/// and the barrage.
		/// </summary>
		private void shipShot(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			// 转换动画播放的单位
			var tSource = msg.Source as Unit;

			// 过滤 过滤掉其他的怪物的通知
			if (this.unit != tSource)
			{
				return;
			}

			// 设置状态
			status = VikingThirdSkillStatus.Stay;
		}
		/// <summary>
		/// This only records the flag. The move to Over happens in update once WaitOver is reached,
		/// so the notice can come before or after the path finishes.
		/// </summary>
		private void shipDisappear(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			// 转换动画播放的单位
			var tSource = msg.Source as Unit;

			// 过滤 过滤掉其他的怪物的通知
			if (this.unit != tSource)
			{
				return;
			}

			// 设置射击动画结束
			_shotAnimeOver = true;
		}
	}
}
