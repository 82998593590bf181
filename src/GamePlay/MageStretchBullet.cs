/*
 * Runs a vertical boss beam made of two equal halves through a fixed chain of stages: it spawns on
 * the caster's x in the middle of the play area, grows both halves, slides to a configured x, then
 * retargets each half's length from the "split" list before an end animation and deletion. The
 * status setter does each stage's one-time setup and picks its duration. update advances the
 * shared timer and switches status once the timer passes that duration. updateStretch and
 * updateSplit rescale the bodies every frame, and updateSplit also moves the tails. SplitPrepare
 * must come before Split, because updateSplit moves the tails that SplitPrepare creates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// Like MageSplitBullet but always two equal halves, and each Split stage moves both ends to
	/// targets from the "split" list, repeating Split and Stay until the list runs out.
	/// </summary>
	public class MageStretchBullet : BossBullet
	{
		Spine.Unity.SkeletonAnimation _sa1;
		Spine.Unity.SkeletonAnimation _sa1HeadSa;
		Spine.Unity.SkeletonAnimation _sa1TailSa;
		float _sa1Length;
		float _sa1SplitSpeed;
		Spine.Unity.SkeletonAnimation _sa2;
		Spine.Unity.SkeletonAnimation _sa2HeadSa;
		Spine.Unity.SkeletonAnimation _sa2TailSa;
		float _sa2Length;
		float _sa2SplitSpeed;
		float _length;
		float _baseLength;
		float _currentDelay;
		float _delay;
		List<object> _splitObjs;
		Dictionary<string, object> _currentSplitObj;
		MageStretchBulletStatus _status;

		/// <summary>
		/// Each assignment resets the timer and sets a new _delay, so going from Stay back to Split
		/// restarts the 0.2-second timer and takes the next list entry.
		/// </summary>
		MageStretchBulletStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
				_currentDelay = 0;
				if (_status == MageStretchBulletStatus.Prepare)
				{
					string[] keys = {"ammo2", "ammo3"};
					_sa1HeadSa.runSeriesAnimation(keys);
					_sa2HeadSa.runSeriesAnimation(keys);
					var aniClip = _sa1HeadSa.Skeleton.Data.FindAnimation("ammo2");
					// The delay is the length of "ammo2" only, so Stretch begins when the first
					// clip of the series ends.
					_delay = aniClip.Duration;
				}
				else if (_status == MageStretchBulletStatus.Stretch)
				{
					_delay = 0.5f;
				}
				else if (_status == MageStretchBulletStatus.Move)
				{
					maskType = BulletMaskType.None;
					BattleData baseData = (BattleData)baseNode.baseData;
					Rect spaceBox = baseData.spaceBox;
					// "x" is a fraction of the box width added to its left edge; for example a box
					// at x -5 with width 10 and a fraction of 0.5 gives a target x of 0.
					float speedX = spaceBox.width * DictionaryConvert.floatValue(_config, "x") + spaceBox.x;
					var center = bodyCenter;
					var targetPoint = new Vector3(speedX, center.y);
					float speed = DictionaryConvert.floatValue(_config, "speed");
					updateLinearVelocity(speed, targetPoint);
					// Travel time is the converted distance over speed; for example a distance of
					// 3 at speed 6 makes the Move stage last 0.5 seconds.
					_delay = FloatConvert.toDP(Vector3.Distance(center, targetPoint)) / speed;
				}
				else if (_status == MageStretchBulletStatus.SplitPrepare)
				{
					_sa1TailSa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
					addChild(_sa1TailSa, 1);
					// Each tail sits where its half ends, measured in from that half's head; with
					// height 10 and halves of 5, both tails start at 0, the centre.
					_sa1TailSa.position = new Vector3(_length * 0.5f - _sa1Length, 0f);
					string[] keys = {"ammo2", "ammo3"};
					_sa1TailSa.runSeriesAnimation(keys);
					_sa2TailSa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
					addChild(_sa2TailSa, 1);
					_sa2TailSa.position = new Vector3(_sa2Length - _length * 0.5f, 0f);
					_sa2TailSa.scaleX = -1f;
					_sa2TailSa.runSeriesAnimation(keys);
					// Every part uses the same skeleton name, so this clip has the same length as
					// the heads' "ammo2".
					var aniClip = _sa2TailSa.Skeleton.Data.FindAnimation("ammo2");
					_delay = aniClip.Duration;
					// Stopping here keeps the beam still while the halves change length.
					removeLinearVelocity();
				}
				else if (_status == MageStretchBulletStatus.Split)
				{
					// Takes the next entry off the copied list, so the config list is left intact;
					// an empty "split" list would fail here.
					_currentSplitObj = ObjectConvert.toDictionary(_splitObjs[0]);
					_splitObjs.RemoveAt(0);
					BattleData baseData = (BattleData)baseNode.baseData;
					Rect spaceBox = baseData.spaceBox;
					_delay = 0.2f;
					// "up" and "down" are target lengths as fractions of box height; the speed
					// reaches them in 0.2 seconds and is negative when a half must grow.
					var length = _sa1Length - spaceBox.height * DictionaryConvert.floatValue(_currentSplitObj, "up");
					// For example height 10, a half of 5 and "up" 0.3 give a length of 2 and a
					// speed of 10, shrinking by 2; "up" 0.7 gives a speed of -10, which grows the
					// half.
					_sa1SplitSpeed = length / _delay;
					length = _sa2Length - spaceBox.height * DictionaryConvert.floatValue(_currentSplitObj, "down");
					_sa2SplitSpeed = length / _delay;
				}
				else if (_status == MageStretchBulletStatus.Stay)
				{
					// The wait comes from the entry just taken, so each step can pause for its own
					// time.
					_delay = DictionaryConvert.floatValue(_currentSplitObj, "stayTime");
				}
				else if (_status == MageStretchBulletStatus.Over)
				{
					var trackEntry = _sa1HeadSa.setAnimationForTrack(0, "ammo4", false);
					// Over lasts as long as the sa1 head's "ammo4", and the other parts are
					// expected to finish with it.
					_delay = trackEntry.Animation.Duration;

					_sa2HeadSa.setAnimationForTrack(0, "ammo4", false);
					// The stretched bodies hide at once while the heads and tails play their end
					// animation.
					_sa1.visible = false;
					_sa1TailSa.setAnimationForTrack(0, "ammo4", false);
					_sa2.visible = false;
					_sa2TailSa.setAnimationForTrack(0, "ammo4", false);
				}
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();

			maskType = BulletMaskType.BgLessEnemy;
			canResistEnemyBullet = true;

			_animeType = UnitAnimeType.None;
			
			// This is the body length at scaleX 1, used to turn a world length into a scale.
			_baseLength = FloatConvert.toMP(6.665f);
			_animeSkeletonName = "eft_ammo_112";
			// Copied because entries are removed as they are used.
			_splitObjs = ListConvert.copy(DictionaryConvert.listValue(_config, "split"));
		}

		protected override void createNode()
		{
			BattleData baseData = (BattleData)baseNode.baseData;
			// The spawn point is set before base.createNode reads it.
			_config["point"] = new Vector3(sourceUnit.position.x, baseData.spaceCenter.y);
			base.createNode();

			_length = baseData.spaceBox.height;
			// The halves are fixed at equal shares; for example height 10 gives 5 each.
			var splitRate = 0.5f;
			_sa1Length = _length * (1f - splitRate);
			_sa2Length = _length * splitRate;
			
			_sa1HeadSa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
			addChild(_sa1HeadSa, 1);
			_sa1HeadSa.position = new Vector3(_length * 0.5f, 0f);
			// The negative scale mirrors the upper head so it faces back along the beam.
			_sa1HeadSa.scaleX = -1f;

			_sa2HeadSa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
			addChild(_sa2HeadSa, 1);
			_sa2HeadSa.position = new Vector3(_length * 0.5f * -1f, 0f);
			
			_sa1 = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
			addChild(_sa1);
			_sa1.position = new Vector3(_length * 0.5f, 0f);
			// The body starts almost flat and grows in Stretch; the negative scale mirrors the
			// upper half.
			_sa1.scaleX = -0.05f;
			_sa1.setAnimationForTrack(0, "ammo1", true);
			_skeletonBody.addGroup(_sa1);

			_sa2 = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, false);
			addChild(_sa2);
			_sa2.position = new Vector3(_length * 0.5f * -1f, 0f);
			_sa2.scaleX = 0.05f;
			_sa2.setAnimationForTrack(0, "ammo1", true);
			_skeletonBody.addGroup(_sa2);
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			_damageObject.damageType = DamageType.Continue;
			_checkContactSpaceStrings = null;
			_deleteAnimeType = BulletDeleteAnimeType.Valid;

			// Turns the beam vertical; status is set last because Prepare needs the heads built in
			// createNode.
			fixAngle(FC.PI_2);
			status = MageStretchBulletStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MageStretchBulletStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageStretchBulletStatus.Stretch;
				}
			}
			else if (_status == MageStretchBulletStatus.Stretch)
			{
				_currentDelay += dt;
				updateStretch(dt);
				if (_currentDelay >= _delay)
				{
					status = MageStretchBulletStatus.Move;
				}
			}
			else if (_status == MageStretchBulletStatus.Move)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageStretchBulletStatus.SplitPrepare;
				}
			}
			else if (_status == MageStretchBulletStatus.SplitPrepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageStretchBulletStatus.Split;
				}
			}
			else if (_status == MageStretchBulletStatus.Split)
			{
				// The step runs before the timer is checked, so the total change can pass the
				// target by up to one frame and is then held back only by the clamp.
				updateSplit(dt);
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MageStretchBulletStatus.Stay;
				}
			}
			else if (_status == MageStretchBulletStatus.Stay)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					// Stay always ends either in the next Split or in Over.
					if (_splitObjs.Count == 0)
					{
						status = MageStretchBulletStatus.Over;
					}
					else
					{
						status = MageStretchBulletStatus.Split;
					}
				}
			}
			else if (_status == MageStretchBulletStatus.Over)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					deleteLater = true;
				}
			}
		}

		void updateStretch(float dt)
		{
			// Rate goes from 0 to 1 over Stretch; for example at 0.25 of 0.5 seconds, a half of 5
			// over a base of 6.665 gives a scale of about 0.375.
			float rate = Mathf.Clamp01(_currentDelay / _delay);
			_sa1.scaleX = rate * _sa1Length / _baseLength * -1f;
			_sa2.scaleX = rate * _sa2Length / _baseLength;
		}

		void updateSplit(float dt)
		{
			// A positive speed shortens the half and a negative one lengthens it.
			float splitLength = _sa1SplitSpeed * dt;
			// Clamped on both sides since a half can grow as well as shrink.
			_sa1Length = Mathf.Clamp(_sa1Length - splitLength, FloatConvert.toMP(0.05f), _length - FloatConvert.toMP(0.05f));
			_sa1.scaleX = _sa1Length / _baseLength * -1f;
			// The tail follows the moving end of the half.
			_sa1TailSa.position = new Vector3(_length * 0.5f - _sa1Length, 0f);

			splitLength = _sa2SplitSpeed * dt;
			_sa2Length = Mathf.Clamp(_sa2Length - splitLength, FloatConvert.toMP(0.05f), _length - FloatConvert.toMP(0.05f));
			_sa2.scaleX = _sa2Length / _baseLength;
			_sa2TailSa.position = new Vector3(_sa2Length - _length * 0.5f, 0f);
		}
	}
}
