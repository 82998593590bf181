/*
 * Runs a yellow monster skill in which the monster hides and two spawned bird skeletons fire
 * straight bullets, each bird showing a timer bar. The base skill flow calls playPrepareAction,
 * playAnimateAction and playEffectAction. playEffectAction then hands control to a private status
 * machine that updateEffect steps. In it, Prepare creates the birds and moves straight on to
 * Attack, Attack fires bullets and refreshes the bars until _delay runs out, and Over removes the
 * birds and ends the skill. The _nodes dictionary links each bird to its UI children by bone name,
 * so update, updateAttack and removeNodes find the bar and its background by the names
 * bone+"background" and bone+"progressNode".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace GamePlay {
    public class MonsterSkill281 :  MonsterToHeroSkill {

        public MonsterSkill281() : base() {
        }

        /// <summary>
        /// One entry per firing pattern, each with its own cooldown timer, angle and speed; both
        /// birds fire every entry.
        /// </summary>
        private ExtendList<MonsterSkill281BulletData> _cooldownDatas;
        /// <summary>
        /// Bird skeletons keyed by the bone they follow ("bird1", "bird2"); the key also prefixes
        /// the names of their UI children.
        /// </summary>
        private Dictionary<string, Spine.Unity.SkeletonAnimation> _nodes;

        /// <summary>
        /// Time spent in the current status; the status setter resets it to 0 on every change.
        /// </summary>
        private float _currentDelay;
        private float _delay;

        private MonsterSkill281Status _status;
        /// <summary>
        /// Handle of the looping shoot sound, kept so stop and playMonsterOverAction can remove it;
        /// null when none is playing.
        /// </summary>
        private SoundData _soundData;

	    private MonsterSkill281Status status {
	        get {
	            return _status;
	        }
	        set {
	            // Assigning the same status again is ignored, so the enter action of a status runs
	            // once per real change.
	            if(_status == value) {
	                return;
	            }
	            _status = value;
	            _currentDelay = 0;
	            if(_status == MonsterSkill281Status.Prepare) {
	                // playMonsterPrepareAction itself sets status to Attack, so one assignment of
	                // Prepare runs both enter actions and leaves the skill in Attack with
	                // _currentDelay at 0.
	                playMonsterPrepareAction();
	            }else if(_status == MonsterSkill281Status.Attack) {
	                playMonsterAttackAction();
	            }else if(_status == MonsterSkill281Status.Over) {
	                playMonsterOverAction();
	            }
	        }
	    }

	    public override void initialize(Dictionary<string, object> parameters) {
	        base.initialize(parameters);
	        _nodes = new Dictionary<string, Spine.Unity.SkeletonAnimation>();
	        _cooldownDatas = new ExtendList<MonsterSkill281BulletData>();
	        List<object> cooldownArray = DictionaryConvert.objectValue(parameters, "cooldown").toObjectList();
	        List<object> angleArray = DictionaryConvert.objectValue(parameters, "angle").toObjectList();
	        List<object> speedArray = DictionaryConvert.objectValue(parameters, "speed").toObjectList();
	        // The three lists are read in parallel, and a shorter list repeats its last value.
	        // Example: cooldown [1, 2], angle [90] and speed [5, 6, 7] give maxCount 3 and the
	        // entries (1, 90, 5), (2, 90, 6), (2, 90, 7). An empty list would be read at index -1,
	        // so each list needs a value unless all three are empty, which gives no entries.
	        int maxCount = Mathf.Max(Mathf.Max(cooldownArray.Count, angleArray.Count), speedArray.Count);
	        for(int i = 0; i < maxCount; i++) {
	            MonsterSkill281BulletData cooldownData = new MonsterSkill281BulletData();
	            cooldownData.cooldown = cooldownArray[Mathf.Min(i, cooldownArray.Count - 1)].toFloat();
	            cooldownData.angle = angleArray[Mathf.Min(i, angleArray.Count - 1)].toFloat();
	            cooldownData.speed = speedArray[Mathf.Min(i, speedArray.Count - 1)].toFloat();
	            _cooldownDatas.Add(cooldownData);
	        }
	    }

        public override void update(float dt) {
            base.update(dt);
            // Every frame the background and bar of each bird move onto the bird's "buff2" bone,
            // in the coordinates of the UI's parent, so both stay over the moving bird.
            foreach(string bone in _nodes.Keys) {
                Spine.Unity.SkeletonAnimation node = _nodes[bone];
                GObject background = ui.GetChild(bone + "background");
                GObject progress = ui.GetChild(bone + "progressNode");
                Vector3 position = node.getBonePosition(background.parent, "buff2");
                background.position = position;
                progress.position = position;
            }
        }

        protected override void updateEffect(float dt) {
            if(_status == MonsterSkill281Status.Prepare) {
                _currentDelay += dt;
                if(_currentDelay >= _delay) {
                    status = MonsterSkill281Status.Attack;
                }
            }else if(_status == MonsterSkill281Status.Attack) {
                _currentDelay += dt;
                updateAttack(dt);
                // Attack ends once _currentDelay reaches _delay, the effectTime read in
                // playEffectAction.
                if(_currentDelay >= _delay) {
                    status = MonsterSkill281Status.Over;
                }
            }else if(_status == MonsterSkill281Status.Over) {
                _currentDelay += dt;
                // playMonsterOverAction sets _delay to 0, so the skill reports Over on the first
                // update after entering Over.
                if(_currentDelay >= _delay) {
                    skillStatus = MonsterToHeroSkillStatus.Over;
                }
            }
        }

        public override void stop() {
            // If the skill is stopped mid-attack, this releases the looping sound and removes the
            // birds and bars before the base stop runs.
            if(_soundData != null) {
                soundManager.removeSoundByData(_soundData);
                _soundData = null;
            }
            removeNodes();
            base.stop();
        }

        private void removeNodes() {
            foreach(string bone in _nodes.Keys) {
                Spine.Unity.SkeletonAnimation node = _nodes[bone];
                node.removeFromParent();
                GObject background = ui.GetChild(bone + "background");
                GObject progress = ui.GetChild(bone + "progressNode");
                FairyGUIChild.removeFromParent(background);
                FairyGUIChild.removeFromParent(progress);
            }
            // The dictionary is cleared after the loop, not inside it, so the enumeration stays
            // valid.
            _nodes.Clear();
        }

        protected override void playPrepareAction() {
            base.playPrepareAction();
            VaryMonster currentMonster = (VaryMonster)unit;
            // Tints the monster yellow and plays a one-shot "shine1" effect at its root bone, then
            // moves the base skill straight on to Animate.
            currentMonster.colorIndex = VaryColorIndex.Yellow;
            Spine.Unity.SkeletonAnimation node = cacheMgr.getSkeletonAnimationForKey(currentMonster.spineKey);
            currentMonster.node.addChild(node, 10);
            node.position = currentMonster.sa.getBonePosition(currentMonster.node, "root");
            node.runRemoveActionByAnimation("shine1");
            skillStatus = MonsterToHeroSkillStatus.Animate;
        }

        protected override void playAnimateAction() {
            Monster monster = (Monster) unit;
            // Face following is turned off and rotation set to zero for the cast; playOverAction
            // turns following back on. _effectDelay takes the value setTrack returns for
            // PetSkill1.
            monster.isFaceFollow = false;
            monster.node.rotation = 0;
             _effectDelay = monster.setTrack(MonsterTrack.PetSkill1);
             soundManager.addSound("MonsterCounterPomponYellowSing");
        }

        protected override void playEffectAction() {
            // The "effectTime" under the config's "stop" entry sets the length of the Attack
            // status.
            _delay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop"), "effectTime");
            status = MonsterSkill281Status.Prepare;
        }

        protected override void playOverAction() {
            Monster monster = (Monster) unit;
            // The monster was hidden in playMonsterPrepareAction and is shown again here before
            // the base over action.
            monster.visible = true;
            monster.isFaceFollow = true;
            base.playOverAction();
        }

        private void playMonsterPrepareAction() {
            Monster monster = (Monster) unit;
            // The hidden monster switches to PetSkill2; updateAttack still reads its skeleton's
            // "bird1" and "bird2" bones each frame to place the birds.
            monster.track = MonsterTrack.PetSkill2;
            monster.visible = false;
            _nodes.Clear();
            createBirdNodeForBone("bird1");
            createBirdNodeForBone("bird2");
            status = MonsterSkill281Status.Attack;
        }

        private void playMonsterAttackAction() {
            _soundData = soundManager.addSound(new SoundInfo("MonsterCounterPomponYellowShoot", Sound.SoundDataTypeEffectLoop));
        }

        private void updateAttack(float dt) {
            Monster monster = (Monster)unit;
            // The bar fill is a percentage of the lives display's remaining time, clamped to
            // 0–100. For example, currentTime 3 of maxTime 12 gives 25. The value is 100 when the
            // monster has no such skill.
            float progressValue = 100;
            MonsterLivesDisplay livesString = (MonsterLivesDisplay) monster.skillManager.getSkillByTag(CommonDefine.LivesDisplay);
            if (livesString != null) {
                progressValue = Mathf.Clamp(livesString.currentTime / livesString.maxTime , 0, 1) * 100;
            }
            foreach(string bone in _nodes.Keys) {
                Spine.Unity.SkeletonAnimation node = _nodes[bone];
                // Birds live under the monster node's parent, so their bone positions are taken in
                // that space.
                node.position = monster.sa.getBonePosition(node.parent, bone);
                GProgressBar progressBar = ui.GetChild(bone + "progressNode").asProgress;
                progressBar.value = progressValue;
            }
            foreach(MonsterSkill281BulletData data in _cooldownDatas.ToArray) {
                data.elapsed += dt;
                // Each pattern fires when its timer reaches its cooldown, and every bird then
                // fires one bullet from its "shoot" bone, so two birds give two bullets per
                // firing. The timer restarts at 0 and drops any time past the cooldown. With
                // cooldown 0.5 and steps of 0.3, firings come at 0.6 and 1.2.
                if(data.elapsed >= data.cooldown) {
                    foreach(string bone in _nodes.Keys) {
                        Spine.Unity.SkeletonAnimation node = _nodes[bone];
                        Vector3 point = node.getBonePosition(unit.baseNode, "shoot");
                        createYellowBullet(point, data);
                    }
                    data.elapsed = 0;
                }
            }
        }

        private void playMonsterOverAction() {
            Monster monster = (Monster) unit;
            removeNodes();
            monster.track = MonsterTrack.PetFollow;
            _delay = 0;
            // Stops the looping shoot sound and plays the sing sound that was heard at cast start.
            if(_soundData != null) {
                soundManager.removeSoundByData(_soundData);
                _soundData = null;
            }
            soundManager.addSound("MonsterCounterPomponYellowSing");
        }

        private void createBirdNodeForBone(string boneName) {
            Monster monster = (Monster) unit;
            Spine.Unity.SkeletonAnimation node = cacheMgr.getSkeletonAnimationForKey(monster.spineKey);
            node.setAnimationForTrack(0, "petmode_atk1_2", true);
            // The bird joins the monster node's parent at the monster's z order, so it sits beside
            // the monster in the same layer.
            monster.node.parent.addChild(node, monster.node.zOrder);
            node.position = monster.sa.getBonePosition(node.parent, boneName);
            GImage bg = FairyGUIInit.image("Other", "MonsterTimeBg");
            ui.AddChild(bg);
            bg.name = boneName + "background";
            GProgressBar progress = FairyGUIInit.progressBar("Other", "MonsterTimeBar", FairyGUI.FillMethod.Horizontal);
            progress.value = 100;
            ui.AddChild(progress);
            progress.name = boneName + "progressNode";
            Vector3 point = node.getBonePosition(bg.parent, "buff2");
            bg.position = point;
            progress.position = point;
            // The bar starts at the same lives-display percentage that updateAttack uses, so it is
            // correct before the first attack frame.
            float progressValue = 100;
            MonsterLivesDisplay livesString = (MonsterLivesDisplay) monster.skillManager.getSkillByTag(CommonDefine.LivesDisplay);
            if (livesString != null) {
                progressValue = Mathf.Clamp(livesString.currentTime / livesString.maxTime, 0, 1) * 100;
            }
            progress.value = progressValue;
             // Indexer assignment replaces any bird already stored for this bone.
             _nodes[boneName] = node;
        }

        private void createYellowBullet(Vector3 point, MonsterSkill281BulletData data) {
            // Each bullet starts from DictionaryConvert.copy of the skill config and then gets the
            // source, the shoot point, and this pattern's speed and angle, with the angle
            // converted to radians.
            Dictionary<string, object> bulletObj = DictionaryConvert.copy(_config);
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            bulletObj["spineKey"] = "eft_ammo_111";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            bulletObj["deleteAnimate"] = "eft_impact_75.impact1";
            bulletObj["speed"] = data.speed;
            bulletObj["targetRadian"] = FloatConvert.toRadian(data.angle);
            bulletObj["collisionBox"] = DataUtils.bulletNormalCollisionBox2;
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bulletObj);
        }
    }
}
