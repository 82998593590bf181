/*
 * A split boss drawn with the small display and a simple lives display, which forwards every hurt
 * to its main boss and returns false when there is none.
 */
using UnityEngine;

namespace GamePlay
{
    public class SlimeSplitBoss : SplitBoss
    {
        protected override void createNode()
        {
            base.createNode();
            loadDisplay("smallDisplay");
        }

        protected override void triggerLivesDisplay()
        {
            triggerLivesDisplay("SimpleLivesDisplay");
        }

        public override bool hurtWithObj(HurtObj obj)
        {
            if (mainBoss != null)
            {
                return mainBoss.hurtWithObj(obj);
            }
            return false;
        }
    }
}
