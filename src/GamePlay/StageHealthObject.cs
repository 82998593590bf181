/*
 * Reads a stage's health and attack values from a parameter dictionary, storing "round" as level
 * and "wave" as batch, with 0 passed as each fallback. StageBossHealthObject reads attack, rate
 * and bonus for one boss entry.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class StageHealthObject
    {
        public int level;
        public int batch;
        public float health;
        public float attack;
        public float hinderHeroAttack;
        public List<StageBossHealthObject> bossHealthObjs;

        public StageHealthObject (Dictionary<string, object> parameters)
        {
            level = parameters.intValue ("round", 0);
            batch = parameters.intValue ("wave", 0);
            health = parameters.floatValue ("health", 0);
            attack = parameters.floatValue ("attack", 0);
            hinderHeroAttack = parameters.floatValue ("hinderHeroAttack", 0);
            bossHealthObjs = new List<StageBossHealthObject> ();
            // A null "bossHealth" list leaves bossHealthObjs empty. The foreach casts each element
            // to a dictionary, so any other element type throws InvalidCastException.
            List<object> bossHealths = parameters.listValue ("bossHealth");
            if (bossHealths != null) {
                foreach (Dictionary<string, object> bossHealth in bossHealths) {
                    bossHealthObjs.Add (new StageBossHealthObject (bossHealth));
                }
            }
        }
    }

    public class StageBossHealthObject
    {
        public float attack;
        public float rate;
        public float bonus;

        public StageBossHealthObject (Dictionary<string, object> parameters)
        {
            attack = parameters.floatValue ("attack", 0);
            rate = parameters.floatValue ("rate", 0);
            bonus = parameters.floatValue ("bonus", 0);
        }
    }
}
