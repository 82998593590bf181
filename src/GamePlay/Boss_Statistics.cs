/*
 * Records a boss death statistic only for Boss-type units whose lives are exactly zero.
 */
namespace GamePlay {
	public partial class Boss {
		public void initStatData() {
		}
		
		protected void statDeath() {
			if(BossType.Boss.Equals(data.basicType) && FloatConvert.isZero(currentLives)) {
				statMgr.statBossDeath();
			}
		}
	}//class
}//namespace
