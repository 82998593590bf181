/*
 * Runs a special move with a single timed animation and no round object. startWithUnit enters
 * Prepare, which the status setter turns straight into Stay; Stay plays the PetSkill5 track, takes
 * the value setTrack returns as its delay and spawns one roar bullet at the monster's current
 * position. update counts up to that delay in Stay and then switches to Over, where a zero delay
 * sets _normalOver on the first frame.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
    /// <summary>
    /// One roar: plays the track once, spawns the bullet when the track starts, and ends once the
    /// track's length has passed.
    /// </summary>
    public class MonsterSkill299
        : MonsterQualitySkill
    {
        #region  变量

        public static string MonsterTrackMonsterSkill299 = "PetSkill5";

        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Only the Prepare, Stay and Over states are used by this class.
        /// </summary>
        private MonsterSkill299Status _status;

        #endregion
        #region 构造析构

        public MonsterSkill299()
        {
        }
        #endregion
        #region 属性

        private MonsterSkill299Status status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;

                var proxiedMonster = (Monster)this.unit;

                if(this._status == MonsterSkill299Status.Prepare)
                {

                    this.status = MonsterSkill299Status.Stay;
                }
                else if(this._status == MonsterSkill299Status.Stay)
                {
                    // setTrack returns the track's duration, and that becomes the time spent in
                    // Stay.
                    this._delay = proxiedMonster.setTrack(MonsterTrackMonsterSkill299);
                    // Spawned on entering Stay, so the roar starts together with the track.
                    // Example: if setTrack returns 1.2, Stay lasts 1.2 s, and the skill then ends
                    // on the first frame in Over.
                    this.createRoarBullet();
                }
                else if(this._status == MonsterSkill299Status.Over)
                {
                    this._delay = 0;
                }

                // Zeroed after the entry actions, so Stay's timing starts from zero even when it
                // is reached through Prepare.
                this._currentDelay = 0;
            }
        }

        #endregion
        #region 方法

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            this.status = MonsterSkill299Status.Prepare;           
        }

        public override void update(float dt)
        {
            base.update(dt);

            // Never active for a whole frame, since the setter moves Prepare on to Stay within the
            // same assignment.
            if(this._status == MonsterSkill299Status.Prepare)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterSkill299Status.Stay;
                }
            }
            else if(this._status == MonsterSkill299Status.Stay)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterSkill299Status.Over;
                }
            }
            else if(this._status == MonsterSkill299Status.Over)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this._normalOver = true;
                }
            }
        }

        public override void stop()
        {
            // There is nothing of its own to clear; base.stop restores the monster's status and
            // the skill box.
            base.stop();
        }

        private void createRoarBullet()
        {
            // The whole skill config is copied into the bullet, so roar settings come from the
            // skill's own config.
            Dictionary<string,object> bulletConfigParam = DictionaryConvert.copy(this._config);

            // The position is taken at the moment Stay is entered.
            bulletConfigParam["point"] = this.unit.position;
            bulletConfigParam["sourceUnit"] = this.unit;
            bulletConfigParam["skillId"] = this.skillId;
            bulletConfigParam["number"] = this._config["number"];

            // The created bullet is not stored, so the end of the skill does not wait on it.
            this.unitMgr.createUnit(UnitGroup.Bullet,"DeathGodRoarBullet",bulletConfigParam);
        }

        #endregion
    }
}
