/*
 * Runs a special move that holds the monster on the PetSkill2 track while a round object spawns
 * sunlight beams, then waits for the beams and the current animation cycle before flagging normal
 * completion. startWithUnit enters Prepare, which the status setter turns into Stay at once: the
 * track is set, the round object starts, and update advances it each frame. roundStop moves the
 * skill to Wait, and createOtherBullet spawns a beam for each "sunlight" request and keeps it in
 * _sunlights. Wait polls that list, WaitOver lets the animation cycle finish, and Over sets
 * _normalOver.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
    /// <summary>
    /// Spawns sunlight beams in rounds. It waits until every beam is flagged deleteLater, then for
    /// the current animation loop to finish, before ending.
    /// </summary>
    public class MonsterSkill297
        : MonsterQualitySkill
    {
        #region  变量

        /// <summary>
        /// Track name set on the monster when Stay is entered; MonsterSkill298 uses the same value.
        /// </summary>
        public static string MonsterTrackMonsterSkill297 = "PetSkill2";

        /// <summary>
        /// Time spent in the current state; the status setter zeroes it on every assignment, after
        /// the entry actions run.
        /// </summary>
        private float _currentDelay;
        /// <summary>
        /// Length the timed states wait for: computed on entering WaitOver, 0 in Over, and not set
        /// on entering Prepare or Stay.
        /// </summary>
        private float _delay;

        /// <summary>
        /// Time since Stay began, summed through Stay and Wait and left alone in WaitOver, so the
        /// WaitOver delay is measured against the whole effect.
        /// </summary>
        private float _currentEffectTime;
        /// <summary>
        /// Beams created by createSunlightBullet and checked in Wait; stop only clears the
        /// references.
        /// </summary>
        private List<Unit> _sunlights;
        private MonsterSkill297Status _status;

        #endregion
        #region 构造析构

        public MonsterSkill297()
        {
        }
        #endregion
        #region 属性

        private MonsterSkill297Status status
        {
            get
            {
                return this._status;
            }
            set
            {
                // There is no guard against assigning the current value, so each assignment reruns
                // the entry actions; assigning Stay again would restart the round object.
                this._status = value;

                var proxiedMonster = (Monster)this.unit;

                // Prepare changes to Stay at once, so the Prepare branch in update never runs.
                if(this._status == MonsterSkill297Status.Prepare)
                {

                    this.status = MonsterSkill297Status.Stay;
                }
                else if(this._status == MonsterSkill297Status.Stay)
                {
                    proxiedMonster.track = MonsterTrackMonsterSkill297;
                    this._roundObject.start();
                    this._currentEffectTime = 0;
                }
                else if(this._status == MonsterSkill297Status.WaitOver)
                {
                    var animationDelay = proxiedMonster.getTrackAnimateDelay(proxiedMonster.track);
                    // Waits until the end of the current animation cycle. Example: 2.5 s elapsed
                    // with a 1 s cycle gives ceil(2.5)*1 - 2.5 = 0.5 s.
                    this._delay =  Mathf.Ceil(this._currentEffectTime/animationDelay) * animationDelay - this._currentEffectTime;
                }
                else if(this._status == MonsterSkill297Status.Over)
                {
                    // A zero delay makes update set _normalOver on the first frame spent in Over.
                    this._delay = 0;
                }

                // Reset last, so after Prepare's nested assignment to Stay the outer call zeroes
                // the counter again and every state starts timing from zero.
                this._currentDelay = 0;
            }
        }

        #endregion
        #region 方法

        public override void initialize(Dictionary<string,object> parameters)
        {
            base.initialize(parameters);

            // Created here, so createSunlightBullet and stop rely on initialize having run first.
            this._sunlights = new List<Unit>();
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            this.status = MonsterSkill297Status.Prepare;           
        }

        public override void update(float dt)
        {
            // The base update runs before this skill's state logic on each frame.
            base.update(dt);

            if(this._status == MonsterSkill297Status.Prepare)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterSkill297Status.Stay;
                }
            }
            else if(this._status == MonsterSkill297Status.Stay)
            {
                this._currentEffectTime += dt;
                // The round object advances only in Stay, so no rounds run in any other state.
                this._roundObject.update(dt);
            }
            else if(this._status == MonsterSkill297Status.Wait)
            {
                // With an empty beam list the wait ends on the first frame.
                this._currentEffectTime += dt;                bool over = true;
                foreach(var bullet in this._sunlights)
                {
                    // A single beam not yet flagged deleteLater keeps the skill in Wait for this
                    // frame.
                    if(!bullet.deleteLater)
                    {
                        over = false;
                        break;
                    }
                }

                if(over)
                {
                    this.status = MonsterSkill297Status.WaitOver;
                }
            }
            else if(this._status == MonsterSkill297Status.WaitOver)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterSkill297Status.Over;
                }
            }
            else if(this._status == MonsterSkill297Status.Over)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    // Stays true on every later frame in Over; nothing here moves the state any
                    // further.
                    this._normalOver = true;
                }
            }

        }

        public override void stop()
        {
            // Drops the references without acting on the beams themselves, before base.stop
            // restores the monster's status and the skill box.
            this._sunlights.Clear();
            base.stop();
        }

        public override void roundStop(RoundObject roundObject)
        {
            // Called when the round object finishes all of its rounds; the skill then waits for
            // the beams.
            this.status = MonsterSkill297Status.Wait;
        }

        public override void createOtherBullet(Dictionary<string,object> bulletObj,string key)
        {
            // Any other key is ignored, and no beam is created for it.
            if(key == "sunlight")
            {
                this.createSunlightBullet(bulletObj);
            }
        }

        private void createSunlightBullet(Dictionary<string,object> bulletObj)
        {
            Monster proxiedMonster = (Monster)this.unit;

            // The location map is turned into a room position. The false flag's meaning is set by
            // the callee.
            var point = proxiedMonster.getRoomLocationVec(DictionaryConvert.dictionaryValue<string,object>(bulletObj,"location"),false);
            Vector3 bulletPoint = point;

            // The entries below are written into the map returned by DictionaryConvert.copy, not
            // into bulletObj itself.
            Dictionary<string,object> bulletConfigParam = DictionaryConvert.copy(bulletObj);
            bulletConfigParam["point"] = bulletPoint;
            // Beams go on the back animation node at the thirteenth floor, placed at the room
            // position computed above.
            bulletConfigParam["parent"] = ShowTag.BattleBackAnimateNode;
            bulletConfigParam["zOrder"] = Floor.ThirteenthFloor;

            bulletConfigParam["sourceUnit"] = this.unit;
            bulletConfigParam["skillId"] = this.skillId;
            // number comes from the skill's own config, not from bulletObj.
            bulletConfigParam["number"] = this._config["number"];

            var bulletObject = this.unitMgr.createUnit(UnitGroup.Bullet,"HelperSunlightBullet",bulletConfigParam);
            // Adding the beam here is what makes the Wait check hold until it is flagged
            // deleteLater.
            this._sunlights.Add(bulletObject);
        }

        #endregion
    }
}
