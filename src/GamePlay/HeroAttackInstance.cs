/*
 * Holds one pending hero shot: a delay that currentDelay counts up to, the bullet data it fires
 * with, a horizontal offset, a per-shot locus dictionary, a shield flag and a skill id. copy
 * duplicates bulletData through its own copy and locusConfig through DictionaryConvert.copy.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class HeroAttackInstance : NSObject
    {
        public float delay;

        public float currentDelay;


        public HeroBulletData bulletData;

        public float hOffset;

        public Dictionary<string, object> locusConfig;

        public bool ignoreShield;

        public int skillId;

        public override object copy()
        {
            var instance = base.copy() as HeroAttackInstance;
            instance.delay = this.delay;
            instance.currentDelay = this.currentDelay;
            // bulletData must be non-null here, or copy throws a NullReferenceException.
            instance.bulletData = this.bulletData.copy() as HeroBulletData;
            instance.hOffset = this.hOffset;
            instance.locusConfig = DictionaryConvert.copy<string, object>(this.locusConfig);
            instance.ignoreShield = this.ignoreShield;
            instance.skillId = this.skillId;
            return instance;
        }
    }
}
