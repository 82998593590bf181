/*
 * Shows a ring built from the boss's own skeleton asset, which follows the unit, and reacts when
 * it contacts a Boss-group unit. The reaction triggers a multiply rule from the boss's basicConfig
 * and replays two hidden overlay animations. _sa1 sits on the ring node and _sa2 on the boss
 * skeleton, and both start invisible. stop removes the ring node and drops the overlay references.
 */
namespace GamePlay
{
    public class RingDisplay : DamageGroupSkill
    {
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            _normalOver = false;
            _damageObject.damageType = DamageType.Single;
            var boss = (Boss)this.unit;
            _sa = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
            this.unit.baseNode.getChild(ShowTag.BattleForeAnimateNode).addChild(_sa, Floor.ThirteenthFloor);
            _sa.position = this.unit.position;
            _sa.setAnimationForTrack(0, "hold1", true);
            _sa1 = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
            _sa.addChild(_sa1);
            _sa1.visible = false;
            _sa2 = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
            boss.sa.addChild(_sa2);
            _sa2.visible = false;
        }

        public override void update(float dt)
        {
            base.update(dt);
            // The position is re-synced on each update so the ring tracks the moving unit.
            _sa.position = unit.position;
        }

        public override void stop()
        {
            INodeChild.removeFromParent(ref _sa);
            _sa1 = null;
            _sa2 = null;
            base.stop();
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            // Contacts with units outside the Boss group do nothing.
            if (unit.group != UnitGroup.Boss) {
                return;
            }
            var boss = (Boss)this.unit;
            var m1 = DictionaryConvert.dictionaryValue(boss.unitData.basicConfig, "multiply");
            ruleMgr.triggerMultiply(new MultiplyRuleObject(m1));
            // Running actions are stopped first, so a new contact restarts each overlay from the
            // beginning of its animation.
            INodeAction.stopAllActions(_sa1);
            _sa1.visible = true;
            INodeAction.runShowActionByDuration(_sa1, _sa1.setAnimation("hold4", false));
            INodeAction.stopAllActions(_sa2);
            _sa2.visible = true;
            INodeAction.runShowActionByDuration(_sa2, _sa2.setAnimation("hold3", false));
        }

        Spine.Unity.SkeletonAnimation _sa;
        Spine.Unity.SkeletonAnimation _sa1;
        Spine.Unity.SkeletonAnimation _sa2;
    }
}
