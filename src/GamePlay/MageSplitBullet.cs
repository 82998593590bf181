/*
 * Drives a boss bullet made of up to two stretching beam skeletons through a fixed sequence of
 * phases: Prepare, Stretch, Move, SplitPrepare, Split, Stay and Over. Assigning the status
 * property resets _currentDelay and sets _delay for the new phase. update adds dt each frame and
 * assigns the next status once _delay is reached, and it deletes the bullet when Over ends.
 * Subclasses must set _hasSa1, _hasSa2 and _splitRate after base.prepareCreate, because createNode
 * reads them to decide which beam skeletons exist and how the space height is divided between
 * them.
 */
using UnityEngine;

namespace GamePlay
{
	public class MageSplitBullet : BossBullet
	{
		protected bool _hasSa1;
		protected bool _hasSa2;
		/// <summary>
		/// Share of the space height given to the second beam; the first beam gets the rest.
		/// </summary>
		protected float _splitRate;
		Spine.Unity.SkeletonAnimation _sa1;
		Spine.Unity.SkeletonAnimation _sa1HeadSa;
		Spine.Unity.SkeletonAnimation _sa1TailSa;
		/// <summary>
		/// Current length of the first beam in world units; updateSplit shrinks it.
		/// </summary>
		float _sa1Length;
		Spine.Unity.SkeletonAnimation _sa2;
		Spine.Unity.SkeletonAnimation _sa2HeadSa;
		Spine.Unity.SkeletonAnimation _sa2TailSa;
		float _sa2Length;
		float _length;
		/// <summary>
		/// Length one beam covers at a scaleX of 1, so every scaleX here is computed as length /
		/// _baseLength.
		/// </summary>
		float _baseLength;
		float _currentDelay;
		float _delay;
		float _splitSpeed;
		MageSplitBulletStatus _status;

		MageSplitBulletStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
				_currentDelay = 0;
				if (_status == MageSplitBulletStatus.Prepare)
				{
					// Both heads play ammo2 then ammo3, and the phase lasts as long as ammo2.
					string[] keys = {"ammo2", "ammo3"};
					_sa1HeadSa.runSeriesAnimation(keys);
					_sa2HeadSa.runSeriesAnimation(keys);
					var aniClip = _sa1HeadSa.Skeleton.Data.FindAnimation("ammo2");
					_delay = aniClip.Duration;
				}
				else if (_status == MageSplitBulletStatus.Stretch)
				{
					// The beams grow to full length over half a second in updateStretch.
					_delay = 0.5f;
				}
				else if (_status == MageSplitBulletStatus.Move)
				{
					maskType = BulletMaskType.None;
					BattleData baseData = (BattleData)baseNode.baseData;
					Rect spaceBox = baseData.spaceBox;
					// Target x is a fraction of the space box width measured from the box's x, so
					// an x of 0.5 aims at its horizontal center; y stays where the bullet already
					// is.
					float speedX = spaceBox.width * DictionaryConvert.floatValue(_config, "x") + spaceBox.x;
					var center = bodyCenter;
					var targetPoint = new Vector3(speedX, center.y);
					float speed = DictionaryConvert.floatValue(_config, "speed");
					updateLinearVelocity(speed, targetPoint);
					// The phase ends when the bullet should have covered the distance at this
					// speed.
					_delay = FloatConvert.toDP(Vector3.Distance(center, targetPoint)) / speed;
				}
				else if (_status == MageSplitBulletStatus.SplitPrepare)
				{
					if (_hasSa1)
					{
						_sa1TailSa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
						addChild(_sa1TailSa, 1);
						// The tail starts at the far end of the first beam: its head sits at
						// _length/2 and the beam reaches back _sa1Length from there.
						_sa1TailSa.position = new Vector3(_length * 0.5f - _sa1Length, 0f);
						string[] keys = {"ammo2", "ammo3"};
						_sa1TailSa.runSeriesAnimation(keys);
						// Both branches take the ammo2 duration from the first head, which is
						// always created, so this also works when only the second beam exists.
						var aniClip = _sa1HeadSa.Skeleton.Data.FindAnimation("ammo2");
						_delay = aniClip.Duration;
					}
					if (_hasSa2)
					{
						_sa2TailSa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
						addChild(_sa2TailSa, 1);
						_sa2TailSa.position = new Vector3(_sa2Length - _length * 0.5f, 0f);
						_sa2TailSa.scaleX = -1f;
						string[] keys = {"ammo2", "ammo3"};
						_sa2TailSa.runSeriesAnimation(keys);
						var aniClip = _sa1HeadSa.Skeleton.Data.FindAnimation("ammo2");
						_delay = aniClip.Duration;
					}
					// The bullet stops here; no velocity is set again in the later phases of this
					// class.
					removeLinearVelocity();
				}
				else if (_status == MageSplitBulletStatus.Split)
				{
					BattleData baseData = (BattleData)baseNode.baseData;
					Rect spaceBox = baseData.spaceBox;
					// The split distance is a fraction of the space height, capped so each beam
					// keeps at least toMP(0.05), the same floor updateSplit uses; the phase then
					// lasts distance / _splitSpeed.
					var length = spaceBox.height * DictionaryConvert.floatValue(_config, "splitLength");
					if (_hasSa1)
					{
						length = Mathf.Min(length, _sa1Length - FloatConvert.toMP(0.05f));
					}
					if (_hasSa2)
					{
						length = Mathf.Min(length, _sa2Length - FloatConvert.toMP(0.05f));
					}
					_delay = length / _splitSpeed;
				}
				else if (_status == MageSplitBulletStatus.Stay)
				{
					_delay = DictionaryConvert.floatValue(_config, "stayTime");
				}
				else if (_status == MageSplitBulletStatus.Over)
				{
					// Only the first head's ammo4 duration sets how long Over lasts.
					var trackEntry = _sa1HeadSa.setAnimationForTrack(0, "ammo4", false);
					_delay = trackEntry.Animation.Duration;

					_sa2HeadSa.setAnimationForTrack(0, "ammo4", false);
					if (_hasSa1)
					{
						// The beam bodies are hidden while the heads and tails play ammo4.
						_sa1.visible = false;
						_sa1TailSa.setAnimationForTrack(0, "ammo4", false);
					}
					if (_hasSa2)
					{
						_sa2.visible = false;
						_sa2TailSa.setAnimationForTrack(0, "ammo4", false);
					}
				}
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();

