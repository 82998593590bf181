namespace GamePlay
{
    public class MonsterSkillBulletData
    {
        private float delay;

        private float chargeDelay;

        public bool isDone;

        public MonsterSkillBulletData(float delay, float chargeDelay)
        {
            this.delay = delay;
            this.chargeDelay = chargeDelay;
        }

        /// <summary>
        /// Ready only when the countdown lands at about zero. The timer then restarts from
        /// chargeDelay.
        /// </summary>
        public void update(float dt)
        {
            delay -= dt;
            if (delay.isZero())
            {
                isDone = true;
                delay = chargeDelay;
            }
        }
    }
}
