/*
 * Plays a roar effect next to the boss and spawns a TacticalRoarBullet at its position. The skill
 * lasts exactly as long as the effect's animation. update keeps the effect on the boss, and stop
 * removes the effect and restores the boss option.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
    public class TacticalRoar : StageCounter
    {
        private SkeletonAnimation _sa;

        public TacticalRoar()
        {
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            _sa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_16", true);
            // The effect is drawn one layer above the boss.
            this.unit.parent.addChild(_sa, this.unit.zOrder + 1);
            TrackEntry te = _sa.setAnimationForTrack(0, "petskills1", false);
            // The effect scale is the config range divided by 9; range 18 gives scale 2.
            _sa.scale = DictionaryConvert.floatValue(_config, "range") / 9;
            _duration = te.Animation.Duration;

            Boss boss = (Boss)this.unit;
            // The boss ignores bullets during the roar; `stop` must release it with IgDi.
            boss.updateOption(BossOption.IgAf);
            boss.setTrackByStatus(BossTrack.BasePose);

            Dictionary<string, object> bulletObj = DictionaryConvert.copy(_config);
            bulletObj["point"] = boss.position;
            bulletObj["sourceUnit"] = this.unit;
            bulletObj["skillId"] = skillId;

            unitMgr.createUnit(UnitGroup.Bullet, "TacticalRoarBullet", bulletObj);
        }

        public override void update(float dt)
        {
            base.update(dt);
            _sa.position = unit.position;
            // _duration comes from the effect animation, so the skill ends when that animation's
            // length has passed.
            if (_elapsed >= _duration)
                _normalOver = true;
        }

        public override void stop()
        {
            _sa.removeFromParent();

            Boss boss = (Boss)unit;
            boss.updateOption(BossOption.IgDi);
            base.stop();
        }
    }
}
