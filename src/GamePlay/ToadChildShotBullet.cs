/*
 * A boss shot that, instead of normal damage, turns a hero into a frog for the configured
 * "duration", or 3 seconds by default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class ToadChildShotBullet : BossMissileSkeletonBullet
    {
        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            Unit target = null;
            // A hero is hit directly, a monster passes the effect to its hero, and contacts with
            // any other group are ignored. The base damage is never called.
            if (unit.group == UnitGroup.Hero)
            {
                target = unit;
            }
            else if (unit.group == UnitGroup.Monster)
            {
                Monster monster = (Monster)unit;
                target = monster.hero;
            }
            else { return; }
            float duration = DictionaryConvert.floatValue(_config, "duration", 3.0f);
            Hero hero = (Hero)target;
            hero.triggerFrog(new Dictionary<string, object> { { "duration", duration } });
        }
    }
}
