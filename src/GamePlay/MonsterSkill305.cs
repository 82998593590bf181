/*
 * Runs a yellow skill in which the monster is hidden while two copies of its skeleton, placed on
 * its bird1 and bird2 bones, fire bullet streams for a configured effect time. Starting the skill
 * tints the monster, plays a shine overlay and the PetSkill4 track, and waits out that track.
 * AttackPrepare then hides the monster, creates each bird copy with a background and progress bar
 * in ui named after its bone, and passes straight to Attack, which starts a looping shoot sound.
 * During Attack each update moves the birds, fills their bars from the lives display skill and
 * fires the ready streams. When Attack ends the birds and their UI are removed, and Over restores
 * the monster on the following update.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{

    /// <summary>
    /// One bullet stream: when elapsed reaches cooldown, every bird fires at this angle and speed.
    /// </summary>
    internal class MonsterSkill305BulletData
    {
        public float cooldown;
        public float elapsed;

        public float angle;
        public float speed;
    }

    public class MonsterSkill305 : MonsterQualitySkill
    {
        /// <summary>
        /// Built once in initialize; each stream's elapsed time carries over between updates.
        /// </summary>
        private ExtendList<MonsterSkill305BulletData> _cooldownDatas;

        /// <summary>
        /// Bird skeletons keyed by the monster bone they follow; the key also prefixes their UI
        /// element names.
        /// </summary>
        private Dictionary<string, SkeletonAnimation> _nodes;

        private float _currentDelay;
        /// <summary>
        /// Current status limit: the PetSkill4 track length in Prepare, the config effect time in
        /// Attack, zero in AttackOver.
        /// </summary>
        private float _delay;

        public MonsterSkill305()
        {
        }

        private MonsterSkill305Status _status;
        private MonsterSkill305Status status
        {
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                _currentDelay = 0.0f;

                if (_status == MonsterSkill305Status.Prepare)
                {
                    playPrepareAction();
                }
                else if (_status == MonsterSkill305Status.AttackPrepare)
                {
                    playAttackPrepareAction();
                }
                else if (_status == MonsterSkill305Status.Attack)
                {
                    playAttackAction();
                }
                else if (_status == MonsterSkill305Status.AttackOver)
                {
                    playAttackOverAction();
                }
                else if (_status == MonsterSkill305Status.Over)
                {
                    playOverAction();
                    _normalOver = true;
                }
            }

            get { return _status; }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _nodes = new Dictionary<string, SkeletonAnimation>();

            _cooldownDatas = new ExtendList<MonsterSkill305BulletData>();
            // Parallel lists read from parameters; the longest sets the stream count and shorter
            // lists repeat their last item.
            List<object> cooldown1 = ObjectConvert.toObjectList(DictionaryConvert.objectValue(parameters, "cooldown"));
            List<object> angle1 = ObjectConvert.toObjectList(DictionaryConvert.objectValue(parameters, "angle"));
            List<object> speed1 = ObjectConvert.toObjectList(DictionaryConvert.objectValue(parameters, "speed"));
            int count = Mathf.Max(Mathf.Max(cooldown1.Count, angle1.Count), speed1.Count);
            for (int i = 0; i < count; i++)
            {
                MonsterSkill305BulletData data = new MonsterSkill305BulletData();
                // E.g. cooldown [0.5], angle [0, 90, 180] and speed [3, 4] give (0.5, 0, 3), (0.5,
                // 90, 4) and (0.5, 180, 4); a list may be empty only if all are, or its index
                // becomes −1.
                data.cooldown = ObjectConvert.toFloat(cooldown1[Mathf.Min(i, cooldown1.Count - 1)]);
                data.angle = ObjectConvert.toFloat(angle1[Mathf.Min(i, angle1.Count - 1)]);
                data.speed = ObjectConvert.toFloat(speed1[Mathf.Min(i, speed1.Count - 1)]);

                _cooldownDatas.Add(data);
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = MonsterSkill305Status.Prepare;
        }

        /// <summary>
        /// Handle of the looping shoot sound, kept so AttackOver or stop can remove it.
        /// </summary>
        private SoundData soundData;

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == MonsterSkill305Status.Prepare)
            {
                _currentDelay += dt;
                // Prepare waits out the PetSkill4 track length set by playPrepareAction.
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill305Status.AttackPrepare;
                }
            }
            else if (_status == MonsterSkill305Status.AttackPrepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill305Status.Attack;
                }
            }
            else if (_status == MonsterSkill305Status.Attack)
            {
                _currentDelay += dt;

                // Birds move and fire before the time check, so the last Attack update still
                // shoots.
                updateAttack(dt);
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill305Status.AttackOver;
                }
            }
            else if (_status == MonsterSkill305Status.AttackOver)
            {
                _currentDelay += dt;
                // _delay is zero here, so Over follows on the next update.
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill305Status.Over;
                }
            }

            // update pos
            foreach (string key in _nodes.Keys)
            {
                // Runs in every status; once removeNodes has emptied _nodes it does nothing.
                SkeletonAnimation node = _nodes[key];
                GObject background = ui.GetChild(key + "background");
                GObject progressNode = ui.GetChild(key + "progressNode");

                // Bar and background sit on the bird's buff2 bone, converted into the UI parent's
                // space.
                Vector3 p = node.getBonePosition(background.parent, "buff2");
                background.position = p;
                progressNode.position = p;
            }
        }

        private void updateAttack(float dt)
        {
            Monster monster = unit as Monster;

            MonsterLivesDisplay display = monster.skillManager.getSkillByTag(CommonDefine.LivesDisplay) as MonsterLivesDisplay;
            // Timer bars show the remaining lives display time as 0–100, or 100 when no lives
            // display skill is found, as in createBirdNodeForBone.
            float percent = 100.0f;
            if (display != null)
            {
                // E.g. currentTime 3 of maxTime 12 gives 25.
                percent = Mathf.Clamp(display.currentTime / display.maxTime, 0.0f, 1.0f) * 100.0f;
            }

            foreach (string key in _nodes.Keys)
            {
                SkeletonAnimation node = _nodes[key];
                // Each bird follows the monster bone its key names, converted into the bird's
                // parent space.
                node.position = monster.sa.getBonePosition(node.parent, key);

                GProgressBar progress = ui.GetChild(key + "progressNode").asProgress;
                progress.value = percent;
            }

            foreach (MonsterSkill305BulletData data in _cooldownDatas.ToArray)
            {
                data.elapsed += dt;
                // E.g. cooldown 0.5 with dt 0.2 fires on the third update at 0.6; resetting to
                // zero drops the extra 0.1, so intervals round up to whole updates, and cooldown
                // zero fires every update.
                if (data.elapsed >= data.cooldown)
                {
                    foreach (string key in _nodes.Keys)
                    {
                        SkeletonAnimation node = _nodes[key];
                        // Each bird fires one bullet per ready stream from its own shoot bone, so
                        // two birds and three ready streams make six bullets.
                        Vector3 p = node.getBonePosition(unit.baseNode, "shoot");
                        createYellowBullet(p, data);
                    }

                    data.elapsed = 0.0f;
                }
            }
        }

        public override void stop()
        {
            if (soundData != null)
            {
                soundManager.removeSoundByData(soundData);
                soundData = null;
            }

            // Restores the monster unless the status is still None or Over has already done so.
            if (_status != MonsterSkill305Status.None && _status != MonsterSkill305Status.Over)
            {
                playOverAction();
            }

            // Also safe after AttackOver, when _nodes is already empty.
            removeNodes();
            base.stop();
        }

        private void removeNodes()
        {
            foreach (string key in _nodes.Keys)
            {
                SkeletonAnimation node = _nodes[key];
                node.removeFromParent();

                // Found by the names given in createBirdNodeForBone.
                GObject background = ui.GetChild(key + "background");
                GObject progressNode = ui.GetChild(key + "progressNode");
                background.removeFromParent();
                progressNode.removeFromParent();
            }
            _nodes.Clear();
        }

        private void playPrepareAction()
        {
            VaryMonster monster = unit as VaryMonster;
            monster.colorIndex = VaryColorIndex.Yellow;

            SkeletonAnimation node4 = cacheMgr.getSkeletonAnimationForKey(monster.spineKey);
            monster.node.addChild(node4, 10);
            node4.position = monster.sa.getBonePosition(monster.node, "root");
            node4.runRemoveActionByAnimation("shine1");

            // Face-follow is turned off and rotation reset; playOverAction turns face-follow back
            // on.
            monster.isFaceFollow = false;
            monster.node.rotation = 0;

            // setTrack returns the track length, used as the Prepare duration.
            _delay = monster.setTrack(MonsterTrack.PetSkill4);

            soundManager.addSound("MonsterCounterPomponYellowSing");
        }

        private void playAttackPrepareAction()
        {
            Monster monster = unit as Monster;

            monster.track = MonsterTrack.PetSkill5;
            // Hidden while the birds act; playOverAction makes it visible again.
            monster.visible = false;

            _nodes.Clear();
            createBirdNodeForBone("bird1");
            createBirdNodeForBone("bird2");

            // Attack lasts the effectTime entry of the config's stop dictionary.
            _delay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop", null), "effectTime");

            // Nested change: Attack's setter zeroes the timer again and starts the shoot sound
            // before this returns, keeping _delay.
            status = MonsterSkill305Status.Attack;
        }

        private void playAttackAction()
        {
            // SOUND
            soundData = soundManager.addSound(new SoundInfo("MonsterCounterPomponYellowShoot", Sound.SoundDataTypeEffectLoop));
        }

        private void playAttackOverAction()
        {
            Monster monster = unit as Monster;

            removeNodes();
            monster.track = MonsterTrack.PetFollow;
            // Zero wait so AttackOver becomes Over on the next update.
            _delay = 0.0f;

            if (soundData != null)
            {
                soundManager.removeSoundByData(soundData);
                soundData = null;
            }

            soundManager.addSound("MonsterCounterPomponYellowSing");
        }

        private void playOverAction()
        {
            Monster monster = unit as Monster;

            monster.visible = true;
            monster.isFaceFollow = true;
            monster.track = MonsterTrack.PetFollow;
        }

        private void createBirdNodeForBone(string boneName)
        {
            Monster monster = unit as Monster;

            SkeletonAnimation node = cacheMgr.getSkeletonAnimationForKey(monster.spineKey);
            node.setAnimationForTrack(0, "petmode_atk3_2", true);
            // Added to the monster's parent rather than the monster, at the monster's z order.
            monster.node.parent.addChild(node, monster.node.zOrder);
            node.position = monster.sa.getBonePosition(node.parent, boneName);

            GImage background = FairyGUIInit.image("Other", "MonsterTimeBg");
            ui.AddChild(background);
            // Named by bone so update, updateAttack and removeNodes can find it with ui.GetChild.
            background.name = boneName + "background";

            GProgressBar progressBar = FairyGUIInit.progressBar("Other", "MonsterTimeBar", FillMethod.Horizontal);
            progressBar.value = 100.0f;
            ui.AddChild(progressBar);
            progressBar.name = boneName + "progressNode";

            Vector3 t = node.getBonePosition(background.parent, "buff2");
            background.position = t;
            progressBar.position = t;

            float percent = 100.0f;
            MonsterLivesDisplay display = monster.skillManager.getSkillByTag(CommonDefine.LivesDisplay) as MonsterLivesDisplay;
            if (display != null)
            {
                percent = Mathf.Clamp(display.currentTime / display.maxTime, 0.0f, 1.0f) * 100.0f;
            }
            progressBar.value = percent;

            // Stored under the bone name; a repeated name replaces the earlier entry.
            _nodes[boneName] = node;
        }

        private void createYellowBullet(Vector3 point, MonsterSkill305BulletData data)
        {
            Dictionary<string, object> temp = DictionaryConvert.copy(_config);
            temp["point"] = point;
            temp["sourceUnit"] = unit;
            temp["skillId"] = skillId;

            temp["spineKey"] = "eft_ammo_111";
            temp["track"] = "ammo3";
            temp["loop"] = true;

            temp["deleteAnimate"] = "eft_impact_75.impact3";
            temp["speed"] = data.speed;
            // The stream angle goes through FloatConvert.toRadian into targetRadian; speed passes
            // unchanged.
            temp["targetRadian"] = FloatConvert.toRadian(data.angle);
            temp["collisionBox"] = DataUtils.bulletNormalCollisionBox2;

            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", temp);
        }

    }
}
