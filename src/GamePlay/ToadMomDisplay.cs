/*
 * Keeps a boss's "transform" splice value in step with its stage, at start and on every stage
 * change.
 */
using QuavoLin;

namespace GamePlay
{
	public class ToadMomDisplay : SkillInterval
	{
		// } ===================== property =====================

		private bool _normalOver;

		// } ===================== method =====================

		public ToadMomDisplay() : base()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			updateSplice();
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		/*
			*** 蟾蜍母
		*/
		public override void updateStage(int stage)
		{
			updateSplice();
		}
		private void updateSplice()
		{
			Boss boss = (Boss)unit;
			// val == 1使用变身的texupter
			string key = boss.data.getSpliceKey("transform");
			// Odd stages give 1 and even stages give 2, e.g. stage 3 gives 1 and stage 4 gives 2;
			// the value is stored as a string.
			int val = boss.stage % 2;
			val = val == 0 ? 2 : val;
			boss.setOtherInfo(key, ObjectConvert.toString(val, null));
		}
	}
}
