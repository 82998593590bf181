/*
 * Moves the monster along a parabola to the right and ends the skill once the monster has flown
 * past the target and out of bounds. playEffectAction builds the start, vertex and target points
 * from the space box, starts a DecliningParabolaLocus with repeated damage, and keeps the start
 * and target for updateEffect. The over phase plays PetSkill3, turns damage off and removes the
 * locus.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterSkill417 : MonsterToHeroSkill
    {
        Vector3 _startVec;
        Vector3 _targetVec;
        public MonsterSkill417()
        {
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _stopSkillByOver = false;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            Monster monster = (Monster)this.unit;
            monster.isFollow = false;
            monster.removeLinearVelocity();
            monster.node.rotation = 0;
        }

        public override void stop()
        {
            Monster monster = (Monster)unit;
            monster.isFollow = true;
            base.stop();
        }

        protected override void playAnimateAction()
        {
            Monster monster = (Monster)unit;
            _effectDelay = monster.setTrack(MonsterTrack.PetSkill1);
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            monster.track = MonsterTrack.PetSkill2;
            // The effect phase has no time limit; only updateEffect ends it.
            _skillDelay = float.MaxValue;
            _damageObject.damageType = DamageType.multiple;

            Rect box = battleData.spaceBox;
            Vector3 sp = unit.bodyCenter;
            Vector3 vertexP = sp;

            float length = _config.floatValue("length", 0.0f) * box.width;
            float distance = _config.floatValue("distance", 0.0f) * box.height * -1.0f;
            float rightMax = vertexP.x + 1.0f * length;
            float ty = vertexP.y;
            // Example: a space box of 1000 by 600, length 0.5, distance 0.2 and start (100, 300)
            // give target (600, 300) and vertex (350, 180).
            float x = (sp.x + rightMax) * 0.5f;
            float y = sp.y + distance;

            _config["radian"] = FC.PI_2 * 3;
            _config["startVec"] = sp;
            _config["vertex"] = new Vector3(x, y);
            _config["targetVec"] = new Vector3(rightMax, ty);
            unit.triggerFixNextFuncLocus(_config, LocusType.DecliningParabolaLocus);
            _startVec = sp;
            _targetVec = new Vector3(rightMax, ty);
        }

        protected override void playOverAction()
        {
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
            _damageObject.damageType = DamageType.None;
            monster.removeFixNextFuncLocus();
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            Rect leaveBox = unit.getLeaveBox();
            Vector3 p = unit.position;
            // Both tests must hold. Being outside the leave box ends nothing until the horizontal
            // travel is larger than the start-to-target span.
            if (!leaveBox.Contains(p) && Mathf.Abs(_targetVec.x - _startVec.x) < Mathf.Abs(p.x - _startVec.x))
            {
                skillStatus = MonsterToHeroSkillStatus.Over;
            }
        }
    }
}
