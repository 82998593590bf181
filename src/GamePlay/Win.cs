/*
 * Boss win exit built on Exit, stepping through Prepare, PrepareOver, Win and Over, each with its
 * own wait in _delay measured by _currentDelay. startWithUnit picks the type: index 0x3a moves to
 * a fixed point, Boss-type bosses play a leave animation behind a screen flash, and others have no
 * wait. Over marks the interval done and restores what the animation hid; stop then kills the
 * boss.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using UnityEngine;
	using DG.Tweening;
	using Spine;
	using Spine.Unity;
	
	public class Win : Exit
	{
		public Win() : base()
		{
		}

		private WinStatus status {
			// No equality check; every assignment runs its branch and resets _currentDelay.
			set {
				_status = value;
				Boss boss = this.unit as Boss;
				if ((_status == WinStatus.Prepare)) {
					if ((_type == WinType.Anime)) {
						SkeletonAnimation ani = cacheMgr.getSkeletonAnimationForKey("eft_ui_19", true);
						boss.baseNode.baseScene.addChild(ani, Floor.SecondFloor);
						Hero hero = boss.baseNode.unitMgr.hero;
						bool isChinese = Common.IsChineseLanguage();
						// The animation name joins the language, "_leave_" and the hero's skin id.
						string animationName = (isChinese ? "chinese" : "english") + "_leave_" + hero.data.skinId;
						_delay = ani.runRemoveActionByAnimation(animationName);
						ani.setAnimationForTrack(0, animationName, false, 0f);
						BattleData baseData = boss.baseNode.baseData as BattleData;
						ani.position = baseData.adaptDevicePoint;
						CCNodeColor layer = CCNodeColor.nodeColor(Color.white, SingletonData<Director>.Instance.viewSize);
						layer.opacity = 0f;
						boss.baseNode.baseScene.addChild(layer, Floor.FirstFloor);
						// The white layer fades in, calls startAnime between the fades, then fades
						// out and is removed.
						DG.Tweening.Sequence s = DOTween.Sequence();
						s.target = layer;
						s.Append(INodeAction.fadeIn(layer, 0.0666666627f));
						s.AppendCallback(delegate {
							this.startAnime();
						});
						s.Append(INodeAction.fadeOut(layer, 0.233333333f));
						s.OnComplete(INodeAction.removeCallBack(layer));
						if (((boss.index == 0x3d) && (1 < boss.stage))) {
							boss.resetSkeletonAnimationBySpineKey("Boss61_1");
						}
						// Index 0x81d holds its base pose here and plays its orbit animation in
						// Win instead.
						if ((boss.index == 0x81d)) {
							boss.setTrackByStatus(BossTrack.BasePose);
						} else {
							float duration2 = boss.setTrackByStatus(BossTrack.Win, true);
							// The wait becomes the longer of the two. For example, a 3 s leave
							// animation and a 4 s win track give _delay 4 and _winRemainDelay 1,
							// which is later used as the Win wait. A shorter win track leaves a
							// negative remainder, so Win ends on its first update.
							_winRemainDelay = duration2 - _delay;
							_delay = Mathf.Max(duration2, _delay);
						}
					} else if ((_type == WinType.Move)) {
						boss.track = BossTrack.BasePose;
						Vector3 fromPoint = boss.bodyCenter;
						Vector3 toPoint = new Vector3(0x1ec, 0xce);
						float moveSpeed = 0xa;
						// The wait is the travel time: the distance converted by toDP, divided by
						// speed 0xa.
						_delay = Vector3.Distance(fromPoint, toPoint).toDP() / moveSpeed;
						boss.updateLinearVelocity(moveSpeed, toPoint);
					} else if ((_type == WinType.None)) {
						_delay = 0f;
					}
				} else if ((_status == WinStatus.PrepareOver)) {
					if ((_type == WinType.Anime)) {
						_delay = 0f;
					} else if ((_type == WinType.Move)) {
						boss.removeLinearVelocity();
						float trackDuration = boss.getTrackAnimateDelay(boss.track);
						// Rounds the wait up to whole loops of the current track: with a 2.5 s
						// move and a 1 s track, the extra wait is ceil(2.5) * 1 - 2.5 = 0.5 s.
						_delay = Mathf.Ceil((_delay / trackDuration)) * trackDuration - _delay;
					} else if ((_type == WinType.None)) {
						_delay = 0f;
					}
				} else if ((_status == WinStatus.Win)) {
					// Index 0x81d spawns its own skeleton playing leave_orbit1 and waits its
					// duration, while update makes the boss follow that animation.
					if ((boss.index == 0x81d)) {
						SkeletonAnimation animation = cacheMgr.getSkeletonAnimationForKey(boss.spineKey, false);
						animation.position = boss.position;
						boss.parent.addChild(animation);
						TrackEntry trackEntry = animation.setAnimationForTrack(0, "leave_orbit1", false, 0f);
						_delay = trackEntry.Animation.Duration;
						_locusSa = animation;
					} else {
						_delay = _winRemainDelay;
					}
				} else if ((_status == WinStatus.Over)) {
					_normalOver = true;
					if ((_type == WinType.Anime)) {
						this.stopAnime();
					}
					INodeChild.removeFromParent(ref _locusSa);
				}
				_currentDelay = 0f;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Boss boss = this.unit as Boss;
			if ((boss.index == 0x3a)) {
				_type = WinType.Move;
			} else if ((boss.getBasicType() == BossType.Boss)) {
				_type = WinType.Anime;
			} else {
				_type = WinType.None;
			}
			status = WinStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if ((_status == WinStatus.Prepare)) {
				_currentDelay += dt;
				if ((_currentDelay >= _delay)) {
					status = WinStatus.PrepareOver;
				}
			} else if ((_status == WinStatus.PrepareOver)) {
				_currentDelay += dt;
				if ((_currentDelay >= _delay)) {
					status = WinStatus.Win;
				}
			} else if ((_status == WinStatus.Win)) {
				_currentDelay += dt;
				if ((_currentDelay >= _delay)) {
					status = WinStatus.Over;
				}
				Boss boss = this.unit as Boss;
				// Each frame the boss body is moved to the orbit1 bone, converted from the
				// skeleton's space to world space and then into the boss parent's space.
				if (((boss.index == 0x81d) && (_locusSa != null))) {
					Spine.Bone bone = _locusSa.Skeleton.FindBone("orbit1");
					Vector3 position = new Vector3(bone.WorldX, bone.WorldY);
					position = _locusSa.convertToWorldSpace(position);
					position = boss.parent.convertToNodeSpace(position);
					boss.setBodyPosition(position);
					// Leaving the leave box ends Win early, before its timer runs out.
					if (!boss.checkInsideLeaveBox()) {
						status = WinStatus.Over;
					}
				}
			}
		}

		public override void stop()
		{
			Boss boss = this.unit as Boss;
			boss.bossDie();
			base.stop();
		}

		private void startAnime()
		{
			// Clears bullets and resources and kills every other boss so only this boss and the
			// hero stay on screen.
			unit.baseNode.unitMgr.deleteUnits(UnitGroup.Bullet);
			unit.baseNode.unitMgr.deleteUnits(UnitGroup.Resource);
			BaseUI baseUI = unit.baseNode.baseUI;
			baseUI.uiExtraNode.visible = false;
			skillBox.updateSkillBoxOption(SkillBoxOption.HideOperation);
			Boss boss = this.unit as Boss;
			// Boss and hero are placed on the same horizontal line, with the boss's radian reset
			// to FC.PI.
			boss.resetBodyPosition(new Vector3(0x1ec, 0xce));
			boss.resetRadian(FC.PI);
			Hero hero = boss.baseNode.unitMgr.hero;
			hero.setBodyPosition(new Vector3(0x7b, 0xce));
			hero.triggerDefeated();
			List<Unit> bossUnits = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
			foreach (Boss otherBoss in bossUnits) {
				if ((otherBoss == boss)) {
					continue;
				}
				otherBoss.suicide();
			}
		}

		private void stopAnime()
		{
			BaseUI baseUI = unit.baseNode.baseUI;
			// Restores the UI and operations hidden by startAnime.
			baseUI.uiExtraNode.visible = true;
			skillBox.updateSkillBoxOption(SkillBoxOption.ShowOperation);
		}

		private float _currentDelay;

		private float _delay;

		private WinType _type;

		private SkeletonAnimation _locusSa;

		private float _winRemainDelay;

		private WinStatus _status;
	}
}
