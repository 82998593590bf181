/*
 * Runs a combined monster's sweeping attack while the attack box is enabled, driven by a looping
 * round object. Bullets requested under the key "shot" are aimed along a back-and-forth sweep. The
 * setter has no repeat guard, so every assignment reruns its branch and resets _currentDelay.
 * Prepare moves straight to Stay when the box is enabled. Stay starts the round object and
 * advances it, along with _currentEffectTime, only while the monster is Combiner. When the box
 * turns off or the round object stops, Wait counts one more frame, WaitOver lets the current
 * attack animation cycle finish, Over plays the attack-over track, and the cycle returns to
 * Prepare.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterSkill321 : Combiner
    {
        private MonsterSkill321Status _status;
        private float _currentDelay;
        /// <summary>
        /// Length of WaitOver or Over.
        /// </summary>
        private float _delay;

        /// <summary>
        /// Sweep time since Stay began. It drives both the bullet angle and the length of WaitOver.
        /// </summary>
        private float _currentEffectTime;

        private MonsterSkill321Status status
        {
            get { return _status; }
            set
            {
                _status = value;
                var monster = (Monster)unit;
                if (_status == MonsterSkill321Status.Prepare)
                {
                    if (monster.status == MonsterStatus.Combiner)
                    {
                        monster.setTrack(MonsterTrack.PetCombineFloat,false,false);
                    }

                    if (attackBox.enable)
                    {
                        // Nested assignment. The outer call's final _currentDelay reset runs again
                        // after the inner call returns.
                        status = MonsterSkill321Status.Stay;
                    }
                }
                else if (_status == MonsterSkill321Status.Stay)
                {
                    if (monster.status == MonsterStatus.Combiner)
                    {
                        monster.track = MonsterTrack.PetAttack;
                    }

                    // Looping keeps the round object firing for as long as Stay lasts.
                    _roundObject.loop = true;

                    _roundObject.start();

                    _currentEffectTime = 0f;

                }
                else if (_status == MonsterSkill321Status.WaitOver)
                {
                    float animateTime = monster.getTrackAnimateDelay(monster.track);
                    // Time left until the end of the current animation cycle. Example: a 0.5 s
                    // cycle at 1.2 s of effect time gives ceil(2.4)=3, and 3×0.5−1.2 = 0.3 s. An
                    // exact multiple gives 0.
                    _delay = Mathf.Ceil(_currentEffectTime / animateTime) * animateTime - _currentEffectTime;
                }
                else if (_status == MonsterSkill321Status.Over)
                {
                    if (monster.status == MonsterStatus.Combiner)
                    {
                        _delay = monster.setTrack(MonsterTrack.PetAttackOver);
                    }
                    else
                    {
                        // Outside Combiner no track is played, so Over ends on the next update.
                        _delay = 0;
                    }
                }

                _currentDelay = 0;
            }
        }

        protected override void playTransformOverAction()
        {
            base.playTransformOverAction();
            status = MonsterSkill321Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == MonsterSkill321Status.Prepare)
            {
                // Catches the box becoming enabled after Prepare was entered.
                if (attackBox.enable)
                {
                    status = MonsterSkill321Status.Stay;
                }
            }
            else if (_status == MonsterSkill321Status.Stay)
            {
                var monster = (Monster)unit;
                if (monster.status == MonsterStatus.Combiner)
                {
                    monster.track = MonsterTrack.PetAttack;
                    // Effect time and the round object advance only while the monster is Combiner,
                    // which pauses the sweep otherwise.
                    _currentEffectTime += dt;
                    _roundObject.update(dt);
                    _currentDelay += dt;
                    if (!attackBox.enable)
                    {                        
                        status = MonsterSkill321Status.Wait;
                    }
                }
            }
            else if (_status == MonsterSkill321Status.Wait)
            {
                // Counts this frame toward the sweep before WaitOver computes the remaining cycle.
                _currentEffectTime += dt;
                status = MonsterSkill321Status.WaitOver;
            }
            else if (_status == MonsterSkill321Status.WaitOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill321Status.Over;
                }
            }
            else if (_status == MonsterSkill321Status.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    // Returning to Prepare restarts the cycle, and the skill enters Stay again at
                    // once if the box is still on.
                    status = MonsterSkill321Status.Prepare;
                }
            }
        }

        public override void stop()
        {
            base.stop();
        }

        public override void roundStop(RoundObject roundObject)
        {
            // Ends the sweep the same way the box turning off does.
            status = MonsterSkill321Status.Wait;
        }
        
        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            // Only "shot" requests create bullets; other keys are ignored.
            if (key == "shot")
            {
                createShotBullet(bulletObj);
            }
        }

        private void createShotBullet(Dictionary<string, object> bulletObj)
        {
            string shoot = DictionaryConvert.stringValue(bulletObj, "shoot");
            Monster monster = (Monster)unit;
            // The bone name comes from the request's "shoot" entry.
            Vector3 point = monster.sa.getBonePosition(monster.baseNode, shoot);

            var param = DictionaryConvert.copy<string, object>(bulletObj);
            param["point"] = point;
            param["spineKey"] = "eft_ammo_155";
            param["track"] = "ammo1";
            param["loop"] = true;
            param["sourceUnit"] = unit;
            param["skillId"] = skillId;
            param["number"] = numberConfig;
            param["targetRadian"] = FloatConvert.toRadian(getCurrentAngle(bulletObj));
            param["needUpdateFixture"] = true;
            param["deleteAnimate"] = FloatConvert.toCCRandomMINUS11(1) > 0 ? "eft_impact_80.impact1" : "eft_impact_80.impact2";
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", param);
        }

        private float getCurrentAngle(Dictionary<string, object> bulletObj)
        {
            float angleSpeed = DictionaryConvert.floatValue(bulletObj, "angleSpeed");
            Dictionary<string, object> angle = DictionaryConvert.dictionaryValue(bulletObj, "angle");

            float max = DictionaryConvert.floatValue(angle, "max");
            float min = DictionaryConvert.floatValue(angle, "min");

            float startAngle = DictionaryConvert.floatValue(bulletObj, "startAngle");

            // Seconds for one pass from min to max. This needs max to differ from min and
            // angleSpeed to be nonzero.
            float duration = (max - min) / Mathf.Abs(angleSpeed);

            float elapsedPasses = _currentEffectTime / duration;

            // Where startAngle lies in the range: 0 at min, 1 at max.
            float startFraction = (startAngle - min) / (max - min);

            // Position counted in passes, running backward when angleSpeed is negative.
            float currentNum = (angleSpeed > 0 ? 1 : -1) * elapsedPasses + startFraction;

            // Reduces the position to one back-and-forth period of length 2. The int cast
            // truncates toward zero, so negative values stay negative here and are shifted up on
            // the next line.
            currentNum = currentNum - (int)(currentNum / 2) * 2;

            currentNum = currentNum < 0 ? currentNum + 2 : currentNum;

            // Values above 1 are on the return leg and are folded back. Example: min 0, max 90,
            // angleSpeed 45, startAngle 0 and 3 s of effect time give duration 2 and 1.5 passes,
            // which folds to 0.5, so 45 degrees.
            currentNum = currentNum > 1 ? 2 - currentNum : currentNum;

            return (float)currentNum * (max - min) + min;
        }
    }
}
