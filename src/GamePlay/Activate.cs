/*
 * Plays a boss's entrance as a three-stage state machine. Assigning the status property runs that
 * stage's setup method, and update ticks the current stage each frame. startWithUnit reads the
 * boss data's music flag and enters Prepare. Prepare marks the boss as activating and, for
 * qualifying bosses, pauses timers, hides skill operation and raises fuel rates. Over reverses
 * those changes under the same latched flags and sets the value that isDone reports. The base
 * class has no step that moves to Over: AnimationActivate ends after the boss's activate track,
 * and ArcherActivate first waits for a fixed-length spine effect before animating.
 */
using UnityEngine;
using QuavoLin;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using FairyGUI;

namespace GamePlay
{
    public class Activate:SkillInterval
    {
        /// <summary>
        /// Backing field read directly by update, so per-frame ticking never re-runs a stage's
        /// setup method.
        /// </summary>
        private ActivateStatus _status;
        /// <summary>
        /// Copied from the boss data's activateObj in startWithUnit before Prepare starts; both
        /// music-gain helpers return at once when it is false.
        /// </summary>
        public bool reduceMusicGain;
        /// <summary>
        /// Set only at the end of setOverStatus, after every Prepare change has been undone.
        /// </summary>
        private bool _normalOver;
        /// <summary>
        /// Latched in setPrepareStatus so setOverStatus resumes timers and lowers fuel rates only
        /// when Prepare actually paused and raised them.
        /// </summary>
        private bool _postNotification;
        /// <summary>
        /// Latched in setPrepareStatus and read again in setOverStatus, so the UI node is shown
        /// again only if Prepare hid it.
        /// </summary>
        private bool _hideUI;

