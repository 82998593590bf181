/*
 * A sprite-rotated missile whose contact calls triggerChicken on the hit target for a configured
 * duration, 3 seconds by default; this contact override does not call the base method.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class BambooHatShotBullet : BossMissileSkeletonBullet
    {
        protected override void createExtraParts()
        {
            base.createExtraParts();
            _fixAngleType = FixAngleType.Sprite;
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            Unit aimUnit = null;

            //主角
            if (unit.group == UnitGroup.Hero)
            {
                Hero hero = (Hero)unit;
                aimUnit = hero.combineMonster;
            }
            //图腾
            else if (unit.group == UnitGroup.Monster)
            {
                aimUnit = unit;
            }

            else
            {
                return;
            }

            float duration = DictionaryConvert.floatValue(_config, "duration", 3);

            if (aimUnit != null)
            {
                Monster monster = (Monster)aimUnit;
                monster.triggerChicken(new Dictionary<string, object>()
                {
                    { "duration", duration },
                });
            }
        }
    }
}
