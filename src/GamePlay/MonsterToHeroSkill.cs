/*
 * Runs a monster's attack on the hero as a timed state machine that goes Prepare, Animate, Effect,
 * Over. Assigning skillStatus zeroes the state timer and calls the matching virtual play hook,
 * which subclasses fill in. update then moves to the next state once the timer passes that state's
 * limit. playAnimateAction sets _skillDelay to the current track's animation length minus
 * _effectDelay, so Animate and Effect together span the whole animation. startWithUnit posts the
 * item-box cooldown stop notice and stop posts the cooldown start notice, bracketing the skill's
 * lifetime.
 */
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// 怪物対英雄的技能。
    /// 簡化的攻擊技能，不用沿跡移動。
    /// </summary>
    public class MonsterToHeroSkill : MonsterFollower {
        public enum MonsterToHeroSkillStatus {
            None = 0,// 無
            Prepare,//準備，一開始的狀態
            Animate,//動畫，播放攻擊動畫。
            Effect,//效果
            Over,//結束，播放復歸待機之類的動作
        }

        ///<summary>skill是否通過中斷停止</summary>
        protected bool _stopSkillByOver;
        ///<summary>特效時間延遲</summary>
        protected float _effectDelay;
        ///<summary>當前技能時間延遲</summary>
        protected float _currentSkillDelay;
        ///<summary>技能時間延遲</summary>
        protected float _skillDelay;
        private MonsterToHeroSkillStatus _skillStatus;//當前skill的狀態
        //敵人是否可以朝向英雄方向
        protected bool faceHeroDirect;

        /// <summary>
        /// Repeated assignments of the current value are ignored, so each hook fires once per real
        /// change. Every change restarts _currentSkillDelay from 0.
        /// </summary>
        protected virtual MonsterToHeroSkillStatus skillStatus {
            get {
                return _skillStatus;
            }
            set {
                if (_skillStatus == value) {
                    return;
                }
                _skillStatus = value;
                _currentSkillDelay = 0;
                Monster owner = (Monster)unit;
                if (_skillStatus == MonsterToHeroSkillStatus.Prepare) {
                    playPrepareAction();
                } else if (_skillStatus == MonsterToHeroSkillStatus.Animate) {
                    // The hero becomes the target only when Animate begins.
                    targetUnit = owner.hero;
                    playAnimateAction();
                } else if (_skillStatus == MonsterToHeroSkillStatus.Effect) {
                    playEffectAction();
                } else if (_skillStatus == MonsterToHeroSkillStatus.Over) {
                    playOverAction();
                    // With _stopSkillByOver true (set by initialize), the skill finishes as soon
                    // as Over is entered. Otherwise updateOver waits a further _skillDelay first.
                    if (_stopSkillByOver) {
                        _normalOver = true;
                    }
                }
            }
        }
        public override void initialize(System.Collections.Generic.Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _stopSkillByOver = true;
        }
        ///<summary>
        ///開始技能
        ///</summary>
        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            //事件中心通知
            noticeCenter.Post(AttackUI.ItemBoxSprite.ItemBoxCooldownStopNotification);
            faceHeroDirect = true;
            skillStatus = MonsterToHeroSkillStatus.Prepare;
        }

        public override void update(float dt) {
            base.update(dt);
            // Prepare is timed against _skillDelay as it stands before playAnimateAction reassigns
            // it on entering Animate.
            if (_skillStatus == MonsterToHeroSkillStatus.Prepare) {//如果技能是准备状态，就延时技能时间
                _currentSkillDelay += dt;//当前延迟时间加上时间差
                if (_currentSkillDelay >= _skillDelay) {//如果当前延迟时间大于技能延迟时间，就切换动画皮肤
                    skillStatus = MonsterToHeroSkillStatus.Animate;
                }
            } else if (_skillStatus == MonsterToHeroSkillStatus.Animate) {
                _currentSkillDelay += dt;
                // Animate lasts _effectDelay seconds before the effect state begins.
                if (_currentSkillDelay >= _effectDelay) {
                    skillStatus = MonsterToHeroSkillStatus.Effect;
                }
            } else if (_skillStatus == MonsterToHeroSkillStatus.Effect) {
                updateEffect(dt);
            } else if (_skillStatus == MonsterToHeroSkillStatus.Over) {
                updateOver(dt);
            }
            updateSourceUnitFaceToTarget();
        }

        protected virtual void updateEffect(float dt) {
            _currentSkillDelay += dt;
            // Example: a 1.5 s attack animation with _effectDelay 0.4 gives _skillDelay 1.1.
            // Animate then runs 0.4 s and Effect 1.1 s.
            if (_currentSkillDelay >= _skillDelay) {
                skillStatus = MonsterToHeroSkillStatus.Over;
            }
        }

        protected virtual void updateOver(float dt) {
            if (!_stopSkillByOver) {
                _currentSkillDelay += dt;
                if (_currentSkillDelay >= _skillDelay) {
                    _normalOver = true;
                }
            }
        }

        public override void stop() {
            // If the skill is stopped before reaching Over, the Over hook still runs, so the
            // monster is put back on the PetFollow track.
            if (skillStatus != MonsterToHeroSkillStatus.Over) {
                playOverAction();
            }
            noticeCenter.Post(AttackUI.ItemBoxSprite.ItemBoxCooldownStartNotification);
            base.stop();
        }

        ///<summary>
        ///播放準備
        ///</summary>
        protected virtual void playPrepareAction() {
        }
        ///<summary>
        ///播放動畫
        ///</summary>
        protected virtual void playAnimateAction() {
            var owner = (Monster)unit;
            // Because the stored value is the animation length minus _effectDelay, Effect ends
            // exactly where the animation does.
            _skillDelay = owner.getTrackAnimateDelay(owner.track) - _effectDelay;
        }
        ///<summary>
        ///播放光效
        ///</summary>
        protected virtual void playEffectAction() {
        }
        ///<summary>
        ///播放離開畫面之類的動作
        ///</summary>
        protected virtual void playOverAction() {
            var owner = (Monster)unit;
            owner.track = MonsterTrack.PetFollow;
        }

        protected override void updateSourceUnitFaceToTarget() {
            //falseるな時、targetをみている
            if (faceHeroDirect) {
                var self = (Monster)unit;
                // While faceHeroDirect is set, the monster copies the hero's facing: scale x is -1
                // when the hero faces Left and 1 otherwise.
                if (self.hero.direct == HeroDirect.Left) {
                    self.updateScaleX(-1f);
                } else {
                    self.updateScaleX(1f);
                }
            } else {
                base.updateSourceUnitFaceToTarget();
            }
        }
    }
}
