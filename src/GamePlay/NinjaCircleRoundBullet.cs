/*
 * Boss bullet that flies along a straight locus until it touches the space, pauses, then follows
 * its source unit. A space contact during Move only records Stay as the pending status, and update
 * applies it on the next frame after base.update. In Stay and Cycle the bullet deletes itself once
 * the source unit is waiting for deletion. Reaching the follow target also deletes it, using the
 * valid delete animation.
 */
namespace GamePlay
{
	public class NinjaCircleRoundBullet : BossBullet
	{
		float _currentDelay;
		float _delay;
		bool _needChangeStatus;
		NinjaCircleRoundBulletStatus _targetStatus;
		NinjaCircleRoundBulletStatus _status;

		NinjaCircleRoundBulletStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
				_currentDelay = 0;
				if (_status == NinjaCircleRoundBulletStatus.Move)
				{
					triggerLocus(_config, LocusType.Line);
				}
				else if (_status == NinjaCircleRoundBulletStatus.Stay)
				{
					// This stops the line locus. Stay then lasts stayTime, or 0.5 seconds when the
					// config has none.
					skillManager.removeSkillByTag(CommonDefine.Locus);
					_delay = DictionaryConvert.floatValue(_config, "stayTime", 0.5f);
				}
				else if (_status == NinjaCircleRoundBulletStatus.Cycle)
				{
					// The follow locus aims at the source unit with a vertical offset rate of 0.3.
					_config["targetUnit"] = sourceUnit;
					_config["targetVecRate"] = new UnityEngine.Vector3(0, 0.3f);
					triggerLocus(_config, LocusType.DirectFollow);
				}
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_76";
			_fixAngleType = FixAngleType.Sprite;
		}

		protected override void createNode()
		{
			base.createNode();
			sa.setAnimationForTrack(0, "ammo2", true);
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			status = NinjaCircleRoundBulletStatus.Move;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_needChangeStatus)
			{
				_needChangeStatus = false;
				// Applies a status that checkContactSpace requested, outside the contact callback.
				status = _targetStatus;
			}
			if (_status == NinjaCircleRoundBulletStatus.Stay)
			{
				if (sourceUnit.waitingDelete)
				{
					deleteLater = true;
					// Returning here keeps the timer from switching to Cycle on the same frame.
					return;
				}
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = NinjaCircleRoundBulletStatus.Cycle;
				}
			}
			else if (_status == NinjaCircleRoundBulletStatus.Cycle)
			{
				if (sourceUnit.waitingDelete)
				{
					deleteLater = true;
				}
			}
		}

		public override bool checkContactSpace(Contact contact)
		{
			if (_status == NinjaCircleRoundBulletStatus.Move)
			{
				_targetStatus = NinjaCircleRoundBulletStatus.Stay;
				_needChangeStatus = true;
				// Returning false here skips the base contact handling for the whole Move phase.
				return false;
			}
			else
			{
				return base.checkContactSpace(contact);
			}
		}

		public override void arriveTarget(Skill skill)
		{
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			deleteLater = true;
		}
	}
}