			maskType = BulletMaskType.BgLessEnemy;
			canResistEnemyBullet = true;

			_animeType = UnitAnimeType.None;
			
			_baseLength = FloatConvert.toMP(6.665f);
			_splitSpeed = FloatConvert.toMP(DictionaryConvert.floatValue(_config, "splitSpeed"));
			_splitRate = DictionaryConvert.floatValue(_config, "splitRate");
			
			_animeSkeletonName = "eft_ammo_112";
		}

		protected override void createNode()
		{
			BattleData baseData = (BattleData)baseNode.baseData;
			// The spawn point is written into _config before base.createNode runs, using the
			// source unit's x and the space's center y.
			_config["point"] = new Vector3(sourceUnit.position.x, baseData.spaceCenter.y);
			base.createNode();

			_length = baseData.spaceBox.height;
			// Example: a height of 10 with _splitRate 0.3 gives a first beam of 7 and a second of
			// 3; the two lengths always sum to _length.
			_sa1Length = _length * (1f - _splitRate);
			_sa2Length = _length * _splitRate;
			
			_sa1HeadSa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
			addChild(_sa1HeadSa, 1);
			// The heads sit at opposite ends, +_length/2 and -_length/2, and the first is mirrored
			// so the two face each other.
			_sa1HeadSa.position = new Vector3(_length * 0.5f, 0f);
			_sa1HeadSa.scaleX = -1f;

			_sa2HeadSa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
			addChild(_sa2HeadSa, 1);
			_sa2HeadSa.position = new Vector3(_length * 0.5f * -1f, 0f);

			if (_hasSa1)
			{
				_sa1 = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
				addChild(_sa1);
				_sa1.position = new Vector3(_length * 0.5f, 0f);
				// Bodies start as a sliver and updateStretch grows them; the sign of scaleX makes
				// the first beam extend from +_length/2 toward the other end and the second from
				// -_length/2.
				_sa1.scaleX = -0.05f;
				_sa1.setAnimationForTrack(0, "ammo1", true);
				_skeletonBody.addGroup(_sa1);
			}

			if (_hasSa2)
			{
				_sa2 = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
				addChild(_sa2);
				_sa2.position = new Vector3(_length * 0.5f * -1f, 0f);
				_sa2.scaleX = 0.05f;
				_sa2.setAnimationForTrack(0, "ammo1", true);
				_skeletonBody.addGroup(_sa2);
			}
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			_damageObject.damageType = DamageType.Continue;
			_checkContactSpaceStrings = null;
			_deleteAnimeType = BulletDeleteAnimeType.Valid;

			fixAngle(FC.PI_2);
			// Prepare uses the head skeletons, so this call depends on createNode having run
			// first.
			status = MageSplitBulletStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MageSplitBulletStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageSplitBulletStatus.Stretch;
				}
			}
			else if (_status == MageSplitBulletStatus.Stretch)
			{
				_currentDelay += dt;
				updateStretch(dt);
				if (_currentDelay >= _delay)
				{
					status = MageSplitBulletStatus.Move;
				}
			}
			else if (_status == MageSplitBulletStatus.Move)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageSplitBulletStatus.SplitPrepare;
				}
			}
			else if (_status == MageSplitBulletStatus.SplitPrepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageSplitBulletStatus.Split;
				}
			}
			else if (_status == MageSplitBulletStatus.Split)
			{
				updateSplit(dt);
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageSplitBulletStatus.Stay;
				}
			}
			else if (_status == MageSplitBulletStatus.Stay)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageSplitBulletStatus.Over;
				}
			}
			else if (_status == MageSplitBulletStatus.Over)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					deleteLater = true;
				}
			}
		}

		protected void updateStretch(float dt)
		{
			// Example: halfway through the 0.5 s phase, rate is 0.5 and each beam is drawn at half
			// its target length.
			float rate = Mathf.Clamp01(_currentDelay / _delay);
			if (_hasSa1)
			{
				_sa1.scaleX = rate * _sa1Length / _baseLength * -1f;
			}
			if (_hasSa2)
			{
				_sa2.scaleX = rate * _sa2Length / _baseLength;
			}
		}

		protected void updateSplit(float dt)
		{
			// Both beams lose the same length per frame at their far ends, and neither length
			// drops below toMP(0.05).
			float splitLength = _splitSpeed * dt;
			if (_hasSa1)
			{
				_sa1Length = Mathf.Max(_sa1Length - splitLength, FloatConvert.toMP(0.05f));
				_sa1.scaleX = _sa1Length / _baseLength * -1f;
				// The tail follows the shrinking end so it stays attached to the beam.
				_sa1TailSa.position = new Vector3(_length * 0.5f - _sa1Length, 0f);
			}

			if (_hasSa2)
			{
				_sa2Length = Mathf.Max(_sa2Length - splitLength, FloatConvert.toMP(0.05f));
				_sa2.scaleX = _sa2Length / _baseLength;
				_sa2TailSa.position = new Vector3(_sa2Length - _length * 0.5f, 0f);
			}
		}
	}
}
