/*
 * Creates a boss laser made of three skeleton parts. A body is stretched along its local x axis,
 * with a head at the origin and a mirrored tail at the far end. The status setter and update drive
 * four phases. Prepare lasts the head's "ammo2" length. Stretch lasts 0.5 and grows the body to
 * full length. Stay turns on hits and optionally rotates, for "duration" or indefinitely. Over
 * plays "ammo4" on both ends before the beam is marked for deletion. The node is placed at a room
 * location taken from the config before the base node is created.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using GamePlay;

/// <summary>
/// The phases run in order: Prepare, then Stretch, then Stay, then Over, then deletion.
/// </summary>
public enum MageRotateBulletStatus
{
	Prepare,
	Stretch,
	Stay,
	Over,
}

namespace GamePlay
{
	public class MageRotateBullet : BossBullet
	{
		private float _currentDelay;
		private float _delay;

		private SkeletonAnimation _headSa;
		private SkeletonAnimation _tailSa;

		/// <summary>
		/// _length is the beam's world length: the config "length" multiplied by the room's
		/// spaceBox width. _baseLength is the divisor that turns it into the body's scaleX.
		/// </summary>
		private float _length;
		private float _baseLength;
		
		private MageRotateBulletStatus _status;
		
		public MageRotateBullet ()
		{
			
		}

		/// <summary>
		/// Each assignment resets the phase timer and sets up that phase's animations, mask and
		/// duration.
		/// </summary>
		private MageRotateBulletStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
				_currentDelay = 0;

				if (_status == MageRotateBulletStatus.Prepare) {
					string[] animations = new string[] { "ammo2", "ammo3" };
					// Head and tail play "ammo2" then "ammo3". The wait uses only the length of
					// "ammo2", read from the skeleton data.
					_headSa.runSeriesAnimation(animations);
					_tailSa.runSeriesAnimation(animations);

					var ts = _headSa.Skeleton.Data.FindAnimation ("ammo2");
					_delay = ts.Duration;
				}

				else if (_status == MageRotateBulletStatus.Stretch) {
					_delay = 0.5f;

				}

				else if (_status == MageRotateBulletStatus.Stay) {
					// The mask changes from Forbid to LessHero here, so the beam can only hit once
					// it is fully stretched.
					this.maskType = BulletMaskType.LessHero;

					float startAngle = FloatConvert.toRadian (DictionaryConvert.floatValue (_config, "startAngle"));
					float rotateSpeed = FloatConvert.toRadian (DictionaryConvert.floatValue (_config, "rotateSpeed"));
					float angleLimit = FloatConvert.toRadian (DictionaryConvert.floatValue (_config, "angleLimit"));

					// A rotate locus is started only when rotateSpeed is nonzero. Otherwise the
					// beam stays at startAngle.
					if (!FloatConvert.isAbsZero (rotateSpeed)) {
						var dic = new Dictionary<string, object> ();
						dic ["startRadian"] = startAngle;
						dic ["radianLimit"] = angleLimit;
						dic ["speed"] = rotateSpeed;

						triggerLocus (dic, LocusType.Rotate);
					}

					// Without "duration", the delay is float.MaxValue, so Stay never ends through
					// the timer.
					this._delay = float.MaxValue;
					if (DictionaryConvert.containsKey(_config, "duration")) {
						this._delay = ObjectConvert.toFloat(_config ["duration"]);
					}
				}

				else if (_status == MageRotateBulletStatus.Over) {
					var ts = _headSa.setAnimationForTrack (0, "ammo4", false, 0);
					_delay = ts.Animation.Duration;

					_tailSa.setAnimationForTrack (0, "ammo4", false, 0);
					// The body is hidden while head and tail play "ammo4". The length of the
					// head's "ammo4" sets the Over delay.
					this.sa.visible = false;
				}

			}
		}
		
		protected override void prepareCreate()
		{
			base.prepareCreate ();
			// Forbid keeps the beam from hitting during Prepare and Stretch.
			this.maskType = BulletMaskType.Forbid;
			this.canResistEnemyBullet = true;

			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_112";

			var battleData = (BattleData)(baseNode.baseData);
			// The cast requires baseNode.baseData to be a BattleData.
			_length = DictionaryConvert.floatValue (_config, "length") * battleData.spaceBox.width;
			_baseLength = 6.665f.toMP ();
		}
		
		protected override void createNode()
		{
			var vec = DictionaryConvert.dictionaryValue (_config, "targetLocation");
			var targetPoint = getRoomLocationVec (vec, false);
			// "point" is written before base.createNode, so the node is created at the resolved
			// room location.
			_config ["point"] = targetPoint;

			base.createNode ();
			
			sa.setAnimationForTrack (0, "ammo1", true, 0);  //这个是2.5s的动画
			// The body starts as a thin sliver until Stretch begins to scale it.
			this.sa.scaleX = 0.05f;

			// 头部
			_headSa = cacheMgr.getSkeletonAnimationForKey (_animeSkeletonName);
			// Head and tail are drawn one level above the body.
			this.addChild (_headSa, sa.zOrder + 1);
			_headSa.position = Vector3.zero;

			// 尾部
			_tailSa = cacheMgr.getSkeletonAnimationForKey (_animeSkeletonName);
			this.addChild (_tailSa, sa.zOrder + 1);
			_tailSa.position = new Vector3 (_length, 0);
			// The tail sits at the beam's far end, mirrored, and stays there during Stretch while
			// the body grows toward it.
			_tailSa.scaleX = -1;
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();

			_damageObject.damageType = DamageType.multiple;
			_checkContactSpaceStrings = null;
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			
 			float startAngle = FloatConvert.toRadian (DictionaryConvert.floatValue (_config, "startAngle"));

			fixAngle (startAngle);

			status = MageRotateBulletStatus.Prepare;
		}
		
		public override void deleteNow ()
		{
			// The skeleton references are cleared before the base deletion runs.
			sa = null;
			_headSa = null;
			_tailSa = null;
			base.deleteNow ();
		}
		
		public override void arriveTarget (Skill skill)
		{
			// When the locus reports arrival, only the locus is stopped. The Stay timer keeps
			// running.
			removeFixNextFuncLocus ();
		}
		
		public override void update(float dt)
		{
			base.update (dt);

			if (_status == MageRotateBulletStatus.Prepare) {
				_currentDelay += dt;
				
				if (_currentDelay >= _delay) {
					status = MageRotateBulletStatus.Stretch;
				}
			}

			else if (_status == MageRotateBulletStatus.Stretch) {
				_currentDelay += dt;

				// The body scales linearly with the clamped ratio. For example, at 0.25 into the
				// 0.5 Stretch the percent is 0.5, so scaleX is half of _length/_baseLength.
				float percent = Mathf.Clamp01 (_currentDelay / _delay);

				sa.scaleX = percent * _length / _baseLength;
				
				if (_currentDelay >= _delay) {
					status = MageRotateBulletStatus.Stay;
				}
			}
			
			else if (_status == MageRotateBulletStatus.Stay)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageRotateBulletStatus.Over;
				}
			}

			else if (_status == MageRotateBulletStatus.Over) {
				_currentDelay += dt;

				if (_currentDelay >= _delay) {
					this.deleteLater = true;
				}
			}
			
		}
	}
}