        public Activate() {
        }
        /// <summary>
        /// The setter runs the matching setup method on every assignment, even when the value is
        /// unchanged; any other enum value is only stored.
        /// </summary>
        protected ActivateStatus status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                if (this._status == ActivateStatus.Prepare) {
                    this.setPrepareStatus();
                }
                else if (this._status == ActivateStatus.Animate) {
                    this.setAnimateStatus();
                }
                else if (this._status == ActivateStatus.Over) {
                    this.setOverStatus();
                }
            }
        }
        /// <summary>
        /// this.unit is read after the base call and cast to Boss, which throws
        /// InvalidCastException for any other unit. Setting status last means Prepare setup runs
        /// with reduceMusicGain already read.
        /// </summary>
        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            Boss bossUnit = (Boss)this.unit;
            BossData bossData = bossUnit.data;
            this.reduceMusicGain = bossData.activateObj.reduceMusicGain;
            this.reduceBGMusicGain();
            this.status = ActivateStatus.Prepare;
        }
        /// <summary>
        /// The Over stage has no per-frame work, so once Over is set only base.update keeps
        /// running.
        /// </summary>
        public override void update(float dt) {
            base.update(dt);
            if (this._status==ActivateStatus.Prepare) {
                this.updatePrepare(dt);
            }
            else if (this._status==ActivateStatus.Animate) {
                this.updateAnimate(dt);
            }
        }
        /// <summary>
        /// The revert helper reads this.unit, so it is called before base.stop.
        /// </summary>
        public override void stop() {
            this.revertBGMusciGain();
            base.stop();
        }
        /// <summary>
        /// Gets past its guards only when reduceMusicGain is set and the boss's basic type is Boss;
        /// revertBGMusciGain uses the same two guards.
        /// </summary>
        private void reduceBGMusicGain() {
            if (!this.reduceMusicGain) {
                return;
            }
            Boss bossUnit = (Boss)this.unit;
            if (bossUnit.getBasicType() != BossType.Boss) {
                return;
            }
        }
        private void revertBGMusciGain() {
            if (!this.reduceMusicGain) {
                return;
            }
            Boss bossUnit = (Boss)this.unit;
            if (bossUnit.getBasicType() != BossType.Boss) {
                return;
            }
        }
        public override bool isDone() {
            return this._normalOver;
        }
        /// <summary>
        /// Holds in Prepare until the battle node reports that the battle has begun. ArcherActivate
        /// replaces this with a timer and does not call it.
        /// </summary>
        protected virtual void updatePrepare(float dt) {
            BattleNode battleNode = this.battleNode;
            if (battleNode.getBattleBegin()) {
                this.status = ActivateStatus.Animate;
            }
        }
        protected virtual void updateAnimate(float dt) {
        }
        protected virtual void setPrepareStatus() {
            Boss bossUnit = (Boss)this.unit;
            bossUnit.status = BossStatus.Activate;

            bossUnit.getActivateVec();
            Vector3 centerPoint = bossUnit.bodyCenter;
            // A boss whose body center starts outside leaveBox is hidden here, and setOverStatus
            // makes it visible again.
            if (!bossUnit.leaveBox.Contains(centerPoint)) {
                bossUnit.visible = false;
            }

            bossUnit.updateOption(BossOption.IgAf);
            // A counter rather than a flag: each increment here is matched by the decrement in
            // setOverStatus.
            bossUnit.presolveContactEnemyCount += 1;

            BossType bossType = bossUnit.getBasicType();
            BossData bossData = bossUnit.data;
            bool controlUI = bossData.activateObj.controlUI;
            // Boss-type bosses, or those flagged controlUI, pause timers and block touch. Every step
            // in this block is undone in setOverStatus under the same flag.
            if (bossType == BossType.Boss || controlUI==true) {
                this._postNotification = true;
            }

            if (this._postNotification == true) {
                this.skillBox.updateSkillBoxOption(SkillBoxOption.None | SkillBoxOption.HideOperation);
                // The resume post in setOverStatus carries the same controlUI and key entries as
                // this pause post.
                this.noticeCenter.Post(TimeRule.TimeRulePauseNotification, null, new Dictionary<string, object> { { "controlUI", true }, { "key", "bossActivate" } });
                this.noticeCenter.Post(PropRule.PropRulePauseUpdateTimeNotification);

                // baseNode.baseData must be a BattleData or the cast throws. The two fuel
                // increases are paired with decreaseSpeedRate and decreaseScore on Over.
                BattleData battleData = (BattleData)bossUnit.baseNode.baseData;
                battleData.fuelData.increaseSpeedRate();
                battleData.fuelData.increaseScore();
            }

            // The whole UI is hidden only for a Boss-type boss in a Reward room.
            if (bossType == BossType.Boss && this.battleData.roomData.type == EnemySceneType.Reward) {
                this._hideUI = true;
            }
            if (this._hideUI) {
                this.battleUI.uiNode.visible = false;
            }

            if (bossType == BossType.Boss) {
                // Boss-type bosses also get a spine overlay placed at half the root size, which is
                // the screen centre: a 1136 by 640 root puts it at (568, 320). Its animation is
                // "ui1" when the language check is true and "ui2" otherwise.
                SkeletonAnimation tmpSpine = this.cacheMgr.getSkeletonAnimationGGraph("eft_ui_118");
                this.battleUI.uiExtraNode.AddChild(tmpSpine.graph);
                tmpSpine.graph.position = GRoot.inst.size * 0.5f;
                tmpSpine.graph.scale = CacheUtils.SpineScale;
                tmpSpine.runRemoveActionByAnimationWithGraph(Common.IsChineseLanguage() ? "ui1" : "ui2");
            }
        }
        /// <summary>
        /// Runs when the battle begins, or when the archer timer expires, and turns the boss toward
        /// the enemy before the subclass starts its track.
        /// </summary>
        protected virtual void setAnimateStatus() {
            Boss bossUnit = (Boss)this.unit;
            bossUnit.getActivateVec();
            bossUnit.updateFaceToEnemy();
        }
        protected virtual void setOverStatus()
        {
            // Visibility is restored unconditionally, not only when Prepare hid the boss.
            Boss bossUnit = (Boss)this.unit;
            if (!bossUnit.visible) {
                bossUnit.visible = true;
            }

            if (this._postNotification == true) {
                this.skillBox.updateSkillBoxOption(SkillBoxOption.None | SkillBoxOption.ShowOperation);
                this.noticeCenter.Post(TimeRule.TimeRuleResumeNotification, null, new Dictionary<string, object> { { "controlUI", true }, { "key", "bossActivate" } });
                this.noticeCenter.Post(PropRule.PropRuleResumeUpdateTimeNotification);

                BattleData battleData = (BattleData)bossUnit.baseNode.baseData;
                battleData.fuelData.decreaseSpeedRate();
                battleData.fuelData.decreaseScore();
            }
            if (this._hideUI) {
                this.battleUI.uiNode.visible = true;
            }

            bossUnit.presolveContactEnemyCount -= 1;
            bossUnit.updateOption(BossOption.IgDi);
            // The boss is queued to reload its display and to start PrepareChase next.
            this.unit.addFixNextFunc("loadDisplay");
            bossUnit.bodyType = this.unit.bodyType;
            bossUnit.nextAction = BossAction.PrepareChase;
            // Set last, so isDone turns true only after every restore above has run.
            this._normalOver = true;
        }
        /// <summary>
        /// The event name is split on '.'. The first segment selects the event type, the last
        /// segment must equal SfxActionPlay, and the second segment names the sound. For a name
        /// "A.B.C", the type is "A", the sound is "B" and the action is "C".
        /// </summary>
        public override void runAnimationEvent(Spine.Event eventObject) {
            Boss bossUnit = (Boss)this.unit;
            if (bossUnit.getBasicType() != BossType.Boss) {
                return;
            }
            String eventName = eventObject.Data.Name;
            string[] eventData = eventName.Split('.');
            string eventType = eventData[0];
            // Only Boss-type bosses get here, because of the early return above.
            if (eventType == SpineEventType.Sfx) {
                string musicIndex=eventData[eventData.Length - 1];
                if (musicIndex == SpineEventType.SfxActionPlay) {
                    this.soundManager.addSound(eventData[1]);
                }
            }
        }
    }
    /// <summary>
    /// Ends the entrance after the boss's activate track has played for its full duration, and adds
    /// index-specific effects when the track starts.
    /// </summary>
    public class AnimationActivate:Activate
    {
        /// <summary>
        /// Seconds spent in Animate; reset to zero in setAnimateStatus.
        /// </summary>
        private float _currentDelay;
        /// <summary>
        /// Duration returned by setTrack for the activate track.
        /// </summary>
        private float _delay;

        public AnimationActivate() {
        }
        /// <summary>
        /// With _delay at 2.0 and frames of 0.5 s, the fourth update reaches 2.0 and sets Over,
        /// which runs setOverStatus. A zero _delay ends the stage on the first update.
        /// </summary>
        protected override void updateAnimate(float dt)
        {
            base.updateAnimate(dt);
            this._currentDelay += dt;
            if (this._currentDelay >= this._delay) {
                this.status = ActivateStatus.Over;
            }
        }
        protected override void setAnimateStatus()
        {
            base.setAnimateStatus();
            Boss bossUnit = (Boss)this.unit;

            BossData bossData = bossUnit.data;
            // The activate animation type is overridden only when both the splice key and the unit
            // data's animeType are non-null.
            string spliceKey = bossData.getSpliceKey("activate");
            BossUnitData unitData = (BossUnitData)bossUnit.unitData;
            BossActivateObject bossActivate = unitData.activateObj;
            string animeType = bossActivate.animeType;
            if (spliceKey != null && animeType != null) {
                bossUnit.setOtherInfo(spliceKey, animeType);
            }

            bossUnit.opacity = 1.0f;
            // setTrack returns the track's length, and that length becomes the Animate timeout.
            this._delay = bossUnit.setTrack(BossTrack.Activate);
            this._currentDelay = 0;

            // Extra visuals chosen by boss index; each listed index gets its own effect or a
            // random base pose.
            if (bossUnit.index == 3010) {
                SkeletonAnimation skeletonAnimation = this.cacheMgr.getSkeletonAnimationForKey("eft_resource_4", false);
                bossUnit.sa.addChild(skeletonAnimation);
                skeletonAnimation.runRemoveActionByAnimation("resource" + (1 + IntConvert.toCCRandomIndex(3)));
            }
            else if (bossUnit.index == 3027 || bossUnit.index == 3020 || bossUnit.index == 3021 || bossUnit.index == 3022 || bossUnit.index == 3023 || bossUnit.index == 3024) {
                int randomIndex = IntConvert.toWDRandomIndex(3) + 1;
                bossUnit.setAnimeType(randomIndex.ToString(), "basePose");
            }

            // With no track duration the stage ends on the next update, so the dimming effects
            // below are skipped.
            if (FloatConvert.isZero(this._delay)) {
                return;
            }
            if (bossUnit.index == 49) {
                // A black layer sits one z-order behind the boss. It fades to 0.8 over 10/60 s,
                // holds for 304/60 s, fades out over 0.3 s and is then removed, about 5.53 s in
                // all.
                CCNodeColor nodeColor = CCNodeColor.nodeColor(Color.black, FloatConvert.toMP(100), FloatConvert.toMP(100));
                bossUnit.node.parent.addChild(nodeColor, bossUnit.node.zOrder - 1);
                nodeColor.position = new Vector3(-FloatConvert.toMP(10), -FloatConvert.toMP(10));
                nodeColor.opacity = 0.0f;

                Sequence colorSequence = DOTween.Sequence();
                colorSequence.target = nodeColor;
                colorSequence.Append(nodeColor.fadeTo(0.8f, 10.0f / 60));
                colorSequence.AppendInterval(304.0f / 60);
                colorSequence.Append(nodeColor.fadeTo(0.0f, 0.3f));
                colorSequence.OnComplete(nodeColor.removeCallBack());
            }
            else if (bossUnit.index == 51) {
                // Here the dimming waits 80/60 s, fades to 0.7 over 40/60 s, holds for 138/60 s
                // and fades out over 40/60 s, 298/60 ≈ 4.97 s in all. A "flower" animation from
                // the boss's own spine key is then added to its skeleton.
                CCNodeColor nodeColor = CCNodeColor.nodeColor(Color.black, FloatConvert.toMP(100), FloatConvert.toMP(100));
                bossUnit.node.parent.addChild(nodeColor, bossUnit.node.zOrder - 1);
                nodeColor.position = new Vector3(-FloatConvert.toMP(10), -FloatConvert.toMP(10));
                nodeColor.opacity = 0.0f;

                Sequence colorSequence = DOTween.Sequence();
                colorSequence.target = nodeColor;
                colorSequence.AppendInterval(80.0f / 60);
                colorSequence.Append(nodeColor.fadeTo(0.7f, 40.0f / 60));
                colorSequence.AppendInterval(138.0f / 60);
                colorSequence.Append(nodeColor.fadeTo(0.0f, 40.0f / 60));
                colorSequence.OnComplete(nodeColor.removeCallBack());

                SkeletonAnimation eftBossSpine = this.cacheMgr.getSkeletonAnimationForKey(bossUnit.spineKey, false);
                bossUnit.sa.addChild(eftBossSpine);
                eftBossSpine.runRemoveActionByAnimation("flower", 200.0f / 60, true);
            }
            else if(bossUnit.index==5004){
                // This effect is attached to the boss node rather than to its skeleton, unlike the
                // effects above.
                SkeletonAnimation eftBossSpine=this.cacheMgr.getSkeletonAnimationForKey("eft_boss5004", false);
                bossUnit.node.addChild(eftBossSpine);
                eftBossSpine.runRemoveActionByAnimation("showdown");
            }
        }
    }
    /// <summary>
    /// Replaces the battle-begin wait with a fixed timer that covers a spine effect played in
    /// Prepare, then animates as AnimationActivate does.
    /// </summary>
    public class ArcherActivate:AnimationActivate
    {
        /// <summary>
        /// Distinct from AnimationActivate's private fields of the same names; these time only the
        /// Prepare wait.
        /// </summary>
        private float _currentDelay;
        private float _delay;

        public ArcherActivate() {
        }
        /// <summary>
        /// Ignores whether the battle has begun; Animate starts once 79/30 s have passed.
        /// </summary>
        protected override void updatePrepare(float dt)
        {
            this._currentDelay += dt;
            if (this._currentDelay >= this._delay) {
                this.status = ActivateStatus.Animate;
            }
        }
        /// <summary>
        /// Placed one z-order above the unit at the unit's position, with scaleX of -1 to mirror
        /// it. The timer is set here, before the first update, because the status setter calls this
        /// from startWithUnit.
        /// </summary>
        protected override void setPrepareStatus()
        {
            base.setPrepareStatus();
            SkeletonAnimation spine = this.cacheMgr.getSkeletonAnimationForKey("eft_boss57", false);
            this.unit.parent.addChild(spine, this.unit.zOrder + 1);
            spine.position = this.unit.position;
            spine.scaleX = -1;
            // Forwarded events only play sound for Boss-type bosses.
            spine.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                this.runAnimationEvent(e);
            };
            spine.runRemoveActionByAnimation("jian_showdown");
            // 79/30 ≈ 2.63 s.
            this._delay = 79.0f / 30;
            this._currentDelay = 0;
        }
    }
}
