/*
 * Runs a special move in which a round object's "shot" requests become fans of bullets fired from
 * the monster's shoot bone. startWithUnit enters Prepare, which the setter turns into Stay: the
 * PetSkill6 track is set, and the round object starts and is then advanced by update. After
 * roundStop moves the skill to Wait, the next frame goes on to WaitOver, which waits out the rest
 * of the current animation cycle before Over sets _normalOver.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
    /// <summary>
    /// Fanned shots in rounds. Once the rounds end it skips waiting for bullets and only finishes
    /// the current animation cycle.
    /// </summary>
    public class MonsterSkill300
        : MonsterQualitySkill
    {
        #region  变量

        public static string MonsterTrackMonsterSkill300 = "PetSkill6";

        private float _currentDelay;
        private float _delay;

        private float _currentEffectTime;
        private MonsterSkill300Status _status;

        #endregion
        #region 构造析构

        public MonsterSkill300()
        {
        }
        #endregion
        #region 属性

        private MonsterSkill300Status status
        {
            get
            {
                return this._status;
            }
            set
            {
                // Assignments are not guarded, so setting a state again repeats its entry actions.
                this._status = value;

                var proxiedMonster = (Monster)this.unit;

                if(this._status == MonsterSkill300Status.Prepare)
                {

                    this.status = MonsterSkill300Status.Stay;
                }
                else if(this._status == MonsterSkill300Status.Stay)
                {
                    proxiedMonster.track = MonsterTrackMonsterSkill300;
                    this._roundObject.start();
                    this._currentEffectTime = 0;
                }
                else if(this._status == MonsterSkill300Status.WaitOver)
                {
                    var animationDelay = proxiedMonster.getTrackAnimateDelay(proxiedMonster.track);
                    // Example: 2.0 s of effect time with a 0.6 s cycle gives ceil(3.33) = 4, and
                    // 4*0.6 - 2.0 = 0.4 s left to wait.
                    this._delay =  Mathf.Ceil(this._currentEffectTime/animationDelay) * animationDelay - this._currentEffectTime;
                }
                else if(this._status == MonsterSkill300Status.Over)
                {
                    // A zero delay means the first Over frame sets _normalOver.
                    this._delay = 0;
                }

                // Reset after the entry actions so that every state, including Stay reached
                // through Prepare, times itself from zero.
                this._currentDelay = 0;
            }
        }

        #endregion
        #region 方法

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            this.status = MonsterSkill300Status.Prepare;           
        }

        public override void update(float dt)
        {
            base.update(dt);

            if(this._status == MonsterSkill300Status.Prepare)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterSkill300Status.Stay;
                }
            }
            else if(this._status == MonsterSkill300Status.Stay)
            {
                this._currentEffectTime += dt;
                // Only Stay advances the round object.
                this._roundObject.update(dt);
            }
            else if(this._status == MonsterSkill300Status.Wait)
            {
                // This frame's time is added before the assignment below, so the WaitOver delay is
                // computed with it included.
                this._currentEffectTime += dt;
                // Wait moves straight to WaitOver on the next frame; shots are not tracked.
                this.status = MonsterSkill300Status.WaitOver;
            }
            else if(this._status == MonsterSkill300Status.WaitOver)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterSkill300Status.Over;
                }
            }
            else if(this._status == MonsterSkill300Status.Over)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    // Set on every Over frame once the zero delay has passed.
                    this._normalOver = true;
                }
            }

        }

        public override void stop()
        {
            base.stop();
        }

        public override void roundStop(RoundObject roundObject)
        {
            // Wait lasts a single frame, since update moves it on at once.
            this.status = MonsterSkill300Status.Wait;
        }

        public override void createOtherBullet(Dictionary<string,object> bulletObj,string key)
        {
            // Only shot requests fire bullets; any other key is ignored.
            if(key == "shot")
            {
                this.createShotBullet(bulletObj);
            }
        }

        private void createShotBullet(Dictionary<string,object> bulletObj)
        {
            var proxiedMonster = (Monster)this.unit;
            // The angles come from the request map, one bullet for each entry.
            List<object> angleList = DictionaryConvert.listValue<string,object>(bulletObj,"angle");
            // All shots in a volley leave from the "shoot" bone.
            Vector3 point = proxiedMonster.sa.getBonePosition(proxiedMonster.baseNode,"shoot");

            // One bullet per listed angle; an empty list fires nothing.
            for(int i = 0 ;i < angleList.Count;++i)
            {
                // Each bullet gets its own DictionaryConvert.copy call, and its targetRadian is
                // written into that result.
                Dictionary<string,object> bulletConfigParam = DictionaryConvert.copy(bulletObj);

                // Every bullet in a volley shares the single bone position read before the loop.
                bulletConfigParam["point"] = point;
                bulletConfigParam["sourceUnit"] = this.unit;
                bulletConfigParam["skillId"] = this.skillId;
                bulletConfigParam["number"] = this._config["number"];

                // Example: angles [-30, 0, 30] give three bullets, each carrying the radian that
                // getRadianByStraightUp returns for its angle.
                var angle = ObjectConvert.toFloat(angleList[i%angleList.Count]);
                // Angles are measured from straight up and turned into a radian for each bullet.
                var radian = proxiedMonster.getRadianByStraightUp(angle);
                bulletConfigParam["targetRadian"] = radian;

                // Created bullets are not kept, and the skill holds no reference to them after
                // this call.
                this.unitMgr.createUnit(UnitGroup.Bullet,"DeathGodShotBullet",bulletConfigParam);
            }
        }

        #endregion

    }
}
