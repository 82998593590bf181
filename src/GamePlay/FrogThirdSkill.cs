/*
 * Runs a frog boss skill with a charging effect and a looping sound. On start it finds the
 * "shoot2" bone before entering Prepare, because Prepare places an effect spine at that bone and
 * starts the round. Prepare moves to Stay after the prepare track, and roundStop moves Stay to
 * StayOver, which pads to the loop boundary. Over plays the closing track, ends the effect and the
 * loop sound, and then sets _normalOver. The effect follows the bone every frame, and stop cleans
 * up whatever is still active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using GamePlay;

namespace GamePlay
{
	public class FrogThirdSkill : FrogSkill
	{
		private float _currentDelay;
		private float _delay;
		private SkeletonAnimation _eftSa;
		private Bone _eftBone;
		private FrogThirdSkillStatus _status;
		/// <summary>
		/// Handle to the looping sound started by the animation event; it is non-null while the
		/// sound plays and is removed in Over or stop.
		/// </summary>
		private SoundData soundData;
		
		public FrogThirdSkill()
		{
		}
		
		private FrogThirdSkillStatus status
		{ 
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				Boss boss = this.unit as Boss;
				if (_status == FrogThirdSkillStatus.Prepare)
				{
					_delay = boss.setTrackByStatus(skillPrepareTrack);
					SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_66");
					// The effect is added to the foreground node at the first floor, not under the
					// boss, so its position is converted from skeleton space into that parent's
					// space.
					boss.baseNode.getChild(ShowTag.BattleSpaceForegroundNode, false).addChild(sa, Floor.FirstFloor);
					Vector3 p = new Vector3(_eftBone.WorldX, _eftBone.WorldY);
					p = boss.sa.convertToWorldSpace(p);
					p = sa.parent.convertToNodeSpace(p);
					sa.position = p;
					string[] tracks = {"ammo1", "ammo2"};
					// Plays "ammo1" and then "ammo2" in sequence.
					sa.runSeriesAnimation(tracks);
					_eftSa = sa;
					_roundObject.start();
				}
				else if (_status == FrogThirdSkillStatus.Stay)
				{
					boss.setTrackByStatus(skillTrack);
				}
				else if (_status == FrogThirdSkillStatus.StayOver)
				{
					float delay = boss.getTrackAnimateDelay(boss.track);
					// Pads from the time spent in Stay, which is counted from zero when Stay
					// begins: 2.1 s in Stay with a 0.6 s loop gives 2.4 - 2.1 = 0.3 s.
					_delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
				}
				else if (_status == FrogThirdSkillStatus.Over)
				{
					_delay = boss.setTrackByStatus(skillOverTrack);
					
					// The effect is handed off to play "ammo3" and remove itself, and dropping the
					// reference stops update from moving it.
					_eftSa.runRemoveActionByAnimation("ammo3");
					_eftSa = null;
					soundManager.removeSoundByData(soundData);
					soundData = null;
				}
				
				_currentDelay = 0;
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Boss boss = this.unit as Boss;
			_eftBone = boss.sa.Skeleton.FindBone("shoot2");
			status = FrogThirdSkillStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			// Unlike the other frog skills, the round is advanced in every state, including after
			// it has stopped.
			_roundObject.update(dt);
			
			if (_status == FrogThirdSkillStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = FrogThirdSkillStatus.Stay;
				}
			}
			else if (_status == FrogThirdSkillStatus.Stay)
			{
				_currentDelay += dt;
			}
			else if (_status == FrogThirdSkillStatus.StayOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = FrogThirdSkillStatus.Over;
				}
			}
			else if (_status == FrogThirdSkillStatus.Over)
			{
				_currentDelay += dt;
				
				if (_currentDelay >= _delay)
				{
					_normalOver = true;
				}
			}
			// Runs after the state checks, so an effect released in Over this frame is not
			// repositioned.
			if (_eftSa != null)
			{
				Boss boss = this.unit as Boss;
				Vector3 p = new Vector3(_eftBone.WorldX, _eftBone.WorldY);
				_eftSa.position = Vector3Convert.toTargetV3(p, boss.sa, _eftSa.parent);
			}
		}
		
		public override void stop()
		{
			// Cleans up the sound and effect when the skill stops before reaching Over.
			if (soundData != null)
			{
				soundManager.removeSoundByData(soundData);
				soundData = null;
			}
			INodeChild.removeFromParent<SkeletonAnimation>(ref _eftSa);
			base.stop();
		}
		
		public override void runAnimationEvent(Spine.Event eventObject)
		{
			// Ignores events while a loop sound is playing, so at most one loop runs at a time.
			if (soundData != null)
			{
				return;
			}
			Spine.Event e = eventObject;
			string name = e.Data.Name;
			// The event name is split on '.': the first part must be the sfx type, the last part
			// the loop marker, and the second part names the sound.
			string[] names = name.Split('.');
			string _typeString = names[0];
			if (_typeString == SpineEventType.Sfx)
			{
				string _typeEndString = names[names.Length - 1];
				if (_typeEndString == SpineEventType.SfxActionLoop)
				{
					soundData = soundManager.addSound(new SoundInfo(names[1], Sound.SoundDataTypeEffectLoop));
				}
			}
		}
		
		public override void roundStop(RoundObject roundObject)
		{
			status = FrogThirdSkillStatus.StayOver;
		}
		
		public override void createAimBullet(Dictionary<string, object> bulletObj)
		{
			Boss boss = this.unit as Boss;
			int count = bulletObj.intValue("count");
			List<Unit> enemys = boss.getCurrentEnemys();
			for (int i = 0; i < count; i++)
			{
				// Bullet i fires from bone "a" + (i + 1), so a count of 3 uses "a1", "a2" and
				// "a3".
				string key = "a" + (i + 1);
				Vector3 p = boss.sa.getBonePosition(boss.baseNode, key);

				Dictionary<string, object> parameters = bulletObj.copy();
				parameters["point"] = p;
				updateBulletProperty(parameters, "aim");
				parameters["enemy"] = enemys;
				// Only the first bullet of the volley plays a sound.
				parameters["sound"] = i == 0;
				// The class name set here is read back to decide which bullet unit to create.
				updateAimBulletProperty(parameters);
				unitMgr.createUnit(UnitGroup.Bullet, parameters.stringValue("className"), parameters);
			}
		}
		
		public override void updateAimBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["className"] = "FrogAimBullet";
		}
	}
}
