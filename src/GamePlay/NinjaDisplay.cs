/*
 * Drives a boss's hide-and-reveal behavior and a background cloak effect from notifications posted
 * for the unit. startWithUnit registers five handlers, each ignoring messages whose Source is not
 * this unit, and stop removes them and forces the cloak to Over. When a chase move stops with
 * triggerCounter set, status enters Stay, which reads a standIn config and a damage threshold;
 * triggerDamage then counts damage until the threshold spawns a NinjaStandInBullet and hides the
 * boss, and the next stop-move reveals it. The cloak runs None, Prepare, Stay, Over, and update
 * moves Prepare to Stay once the intro animation's duration has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
    public class NinjaDisplay : SkillInterval
    {
        /// <summary>
        /// The setter returns when the value is unchanged, so re-entering Stay never re-reads the
        /// config or resets the damage counters.
        /// </summary>
        NinjaDisplayStatus status {
            get { return _status; }
            set {
                if (_status == value) return;
                _status = value;
                // Counters and config are cleared before the lookup, so a missing standIn leaves
                // nothing from an earlier round.
                if (_status == NinjaDisplayStatus.Stay) {
                    _currentDamage = 0f;
                    _damage = 0f;
                    _config = null;
                    var boss = (Boss)unit;
                    var chaseNode = boss.chaseMgr.getChaseParams();
                    // Only the first entry of the chase parameters is read; its standIn dictionary
                    // supplies both the damage threshold and the skill queued on reveal.
                    var chaseParams = ObjectConvert.toDictionary(chaseNode.parameters[0]);
                    var standIn = DictionaryConvert.dictionaryValue(chaseParams, "standIn");
                    if (standIn != null) {
                        _config = standIn;
                        // The threshold is the health fraction times maxLives; for example, health
                        // 0.1 with maxLives 5000 gives 500 damage before the bullet spawns.
                        _damage = DictionaryConvert.floatValue(_config, "health") * boss.maxLives;
                    } else {
                        // With no standIn config the setter calls itself to fall back to None;
                        // that call passes the equality check because _status is Stay at this
                        // point.
                        status = NinjaDisplayStatus.None;
                    }
                }
            }
        }

        /// <summary>
        /// Switches boss visibility and the IgAf/IgDi option together; the equality guard keeps the
        /// reveal effect and the skill queueing from running twice.
        /// </summary>
        bool isStealth {
            get { return _isStealth; }
            set {
                if (_isStealth == value) return;
                _isStealth = value;
                var boss = (Boss)unit;
                if (_isStealth) {
                    boss.visible = false;
                    boss.updateOption(BossOption.IgAf);
                } else {
                    boss.visible = true;
                    boss.updateOption(BossOption.IgDi);
                    createEffectAnimation();
                    // On reveal, the skill named in the current standIn config, if there is one,
                    // is queued as the boss's next counter skill for its current stage string.
                    if (_config != null) {
                        var skillId = DictionaryConvert.stringValue(_config, "skill");
                        if (skillId != null) {
                            boss.counterMgr.setNextSkill(skillId, boss.stageString);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This setter keeps the previous state because removeCloak chooses its teardown by the
        /// state the cloak is leaving.
        /// </summary>
        NinjaCloakStatus cloakStatus {
            get { return _cloakStatus; }
            set {
                if (_cloakStatus == value) return;
                var prevStatus = _cloakStatus;
                _cloakStatus = value;
                if (_cloakStatus == NinjaCloakStatus.Prepare) {
                    createCloak();
                    noticeCenter.Post(GamePlayNoticeDefine.SpaceNodeStartChangeNotification);
                } else if (_cloakStatus == NinjaCloakStatus.Stay) {
                    _cloakSa.setAnimationForTrack(0, "pifeng2", true);
                } else if (_cloakStatus == NinjaCloakStatus.Over) {
                    removeCloak(prevStatus);
                    noticeCenter.Post(GamePlayNoticeDefine.SpaceNodeStopChangeNotification);
                }
                // The reset comes after removeCloak has run, so a Prepare-to-Over teardown still
                // sees how long Prepare lasted, and a new Prepare starts timing from zero.
                _currentCloakDelay = 0f;
            }
        }
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            // Each handler compares msg.Source with this unit, so messages posted for other units
            // are ignored.
            noticeCenter.Register("NinjaChaseStartMoveNotification", this, msg=>startMove(msg));
            noticeCenter.Register("NinjaChaseStopMoveNotification", this, msg=>stopMove(msg));
            noticeCenter.Register("NinjaCloakPrepareNotification", this, msg=>cloakPrepare(msg));
            noticeCenter.Register("NinjaCloakOverNotification", this, msg=>cloakOver(msg));
            noticeCenter.Register("NinjaDisplayAddSmokeNotification", this, msg=>addSmoke(msg));
            updateSplice();
            // 初始化数据
            status = NinjaDisplayStatus.None;
            // If a field already holds the given value, the setter returns early and nothing else
            // runs.
            cloakStatus = NinjaCloakStatus.None;
        }

        public override void update(float dt)
        {
            base.update(dt);
            // Prepare moves to Stay once the accumulated time reaches _cloakDelay, the intro
            // length set in createCloak; with _cloakDelay 1.2 and dt 0.5, Stay begins on the third
            // update because 1.5 >= 1.2.
            if (_cloakStatus == NinjaCloakStatus.Prepare) {
                _currentCloakDelay += dt;
                if (_currentCloakDelay >= _cloakDelay) {
                    cloakStatus = NinjaCloakStatus.Stay;
                }
            }
        }

        public override void stop()
        {
            // When hidden, the boss is shown again directly rather than through isStealth, so no
            // reveal effect plays and no skill is queued.
            if (isStealth) {
                var boss = (Boss)unit;
                boss.visible = true;
                boss.updateOption(BossOption.IgDi);
            }
            // Forcing Over tears down any cloak and posts the stop-change notification; if the
            // cloak is already Over, the setter does nothing.
            cloakStatus = NinjaCloakStatus.Over;
            noticeCenter.RemoveRegister("NinjaChaseStartMoveNotification", this, null);
            noticeCenter.RemoveRegister("NinjaChaseStopMoveNotification", this, null);
            noticeCenter.RemoveRegister("NinjaCloakPrepareNotification", this, null);
            noticeCenter.RemoveRegister("NinjaCloakOverNotification", this, null);
            noticeCenter.RemoveRegister("NinjaDisplayAddSmokeNotification", null, null);
            base.stop();
        }

        public override bool isDone()
        {
            // Always false: this display does not finish on its own.
            return false;
        }

        public override void triggerDamage(HurtObj obj)
        {
            // Damage counts only while status is Stay with a positive threshold.
            if (_status != NinjaDisplayStatus.Stay) {
                return;
            }
            if (_damage <= 0f) {
                return;
            }
            // The counter resets to zero rather than subtracting the threshold, so any overshoot
            // is dropped; with a threshold of 500, hits of 300 and 250 reach 550 and the counter
            // returns to 0.
            _currentDamage += obj.actualChange;
            if (_currentDamage < _damage) {
                return;
            }
            _currentDamage = 0f;
            var boss = (Boss)unit;
            var standInConfig = new Dictionary<string, object>();
            standInConfig["point"] = boss.position;
            standInConfig["sourceUnit"] = unit;
            standInConfig["skillId"] = Skill.UnknownId;
            boss.baseNode.unitMgr.prepareCreateUnit(UnitGroup.Bullet, "NinjaStandInBullet", standInConfig);
            noticeCenter.Post("UnitFinishSkillNotification", unit);
            isStealth = true;
        }

        void startMove(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            // Starting a chase move drops status to None, which stops damage counting but keeps
            // _config for the later reveal.
            if (msg.Source as Unit != unit) {
                return;
            }
            status = NinjaDisplayStatus.None;
        }
        
        void stopMove(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            if (msg.Source as Unit != unit) {
                return;
            }
            // Revealing first lets the reveal read the previous _config for its queued skill; only
            // then does the new status possibly replace _config.
            isStealth = false;
            var ui = ObjectConvert.toDictionary(msg.UserInfo);
            var counterTriggered = DictionaryConvert.boolValue(ui, "triggerCounter");
            status = counterTriggered ? NinjaDisplayStatus.Stay : NinjaDisplayStatus.None;
        }

        void cloakPrepare(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            if (msg.Source as Unit != unit) {
                return;
            }
            cloakStatus = NinjaCloakStatus.Prepare;
        }

        void cloakOver(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            if (msg.Source as Unit != unit) {
                return;
            }
            cloakStatus = NinjaCloakStatus.Over;
        }

        void addSmoke(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            if (msg.Source as Unit != unit) {
                return;
            }
            addSmokeParticles();
        }

        void addSmokeParticles()
        {
            // One HeroParticleDisplay is triggered per bone, all tagged NinjaSmokeDisplay so that
            // removeSmokeParticles can remove every one with a single removeSkill call.
            var names = new string[] {"smoke_1", "smoke_2", "smoke_3", "smoke_4"};
            var backNode = unit.baseNode.getChild(ShowTag.BattleBackAnimateNode);
            for (var i = 0; i < names.Length; i++) {
                var name = names[i];
                var particleParams = new Dictionary<string, object>();
                particleParams["bone"] = name;
                particleParams["hasParticle"] = true;
                particleParams["name"] = "eft_smoke_13.plist";
                particleParams["fixRotation"] = false;
                particleParams["positionType"] = 0;
                particleParams["parentNode"] = backNode;
                var skillParams = new TriggerSkillParamsObject();
                skillParams.className = "HeroParticleDisplay";
                skillParams.tag = CommonDefine.NinjaSmokeDisplay;
                skillParams.parameters = particleParams;
                unit.triggerFixNextFuncSkill(skillParams);
            }
        }

        void removeSmokeParticles()
        {
            unit.addFixNextFunc("removeSkill", CommonDefine.NinjaSmokeDisplay);
        }

        void createEffectAnimation()
        {
            var sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_8");
            unit.node.parent.addChild(sa, unit.node.zOrder);
            sa.runRemoveActionByAnimation("boss2");
            sa.position = unit.node.position;
        }

        void createCloak()
        {
            // An existing cloak makes this return early, so a repeated Prepare never stacks
            // animations.
            if (_cloakSa != null) {
                return;
            }
            var sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_9");
            unit.baseNode.getChild(ShowTag.BattleSpaceBackgroundInterNode).addChild(sa, Floor.FifthFloor);
            _cloakSa = sa;
            var introEntry = _cloakSa.setAnimationForTrack(0, "pifeng1", false);
            // The intro animation's length becomes the Prepare wait and is also published as
            // CloakDelay other info.
            _cloakDelay = introEntry.Animation.Duration;
            unit.setOtherInfo("CloakDelay", _cloakDelay);
        }

        void removeCloak(NinjaCloakStatus prevStatus)
        {
            if (_cloakSa == null) {
                return;
            }
            // From None the node is removed at once. From Prepare the outro is delayed by the rest
            // of the intro, for example 1.2 - 0.5 = 0.7. From Stay the outro's returned length
            // replaces CloakDelay and the smoke is removed.
            if (prevStatus == NinjaCloakStatus.None) {
                INodeChild.removeFromParent(ref _cloakSa);
            } else if (prevStatus == NinjaCloakStatus.Prepare) {
                var delay = _cloakDelay - _currentCloakDelay;
                _cloakSa.runRemoveActionByAnimation("pifeng3", delay, false);
                _cloakSa = null;
            } else if (prevStatus == NinjaCloakStatus.Stay) {
                _cloakDelay = _cloakSa.runRemoveActionByAnimation("pifeng3");
                unit.setOtherInfo("CloakDelay", _cloakDelay);
                _cloakSa = null;
                removeSmokeParticles();
            }
        }

        public override void updateStage(int stage)
        {
            updateSplice();
        }

        void updateSplice()
        {
            var boss = (Boss)unit;
            var key = boss.data.getSpliceKey("basePose");
            // On even stages the basePose splice gets the shadow_ prefix and counter transforms
            // apply; on odd stages the prefix is empty and BossIgnoreCounterTransform is set. A
            // negative odd stage yields -1, which gives an empty prefix with the flag false.
            var stageParity = boss.stage % 2;
            boss.setOtherInfo(key, stageParity == 0 ? "shadow_" : string.Empty);
            boss.otherData.BossIgnoreCounterTransform = stageParity == 1;
        }

        float _currentDamage;
        /// <summary>
        /// Damage threshold for the current Stay; zero disables triggerDamage.
        /// </summary>
        float _damage;
        float _currentCloakDelay;
        float _cloakDelay;
        Spine.Unity.SkeletonAnimation _cloakSa;
        /// <summary>
        /// The standIn dictionary from the last Stay, kept after leaving Stay so the reveal can
        /// read its skill.
        /// </summary>
        Dictionary<string, object> _config;
        NinjaDisplayStatus _status;
        bool _isStealth;
        NinjaCloakStatus _cloakStatus;
    }
}
