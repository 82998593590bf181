/*
 * Runs a boss attack stage that starts its round at once and fires bullets by type until the round
 * ends. Starting the unit sets Prepare, whose entry immediately chains to Atk. Atk sets the attack
 * track and starts the round, which is updated only while in Atk and calls roundCreateBullet for
 * each batch. When the round stops, the stage moves to Over and flags itself finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

namespace GamePlay
{
    public class SlimeThirdStage : SlimeCounter
    {
        public static String SlimeThirdStageBulletTypeLine = "line";
        public static String SlimeThirdStageBulletTypeRandom = "random";
        public static String SlimeThirdStageBulletTypeHoming = "homing";

        private SlimeThirdStageStatus _status;

        private SlimeThirdStageStatus status
        {
            get { return this._status; }
            set
            {
                // Assigning the same state again does nothing, so entering Atk cannot start the
                // round twice.
                if (this._status == value)
                {
                    return;
                }

                this._status = value;

                Boss boss = this.unit as Boss;
                if (this._status == SlimeThirdStageStatus.Prepare)
                {
                    this.status = SlimeThirdStageStatus.Atk;
                }
                else if (this._status == SlimeThirdStageStatus.Atk)
                {
                    boss.setTrackByStatus(BossTrackSlimeAtk);
                    this._roundObject.start();
                }
                else if (this._status == SlimeThirdStageStatus.Over)
                {
                    this._normalOver = true;
                }
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            this.status = SlimeThirdStageStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            // Outside Atk the round is not advanced, so no bullets are created after Over.
            if (this._status == SlimeThirdStageStatus.Atk)
            {
                this._roundObject.update(dt);
            }
        }

        public override void roundCreateBullet(List<Object> bulletObjs, RoundObject roundObject)
        {
            this.createBullets(bulletObjs);
        }

        public override void roundStop(RoundObject roundObject)
        {
            this.status = SlimeThirdStageStatus.Over;
        }

        private void createBullets(List<Object> bulletObjs)
        {
            // Each id is looked up in the config's "bullet" table. Types other than the five
            // handled here are ignored.
            foreach (string bulletObjId in bulletObjs)
            {
                Dictionary<string, Object> bulletObj = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(this._config, "bullet"), bulletObjId);
                string type = DictionaryConvert.stringValue(bulletObj, "type");
                if (type == SlimeThirdStageBulletTypeLine)
                {
                    // "line" fires at the configured angle as it stands.
                    this.createShotBullet(bulletObj, DictionaryConvert.floatValue(bulletObj, "angle"));
                }
                else if (type == SlimeThirdStageBulletTypeRandom)
                {
                    // "random" fires at an angle derived from the configured one through
                    // FloatConvert.toWDRandomMINUS11.
                    this.createShotBullet(bulletObj, FloatConvert.toWDRandomMINUS11(DictionaryConvert.floatValue(bulletObj, "angle")));
                }
                else if (type == "shot")
                {
                    this.createShotBullet(bulletObj);
                }
                else if (type == SlimeThirdStageBulletTypeHoming)
                {
                    this.createHomingBullets(bulletObj);
                }
                else if (type == "sound")
                {
                    this.soundManager.addSound("BossCounterSlimeShoot");
                }
            }
        }
    }
}
