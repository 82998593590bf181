/*
 * Runs a boss's drumstick sequence as a state machine. Each assignment to the status property
 * performs that state's entry actions. The display waits in None until a
 * ChefTakeDrumstickNotification from its own unit finds a drumstick config, then enters Hold1.
 * While the boss holds the drumstick, damage counted in triggerDamage advances Hold1 to Hold2,
 * Hold3 and then Discard, and Discard and Angry play timed animations before Over. If the config's
 * duration runs out first, the boss eats the drumstick (Cure), and later a bone effect spawns and
 * the boss heals. update drives the timers and keeps the spawned effects on their bones each
 * frame.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using Spine;
using UnityEngine;
using DG.Tweening;

namespace GamePlay
{
	public class DrumstickDisplay : SkillInterval
	{

		/// <summary>
		/// Shared timer for Discard, Angry and Cure; every status assignment resets it to zero.
		/// </summary>
		float _currentDelay;

		float _delay;

		/// <summary>
		/// Counts holding time across all three hold stages; only Hold1 resets it, so "duration"
		/// bounds Hold1 to Hold3 together.
		/// </summary>
		float _currentEffectTime;

		float _effectTime;

		Spine.Unity.SkeletonAnimation _drumstickSa;

		Bone _bone;

		Dictionary<string, object> _config;

		/// <summary>
		/// Damage taken in the current hold stage, compared with _health to advance the stage.
		/// </summary>
		float _currentHealth;

		float _health;

		/// <summary>
		/// Heal amount for the current stage, applied by updateBoneAnime once Cure's delay has run.
		/// </summary>
		float _cure;

		bool _normalOver;

		float _smokeDelay;

		float _currentSmokeDelay;

		Bone _noseBone;

		/// <summary>
		/// Nose smoke effects spawned every _smokeDelay seconds while _needSmoke is set; entries
		/// leave the list once they lose their parent.
		/// </summary>
		List<Spine.Unity.SkeletonAnimation> _smokeSas;

		bool _needSmoke;

		Bone _otherSmokeBone;

		Spine.Unity.SkeletonAnimation _otherSmokeSa;

		bool _needBoneAnime;

		float _currentBoneAnimeDelay;

		float _boneAnimeDelay;

		DrumstickDisplayStatus _status;
		DrumstickDisplayStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				DrumstickDisplayStatus prevStatus = _status;
				_status = value;
				_currentDelay = 0;
				Boss boss = unit as Boss;
				if (_status == DrumstickDisplayStatus.Hold1) 
				{
					_drumstickSa.visible = true;
					_drumstickSa.setAnimationForTrack(0, "drumstick_hold1", true);

					// The "health" list must hold at least three entries, one per hold stage.
					// Targets are fractions of maxLives: target 0.1 with maxLives 5000 gives 500
					// damage to reach Hold2.
					object healthEntry = _config.listValue("health")[0];
					var stageConfig = ObjectConvert.toDictionary (healthEntry);
					_health = stageConfig.floatValue ("target") * unit.maxLives;
					_cure = stageConfig.floatValue ("cure") * unit.maxLives;
					// Damage does not carry over between stages; each stage starts counting from
					// zero.
					_currentHealth = 0;

					_currentEffectTime = 0;
					_effectTime = _config.floatValue ("duration");
				} 
				else if (_status == DrumstickDisplayStatus.Hold2) 
				{
					_drumstickSa.setAnimationForTrack(0, "drumstick_hold2", true);

					object healthEntry = _config.listValue ("health") [1];
					var stageConfig = ObjectConvert.toDictionary (healthEntry);
					_health = stageConfig.floatValue ("target") * unit.maxLives;
					_cure = stageConfig.floatValue ("cure") * unit.maxLives;
					_currentHealth = 0;

					// Adds a looping face animation in the Expression block that lasts until Cure
					// removes that block.
					var animationObj = new UnitMixAnimationObject ();
					animationObj.sa = boss.sa;
					animationObj.animationName = "atk3_3";
					animationObj.loop = true;
					animationObj.blockName = "Expression";
					unit.skillManager.addMixAnimation (animationObj);

					_needSmoke = true;
					// Adds a second smoke at bone2. Each time a clip completes, the next clip is
					// picked as "smoke" plus a random index plus one, so the smoke keeps looping
					// until Cure or stop removes it.
					var sa = cacheMgr.getSkeletonAnimationForKey ("eft_smoke_10");
					boss.sa.addChild (sa, Floor.EleventhFloor);
					sa.position = new Vector3 (_otherSmokeBone.WorldX, _otherSmokeBone.WorldY);
					sa.setAnimationForTrack (0, "smoke1", false);
					sa.state.Complete += delegate(TrackEntry trackEntry) 
					{
						var rand = IntConvert.toCCRandomIndex (2) + 1;
						var animeName = "smoke" + rand;
						sa.setAnimationForTrack (0, animeName, false);
					};
					_otherSmokeSa = sa;
				}
				else if (_status == DrumstickDisplayStatus.Hold3) 
				{
					_drumstickSa.setAnimationForTrack(0, "drumstick_hold3", true);

					object healthEntry = _config.listValue ("health") [2];
					var stageConfig = ObjectConvert.toDictionary (healthEntry);
					_health = stageConfig.floatValue ("target") * unit.maxLives;
					_cure = stageConfig.floatValue ("cure") * unit.maxLives;
					_currentHealth = 0;
				}
				else if (_status == DrumstickDisplayStatus.Discard) 
				{
					var trackEntry = _drumstickSa.setAnimationForTrack(0, "drumstick_hold4", true);
					// Discard waits one cycle of the looping hold4 animation before turning angry.
					_delay = trackEntry.Animation.Duration;
				}
				else if (_status == DrumstickDisplayStatus.Angry) 
				{
					// Angry lasts as long as the boss's "angry" animation, and the drumstick is
					// hidden for it.
					var anime = boss.sa.skeleton.Data.FindAnimation("angry");
					_delay = anime.Duration;

					var mixAnimationObject = new UnitMixAnimationObject ();
					mixAnimationObject.sa = boss.sa;
					mixAnimationObject.animationName = "angry";
					mixAnimationObject.blockName = "DrumstickDisplay";
					unit.skillManager.addMixAnimation (mixAnimationObject);

					_drumstickSa.visible = false;
				}
				else if (_status == DrumstickDisplayStatus.Cure) 
				{
					var anime = boss.sa.skeleton.Data.FindAnimation("eat");
					_delay = anime.Duration;
					var mixAnimationObject = new UnitMixAnimationObject ();
					mixAnimationObject.sa = boss.sa;
					mixAnimationObject.animationName = "eat";
					mixAnimationObject.blockName = "DrumstickDisplay";
					unit.skillManager.addMixAnimation (mixAnimationObject);

					// Clears the Expression block set in Hold2, ending that face animation while
					// the boss eats.
					mixAnimationObject.animationName = null;
					mixAnimationObject.blockName = "Expression";
					unit.skillManager.removeMixAnimation (mixAnimationObject);

					// The eat clip matches the stage the drumstick was in; from any other previous
					// status the drumstick is simply hidden.
					string animeName = null;
					if (prevStatus == DrumstickDisplayStatus.Hold1) {
						animeName = "drumstick_eat1";
					} else if (prevStatus == DrumstickDisplayStatus.Hold2) {
						animeName = "drumstick_eat2";
					} else if (prevStatus == DrumstickDisplayStatus.Hold3) {
						animeName = "drumstick_eat3";
					}

					if (animeName != null) {
						var trackEntry = _drumstickSa.setAnimationForTrack (0, animeName, false);
						_drumstickSa.runShowActionByDuration (trackEntry.Animation.Duration);
					} else {
						_drumstickSa.visible = false;
					}

                    // Eating stops both smokes and schedules the bone effect for a fixed delay
                    // into Cure.
                    _needSmoke = false;
                    INodeChild.removeFromParent (ref _otherSmokeSa);
					_needBoneAnime = true;
					_currentBoneAnimeDelay = 0;
					_boneAnimeDelay = 3.633333302f;

					unit.otherData.BossNoCounter = true;
				}
			}
		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_smokeDelay = 0.5f;
			_smokeSas = new List<Spine.Unity.SkeletonAnimation> ();
			_needSmoke = false;
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			_normalOver = false;

			noticeCenter.Register("ChefTakeDrumstickNotification", this, delegate(NotificationMessage msg) {
				takeDrumstick(msg);
			});

			var boss = this.unit as Boss;
			// Bones are looked up once; update reads their world positions every frame.
			_bone = boss.sa.Skeleton.FindBone ("hand");
			_noseBone = boss.sa.Skeleton.FindBone ("nose");
			_otherSmokeBone = boss.sa.Skeleton.FindBone ("bone2");

			// The drumstick uses the boss's own spine key and stays hidden until Hold1.
			var sa = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
			boss.sa.addChild (sa);
			sa.position = new Vector3 (_bone.WorldX, _bone.WorldY);
			sa.visible = false;
			_drumstickSa = sa;

			// Setting None only resets the shared timer; no entry actions run for it.
			status = DrumstickDisplayStatus.None;
		}

		public override void update (float dt)
		{
			base.update (dt);

			// Keeps the drumstick in the boss's hand; Cure overrides this further down.
			_drumstickSa.position = new Vector3 (_bone.WorldX, _bone.WorldY);

			if (_status == DrumstickDisplayStatus.Hold1 || _status == DrumstickDisplayStatus.Hold2 || _status == DrumstickDisplayStatus.Hold3) 
			{
				_currentEffectTime += dt;
				// The timeout is checked before the damage targets, so if both happen in one
				// frame, the boss eats the drumstick. The chain below then runs the Cure branch in
				// that same frame.
				if (_currentEffectTime >= _effectTime) 
				{
					status = DrumstickDisplayStatus.Cure;
				}
			}

			if (_status == DrumstickDisplayStatus.Hold1) 
			{
				if (_currentHealth >= _health) 
				{
					status = DrumstickDisplayStatus.Hold2;
				}
			} 
			else if (_status == DrumstickDisplayStatus.Hold2) 
			{
				if (_currentHealth >= _health) 
				{
					status = DrumstickDisplayStatus.Hold3;
				}
			} 
			else if (_status == DrumstickDisplayStatus.Hold3) 
			{
				if (_currentHealth >= _health) 
				{
					status = DrumstickDisplayStatus.Discard;
				}
			} 
			else if (_status == DrumstickDisplayStatus.Discard) 
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay) 
				{
					status = DrumstickDisplayStatus.Angry;
				}
			} 
			else if (_status == DrumstickDisplayStatus.Angry) 
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay) 
				{
					status = DrumstickDisplayStatus.Over;
				}
			} 
			else if (_status == DrumstickDisplayStatus.Cure) 
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay) 
				{
					status = DrumstickDisplayStatus.Over;
				}

				updateBoneAnime (dt);

				// While eating, the drumstick sits at its parent's origin instead of the hand.
				_drumstickSa.position = Vector3.zero;
			}

			// Smoke positions are refreshed in every status, so effects spawned earlier keep
			// following their bones.
			updateSmoke (dt);
			if (_otherSmokeSa != null) {
				_otherSmokeSa.position = new Vector3 (_otherSmokeBone.WorldX, _otherSmokeBone.WorldY);
			}
		}

		public override void stop ()
		{
			// Removes every effect this display tracks and unregisters the notification. The bone
			// and centre effects from updateBoneAnime are not tracked; they remove themselves.
			foreach (var smokeSa in _smokeSas) 
			{
				smokeSa.removeFromParent ();
			}
			_smokeSas.Clear ();

			INodeChild.removeFromParent (ref _otherSmokeSa);
			INodeChild.removeFromParent (ref _drumstickSa);
			noticeCenter.RemoveRegister("ChefTakeDrumstickNotification", this);

			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		public override void triggerDamage (HurtObj obj)
		{
			string animeName = null;
			// Only the hold stages react: a hurt clip plays on the drumstick, and the damage
			// counts toward the stage target. Hits in other states are ignored here.
			if (_status == DrumstickDisplayStatus.Hold1) {
				animeName = "drumstick_hurt1";
			} else if (_status == DrumstickDisplayStatus.Hold2) {
				animeName = "drumstick_hurt2";
			} else if (_status == DrumstickDisplayStatus.Hold3) {
				animeName = "drumstick_hurt3";
			}

			if (animeName != null) {
				var animationObj = new UnitMixAnimationObject ();
				animationObj.sa = _drumstickSa;
				animationObj.animationName = animeName;
				animationObj.blockName = "DrumstickDisplay";
				unit.skillManager.addMixAnimation (animationObj);
				_currentHealth += obj.actualChange;
			}
		}

		void takeDrumstick(NotificationMessage msg)
		{
			// The notification is broadcast, so only the first one from this boss, while in None,
			// is acted on.
			if (status != DrumstickDisplayStatus.None) 
			{
				return;
			}

			if (msg.Source != unit) 
			{
				return;
			}

			var boss = unit as Boss;
			// The config comes from the first entry of the first chase parameter. Without a
			// "drumstick" key there, the display stays in None.
			var param0 = boss.chaseMgr.getChaseParams ().parameters [0];
			var paramList = ObjectConvert.toList (param0);
			var config = ObjectConvert.toDictionary (paramList [0]);
			var drumstickConfig = config.dictionaryValue ("drumstick");
			if (drumstickConfig != null) 
			{
				boss.setOtherInfo ("takeDrumstick", true);
				_config = drumstickConfig;
				status = DrumstickDisplayStatus.Hold1;
			}
		}

		void catchPrepare(NotificationMessage msg)
		{
			_drumstickSa.visible = false;
		}

		void updateSmoke(float dt)
		{
			// Removed effects are only flagged in the loop, because the list cannot change while
			// foreach runs over it. They are pruned afterwards.
			bool hasDelete = false;
			foreach (var smokeSa in _smokeSas) 
			{
				if (!smokeSa.parentExist) 
				{
					hasDelete = true;
					continue;
				}
				smokeSa.position = new Vector3 (_noseBone.WorldX, _noseBone.WorldY);
			}

			if (hasDelete) 
			{
				_smokeSas.RemoveAll (x => !x.parentExist);
			}

			if (!_needSmoke) 
			{
				return;
			}

			// Smoke spawns every _smokeDelay seconds, only while _needSmoke is set, which is from
			// Hold2 until Cure.
			_currentSmokeDelay += dt;

			if (_currentSmokeDelay < _smokeDelay) 
			{
				return;
			}
			_currentSmokeDelay = 0;

			var sa = cacheMgr.getSkeletonAnimationForKey ("eft_smoke_9");
			var boss = unit as Boss;
			boss.sa.addChild (sa, Floor.TenthFloor);
			sa.position = new Vector3 (_noseBone.WorldX, _noseBone.WorldY);
			// Each puff runs a remove action tied to its smoke1 clip; once it drops off its
			// parent, the loop above discards it.
			sa.runRemoveActionByAnimation ("smoke1");
			_smokeSas.Add (sa);
		}

		void updateBoneAnime(float dt)
		{
			// Fires once, _boneAnimeDelay seconds after Cure began.
			if (!_needBoneAnime) 
			{
				return;
			}
			_currentBoneAnimeDelay += dt;

			if (_currentBoneAnimeDelay < _boneAnimeDelay) 
			{
				return;
			}
			_needBoneAnime = false;

			var boss = unit as Boss;
			var pos = new Vector3 (_noseBone.WorldX, _noseBone.WorldY);
			// Converts the nose position from skeleton space to world space, then into the base
			// node. The bone effect is parented under the base node, so it starts at the boss's
			// nose.
			pos = boss.sa.convertToWorldSpace (pos);
			pos = boss.baseNode.convertToNodeSpace (pos);

			var viewSize = (Vector2)Director.Instance.viewSize;
			var toPos = new Vector3 (viewSize.x * 0.5f, viewSize.y * 0.5f);
			// The view centre is converted into the same base-node space as the start point.
			toPos = boss.baseNode.convertToNodeSpace (toPos);

			var boneSa = cacheMgr.getSkeletonAnimationForKey (boss.spineKey);
			boss.baseNode.getChild (ShowTag.BattleSpaceForegroundNode).addChild (boneSa, Floor.TenthFloor);
			boneSa.position = pos;
			boneSa.setAnimationForTrack (0, "eat_gutou", false);
			var boneSequence = DOTween.Sequence ();
			boneSequence.target = boneSa;
			// The bone flies to the centre in 0.3 s with an overshoot ease, pauses, drops 650
			// units over 0.4 s, and then removes itself.
			boneSequence.Append (boneSa.moveTo (toPos, 0.3f).SetEase (Ease.OutBack, 2f));
			boneSequence.AppendInterval (0.5666666627f);
			boneSequence.Append (boneSa.moveBy (new Vector3 (0, -650), 0.4f));
			boneSequence.OnComplete (boneSa.removeCallBack ());

			var centerEffectSa = cacheMgr.getSkeletonAnimationForKey (boss.spineKey);
			boss.baseNode.getChild (ShowTag.BattleSpaceForegroundNode).addChild (centerEffectSa, Floor.TenthFloor);
			centerEffectSa.position = toPos;
			centerEffectSa.runRemoveActionByAnimation ("eat_boli", 0.3f, true);

			// The boss leaves and heals by the _cure amount of the stage it was in when it ate.
			boss.otherData.BossLeave = true;
			boss.cureWithObj (new CureObj (unit, unit, _cure));
		}
	}
}
