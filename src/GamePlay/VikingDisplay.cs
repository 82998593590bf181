/*
 * Drives a boss's summoned ship as a status machine. startWithUnit builds the hidden ship skeleton
 * and listens for ship-in and ship-out notifications. A ship-in from this unit sets In, and update
 * then steps In, Shot, Out and None as each one-shot animation's duration elapses, posting shot
 * and disappear notifications along the way. Ship Spine events play sounds or spawn muzzle
 * effects. stop sets Over, which releases the ship according to the state it was in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using QuavoLin;

namespace GamePlay
{
	public class VikingDisplay : SkillInterval
	{
		// } ===================== property =====================

		public static string VikingDisplayShipInNotification = "VikingDisplayShipInNotification";
		public static string VikingDisplayShipShotNotification = "VikingDisplayShipShotNotification";
		public static string VikingDisplayShipOutNotification = "VikingDisplayShipOutNotification";
		public static string VikingDisplayShipDisappearNotification = "VikingDisplayShipDisappearNotification";

		private float _currentDelay;
		private float _delay;
		private string _callShipName;
		private string _animationName;
		private SkeletonAnimation _shipSa;
		private VikingDisplayShipStatus _status;

		// } ===================== method =====================

		public VikingDisplay() : base()
		{
		}

		/// <summary>
		/// A new status plays its animation and stores its duration in _delay; setting the same
		/// status again is ignored.
		/// </summary>
		private VikingDisplayShipStatus status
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
				VikingDisplayShipStatus oldValue = _status;
				_status = value;

				if (_status == VikingDisplayShipStatus.None)
				{
					// Only leaving Out hides the ship and announces it; the initial None from
					// startWithUnit does nothing.
					if (oldValue == VikingDisplayShipStatus.Out)
					{
						_shipSa.visible = false;
						noticeCenter.Post(VikingDisplayShipDisappearNotification, unit);
					}
				}
				else if (_status == VikingDisplayShipStatus.In)
				{
					_shipSa.visible = true;
					TrackEntry te = _shipSa.setAnimationForTrack(0, _callShipName, false);
					_delay = te.Animation.Duration;

					BattleData bd = (BattleData)unit.baseNode.baseData;
					// 战舰左右边朝向与Boss本体左右边朝向一置
					_shipSa.scaleX = unit.node.scaleX / Mathf.Abs(unit.node.scaleX) * Mathf.Abs(_shipSa.scaleX);
					Vector3 pos = bd.adaptDevicePoint;
					// A mirrored ship starts at x = Space.OriginSize.x; otherwise it starts at the
					// adapted left point.
					if (_shipSa.scaleX < 0)
					{
						pos = new Vector3(Space.OriginSize.x, pos.y);
					}
					_shipSa.position = pos;
				}
				else if (_status == VikingDisplayShipStatus.Stay)
				{
					_shipSa.setAnimationForTrack(0, "ship4", true);
				}
				else if (_status == VikingDisplayShipStatus.Shot)
				{
					TrackEntry te = _shipSa.setAnimationForTrack(0, _animationName, false);
					_delay = te.Animation.Duration;
					noticeCenter.Post(VikingDisplayShipShotNotification, unit);
				}
				else if (_status == VikingDisplayShipStatus.Out)
				{
					TrackEntry te = _shipSa.setAnimationForTrack(0, "ship6", false);
					_delay = te.Animation.Duration;
				}
				else if (_status == VikingDisplayShipStatus.Over)
				{
					// From None the ship is removed at once. From Out it finishes its remaining
					// exit time, from In it plays "ship6" over the time left, and other states
					// play "ship6" before removal. Every branch except None drops the reference.
					if (oldValue == VikingDisplayShipStatus.None)
					{
						INodeChild.removeFromParent(ref _shipSa);
					}
					else if (oldValue == VikingDisplayShipStatus.Out)
					{
						// _delay - _currentDelay is the time left in the current animation.
						_shipSa.runRemoveAction(_delay - _currentDelay);
						// 离场动画期间，即使重新释放技能也不应该于上一次释放冲突，所以这里加了时间差判定：运算释放技能时机是否在技能攻击动画期间内
						_shipSa = null;
					}
					else if (oldValue == VikingDisplayShipStatus.In)
					{
						_shipSa.runRemoveActionByAnimation("ship6", _delay - _currentDelay, false);
						_shipSa = null;
					}
					else
					{
						_shipSa.runRemoveActionByAnimation("ship6");
						_shipSa = null;
					}
				}

				// The reset comes after the branches because the Over branch still reads the
				// elapsed time.
				_currentDelay = 0f;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			updateSplice();

			BattleScene battleScene = (BattleScene)this.unit.baseNode.baseScene;
			int bgId = battleScene.getBgId();
			// 变体关卡共用一个战舰
            bgId = 53;

			// With bgId fixed above, the key is always "Boss55Ship53".
			string key = "Boss55Ship" + bgId;
			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(key);
			this.unit.baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(sa, this.unit.node.zOrder);
			sa.visible = false;
			sa.state.Event += delegate(TrackEntry trackEntry, Spine.Event e)
			{
				runShipAnimationEvent(e);
			};
			_shipSa = sa;
			noticeCenter.Register(VikingDisplayShipInNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg)=>
				{
					shipIn(msg);
				});
			noticeCenter.Register(VikingDisplayShipOutNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg)=>
				{
					shipOut(msg);
				});

			status = VikingDisplayShipStatus.None;
		}

		public override void update(float dt)
		{
			base.update(dt);

			// In, Shot and Out each wait out their animation's duration; None waits for the next
			// ship-in notification.
			if (_status == VikingDisplayShipStatus.In)
			{
				_currentDelay += dt;
				// 进场动画播放完毕
				if (_currentDelay >= _delay)
				{
					status = VikingDisplayShipStatus.Shot;
				}
			}
			else if (_status == VikingDisplayShipStatus.Shot)
			{
				_currentDelay += dt;
				// 攻击动画播放完毕
				if (_currentDelay >= _delay)
				{
					status = VikingDisplayShipStatus.Out;
				}
			}
			else if (_status == VikingDisplayShipStatus.Out)
			{
				_currentDelay += dt;
				// 离场动画播放完毕
				if (_currentDelay >= _delay)
				{
					status = VikingDisplayShipStatus.None;
				}
			}
		}

		public override void stop()
		{
			// Over releases the ship according to its current state.
			status = VikingDisplayShipStatus.Over;

			noticeCenter.RemoveRegister(VikingDisplayShipInNotification, this);
			noticeCenter.RemoveRegister(VikingDisplayShipOutNotification, this);

			base.stop();
		}

		public override bool isDone()
		{
			// Never finishes on its own; only stop ends it.
			return false;
		}

		// 进场
		private void shipIn(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			// Acts only on notifications whose source is this unit.
			if (unit != msg.Source as Unit)
			{
				return;
			}

			// The attack animation defaults to "ship2"; VikingThirdSkill selects "ship3".
			_animationName = "ship2";
			Dictionary<string, object> userInfo = ObjectConvert.toDictionary(msg.UserInfo, null);
			string className = DictionaryConvert.stringValue(userInfo, "className");
			// 攻击动作
			if (className == typeof(VikingSecondSkill).Name)
			{
				_animationName = "ship2";
			}
			else if (className == typeof(VikingThirdSkill).Name)
			{
				_animationName = "ship3";
			}

			// The entrance uses "ship5" unless callShip is set, which selects "ship1".
			_callShipName = "ship5";
			// 召唤战舰，重新定位
			if (DictionaryConvert.boolValue(userInfo, "callShip"))
			{
				_callShipName = "ship1";
			}

			status = VikingDisplayShipStatus.In;
		}

		// 离场
		private void shipOut(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			if (unit != msg.Source as Unit)
			{
				return;
			}
		}

		private void runShipAnimationEvent(Spine.Event eventObject)
		{
			string name = eventObject.Data.Name;
			// Event names are dot-separated. A sound event puts the Sfx type first, the sound name
			// second and the action last. Any other event is read as bone then animation, so every
			// name needs at least two parts.
			string[] names = name.Split('.');
			if (names[0] == SpineEventType.Sfx)
			{
				string type2 = names[names.Length - 1];
				// 播放音效
				if (type2 == SpineEventType.SfxActionPlay)
				{
					soundManager.addSound(names[1]);
				}
			}
			else
			{
				// 播放动画
				string bone = names[0];
				string sName = names[1];
				// 获取子弹出口位置
				Vector3 pos = _shipSa.getBonePosition(unit.baseNode, bone);
				// 创建攻击特效
				SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_gunfire_12");
				unit.baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(sa, unit.node.zOrder);
				sa.position = pos;
				sa.scaleX = _shipSa.scaleX;
				sa.scaleY = _shipSa.scaleY;
				sa.runRemoveActionByAnimation(sName);
			}
		}

		// } ===================== segment:transform - method  =====================

		public override void updateStage(int stage)
		{
			updateSplice();
		}
		private void updateSplice()
		{
			Boss boss = (Boss)unit;
			// stage == 1使用变身的texupter
			updateSplice(boss.stage == 1 ? "_playship" : string.Empty);
		}
		private void updateSplice(string val)
		{
			Boss boss = (Boss)unit;
			string key = boss.data.getSpliceKey("basePose");
			boss.setOtherInfo(key, val);
		}
	}
}
