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
        /// Ready when the countdown reaches about zero or goes below it. The timer then restarts from
        /// chargeDelay.
        /// </summary>
        public void update(float dt)
        {
            delay -= dt;
            if (delay <= 0f || delay.isZero())
            {
                isDone = true;
                delay = chargeDelay;
            }
        }
    }
}
