/*
 * Runs a snake boss pass along one Bezier curve while firing burst bullets from the boss. Start
 * sets a background-dependent track suffix on the unit, updates the boss option, raises its
 * contact counter and enters Stay. Stay starts the Bezier locus at the curve's first point and
 * starts the round. update advances the round and ends the skill once the locus has finished and
 * the boss has left the leave box. stop clears the suffix, updates the option again and lowers the
 * counter.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Object = System.Object;

namespace GamePlay
{
    public class SnakeFifthSkill : SnakeSkill
    {
        private float _delay;
        private float _currentDelay;

        private SnakeFifthSkillStatus _status;

        private SnakeFifthSkillStatus status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                if (this._status == SnakeFifthSkillStatus.Stay)
                {
                    Dictionary<String, Object> param = new Dictionary<string, object>();
                    List<Dictionary<string, Object>> locations = this.unit.getBezierCurveLocations(ObjectConvert.toList(this._config["curve"]), false);
                    param["curve"] = locations;
                    param["needUpdateLinearVel"] = true;
                    this.unit.triggerFixNextFuncLocus(param, LocusType.Bezier, false, "Locus", false, true);
                    // Moves the body to the first point of the first curve location so the locus
                    // begins at its start.
                    this.unit.setBodyPosition(DictionaryConvert.listValue<Vector3>(locations[0], "vs")[0]);
                    ((SnakeBoss)this.unit).resetPosition();
                    this._roundObject.start();
                }
            }
        }

        public override void startWithUnit(Unit unit)
        {
            BattleScene scene = unit.baseNode.baseScene as BattleScene;
            int bgId = scene.getBgId();
            // The suffix is "_far" followed by the background id, e.g. "_far2" for id 2. It is
            // stored before base.startWithUnit runs.
            string extra = "_far" + bgId;
            unit.setOtherInfo(SnakeBoss.SnakeTrackExtraKey, extra);

            base.startWithUnit(unit);

            Boss boss = this.unit as Boss;

            boss.updateOption(BossOption.IgAf);
            boss.presolveContactEnemyCount++;
            this.status = SnakeFifthSkillStatus.Stay;
        }

        public override void update(float dt)
        {
            base.update(dt);
            this._roundObject.update(dt);
            Boss boss = this.unit as Boss;
            if (_status == SnakeFifthSkillStatus.Stay)
            {
                bool locusOver = boss.otherData.UnitLocusOver;
                bool insideLeaveBox = boss.checkInsideLeaveBox();

                // Both conditions are required: the locus must be done and the boss must be
                // outside the leave box before the locus is removed and the skill finishes.
                if (locusOver && !insideLeaveBox)
                {
                    this.unit.removeFixNextFuncLocus();
                    this._normalOver = true;
                }
            }
        }

        public override void stop()
        {
            Boss boss = this.unit as Boss;
            boss.setOtherInfo(SnakeBoss.SnakeTrackExtraKey, string.Empty);
            boss.updateOption(BossOption.IgDi);
            boss.presolveContactEnemyCount--;

            base.stop();
        }

        private void createBurstBullet(Dictionary<string, Object> bulletObj)
        {
            Boss boss = this.unit as Boss;
            SkeletonAnimation sa = boss.sa;
            Vector3 bonePosition = sa.getBonePosition(boss.baseNode, "shoot2");
            // Bullet parameters start from the bullet's "parent" entry, with the shot point taken
            // from the "shoot2" bone.
            Dictionary<string, object> param = DictionaryConvert.copy(ObjectConvert.toDictionary(bulletObj["parent"]));
            param["point"] = bonePosition;
            updateBulletProperty(param, "burst");

            if (bulletObj.ContainsKey("child"))
            {
                param["child"] = bulletObj["child"];
            }

            // The burst target is the room location given by "destination", and all current
            // enemies are passed along.
            Vector3 targetVec = boss.getRoomLocationVec(DictionaryConvert.dictionaryValue(bulletObj, "destination"), false);
            param["targetVec"] = targetVec;
            param["enemy"] = boss.getCurrentEnemys();
            float br01 = FloatConvert.toWDRandom01(1f);
            // Sound index 3 is chosen when the random value is below 0.5, otherwise 4.
            param["soundIndex"] = br01 < 0.5f ? 3 : 4;
            this.unitMgr.createUnit(UnitGroup.Bullet, "SnakeBackBurstPBullet", param);
        }

        public override void roundCreateBullet(List<Object> bulletObjs, RoundObject roundObject)
        {
            foreach (string bulletObjId in bulletObjs)
            {
                Dictionary<string, Object> bulletObj = DictionaryConvert.dictionaryValue<string, Object>(DictionaryConvert.dictionaryValue(this._config, "bullet"), bulletObjId);
                createBurstBullet(bulletObj);
            }
        }
    }
}
