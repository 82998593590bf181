/*
 * Drives a special move in which a round object's "slice" requests become slash bullets that
 * alternate between two animation tracks. The flow matches the sunlight move: Prepare gives way to
 * Stay at once, Stay runs the round object, roundStop moves to Wait, and Wait holds until every
 * slash in _sunlights is flagged deleteLater. WaitOver then finishes the current cycle of the
 * PetSkill2 track, and Over sets _normalOver on its first frame.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
    /// <summary>
    /// Slash version of the sunlight skill: same state flow, ending once all slashes are flagged
    /// deleteLater.
    /// </summary>
    public class MonsterSkill298
        : MonsterQualitySkill
    {
        #region  变量

        /// <summary>
        /// Same track name as MonsterSkill297, set on the monster when Stay is entered.
        /// </summary>
        public static string MonsterTrackMonsterSkill298 = "PetSkill2";

        private float _currentDelay;
        private float _delay;

        private float _currentEffectTime;
        /// <summary>
        /// Holds the slash bullets despite its name; filled by createSliceBullet and cleared in
        /// stop.
        /// </summary>
        private List<Unit> _sunlights;
        private MonsterSkill298Status _status;

        /// <summary>
        /// A toggle kept on the instance and flipped only in createSliceBullet, so the alternation
        /// carries on across every slash this skill spawns.
        /// </summary>
        private bool bulletChange = false;

        #endregion
        #region 构造析构

        public MonsterSkill298()
        {
        }
        #endregion
        #region 属性

        private MonsterSkill298Status status
        {
            get
            {
                return this._status;
            }
            set
            {
                // With no equality guard, each assignment reruns the entry actions below, which
                // for Stay includes restarting the round object.
                this._status = value;

                var proxiedMonster = (Monster)this.unit;

                if(this._status == MonsterSkill298Status.Prepare)
                {

                    this.status = MonsterSkill298Status.Stay;
                }
                else if(this._status == MonsterSkill298Status.Stay)
                {
                    proxiedMonster.track = MonsterTrackMonsterSkill298;
                    this._roundObject.start();
                    // Restarting the effect clock here makes WaitOver count animation cycles from
                    // the moment the track was set.
                    this._currentEffectTime = 0;
                }
                else if(this._status == MonsterSkill298Status.WaitOver)
                {
                    var animationDelay = proxiedMonster.getTrackAnimateDelay(proxiedMonster.track);
                    // Example: 3.2 s elapsed with a 0.8 s cycle gives ceil(4)*0.8 - 3.2 = 0 s, so
                    // the end comes immediately.
                    this._delay =  Mathf.Ceil(this._currentEffectTime/animationDelay) * animationDelay - this._currentEffectTime;
                }
                else if(this._status == MonsterSkill298Status.Over)
                {
                    // With a zero delay, update sets _normalOver on the first Over frame.
                    this._delay = 0;
                }

                // Zeroed after the entry actions, so the nested assignment from Prepare still
                // leaves a fresh counter.
                this._currentDelay = 0;
            }
        }

        #endregion
        #region 方法

        public override void initialize(Dictionary<string,object> parameters)
        {
            base.initialize(parameters);

            this._sunlights = new List<Unit>();
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            this.status = MonsterSkill298Status.Prepare;           
        }

        public override void update(float dt)
        {
            // Base update first, then this skill's state logic.
            base.update(dt);

            if(this._status == MonsterSkill298Status.Prepare)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterSkill298Status.Stay;
                }
            }
            else if(this._status == MonsterSkill298Status.Stay)
            {
                this._currentEffectTime += dt;
                // Rounds advance only while in Stay.
                this._roundObject.update(dt);
            }
            else if(this._status == MonsterSkill298Status.Wait)
            {
                // Slashes are tracked in _sunlights, so the end check covers them as well.
                this._currentEffectTime += dt;                bool over = true;
                // Stops at the first slash not yet flagged deleteLater; an empty list counts as
                // finished.
                foreach(var bullet in this._sunlights)
                {
                    if(!bullet.deleteLater)
                    {
                        over = false;
                        break;
                    }
                }

                if(over)
                {
                    this.status = MonsterSkill298Status.WaitOver;
                }
            }
            else if(this._status == MonsterSkill298Status.WaitOver)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    // Reached only after the delay computed on entry to WaitOver has passed.
                    this.status = MonsterSkill298Status.Over;
                }
            }
            else if(this._status == MonsterSkill298Status.Over)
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
            // Only the references are dropped; base.stop then restores the monster's status and
            // the skill box.
            this._sunlights.Clear();
            base.stop();
        }

        public override void roundStop(RoundObject roundObject)
        {
            this.status = MonsterSkill298Status.Wait;
        }

        public override void createOtherBullet(Dictionary<string,object> bulletObj,string key)
        {
            // Keys other than slice create nothing.
            if(key == "slice")
            {
                this.createSliceBullet(bulletObj);
            }
        }

        private void createSliceBullet(Dictionary<string,object> bulletObj)
        {
            var proxiedMonster = (Monster)this.unit;

            // The entries below go into the returned map, so bulletObj itself is not written to.
            Dictionary<string,object> bulletConfigParam = DictionaryConvert.copy(bulletObj);

            var point = proxiedMonster.getRoomLocationVec(DictionaryConvert.dictionaryValue<string,object>(bulletObj,"location"),false);

            // Unlike the sunlight beams, no parent or zOrder is set here; only what bulletObj
            // carries is passed for them.
            bulletConfigParam["point"] = point;

            bulletConfigParam["sourceUnit"] = this.unit;
            bulletConfigParam["skillId"] = this.skillId;
            bulletConfigParam["number"] = this._config["number"];
                    // The monster's own spine key goes to the bullet together with the track
                    // chosen on the next line.
                    bulletConfigParam["spineKey"] = proxiedMonster.spineKey;

            // Alternates between two slash animations on each spawn, starting with atk2_1.
            bulletConfigParam["track"] = bulletChange ? "heromode_atk2_3" : "heromode_atk2_1";
            bulletChange = !bulletChange;

            var bulletObject = this.unitMgr.createUnit(UnitGroup.Bullet,"HelperSliceBullet",bulletConfigParam);
            // Tracked so that the Wait state holds until this slash is flagged deleteLater.
            this._sunlights.Add(bulletObject);
        }

        #endregion
    }
}
