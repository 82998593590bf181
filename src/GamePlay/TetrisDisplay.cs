/*
 * Switches a boss between two pose sets by remaining health: variant "1" at start and while the
 * life ratio is above 0.5, variant "2" otherwise. It never reports itself done.
 */
using QuavoLin;

namespace GamePlay
{
	public class TetrisDisplay : SkillInterval
	{
		// } ===================== property =====================

		private string _animeType;

		// } ===================== method =====================

		public TetrisDisplay() : base()
		{
		}

		private string animeType
		{
			set
			{
				// Setting the current variant again does nothing, so frequent damage calls don't
				// reset the pose.
				if (_animeType == value)
				{
					return;
				}
				_animeType = value;

				Boss boss = (Boss)(object)unit;
				// 动作
				BossUnitData bossData = (BossUnitData)(object)boss.unitData;
				string key = bossData.basicObj.animeType;
				// The key is the base animeType plus the variant, e.g. a base of "X" becomes
				// "X_2".
				key = key + "_" + _animeType;
				boss.setAnimeType(key, "basePose");

				// 攻击方向模式
				string track = boss.track;
				// Re-applies the current track so it takes up the new pose set; skipped when no
				// track is set.
				if (track != null)
				{
					boss.setTrack(boss.track, true);
				}
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			animeType = "1";
		}

		public override void triggerDamage(HurtObj obj)
		{
			base.triggerDamage(obj);
			
			float percent = unit.currentLives / unit.maxLives;
			animeType = percent > 0.5f ? "1" : "2";
		}

		public override bool isDone()
		{
			return false;
		}
	}
}
