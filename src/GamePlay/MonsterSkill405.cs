/*
 * Plays a combined monster's one-time rotating area attack as a fixed sequence. Prepare plays
 * PetSkill2 and starts a looping sound. Attack spawns a rotating bullet from the "shine_ctrl5"
 * bone and holds for _combinerEffectTime. AttackOver plays PetSkill4, removes the bullet and fades
 * the sound. Over returns to the floating track and sets the combiner to Over. The whole run lasts
 * the PetSkill2 length plus the effect time plus the PetSkill4 length, with skill box items
 * disabled on entry and re-enabled in stop.
 */
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill405 : Combiner
    {
        private MonsterSkill405Status _status;
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// The rotating bullet, kept so that AttackOver, Over and stop can remove it.
        /// </summary>
        private Unit _bullet;
        /// <summary>
        /// Looping sound started in Prepare; it is faded in AttackOver and removed in stop.
        /// </summary>
        private SoundData soundData;
        
        private MonsterSkill405Status status
        {
            get { return _status; }
            set
            {
                // Repeats are ignored, so a stop after a natural Over does not run Over's branch a
                // second time.
                if (_status == value)
                    return;

                _status = value;

                _currentDelay = 0f;

                var monster = (Monster)unit;

                if (_status == MonsterSkill405Status.Prepare)
                {
                    // The track length returned by setTrack becomes the Prepare duration.
                    _delay = monster.setTrack(MonsterTrack.PetSkill2);
                    soundData = soundManager.addSound(new SoundInfo("MonsterCounterDeathGodAttack", Sound.SoundDataTypeEffectLoop));
                }
                else if (_status == MonsterSkill405Status.Attack)
                {
                    monster.track = MonsterTrack.PetSkill3;
                    _delay = _combinerEffectTime;
                    createAreaBullet();
                }
                else if (_status == MonsterSkill405Status.AttackOver)
                {
                    _delay = monster.setTrack(MonsterTrack.PetSkill4);

                    if (_bullet != null)
                    {
                        _bullet.deleteLater = true;
                        _bullet = null;
                    }

                    // The fade spans the PetSkill4 track, so the sound ends with the animation.
                    soundData.fadeOut(_delay);
                }
                else if (_status == MonsterSkill405Status.Over)
                {
                    monster.setTrack(MonsterTrack.PetCombineFloat, true, false);

                    if (_bullet != null)
                    {
                        _bullet.deleteLater = true;
                        _bullet = null;
                    }

                    combinerStatus = MonsterCombinerStatus.Over;
                }
            }
        }

        protected override void playTransformOverAction()
        {
            base.playTransformOverAction();
            // Locks the skill box items for the whole sequence.
            skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
            status = MonsterSkill405Status.Prepare;
        }

        public override void stop()
        {
            if(soundData != null)
            {
                // Removing the sound here covers a stop during Prepare or Attack, before any fade
                // has started.
                soundManager.removeSoundByData(soundData);
                soundData = null;
            }
            // Over also clears any remaining bullet, even on an early stop.
            status = MonsterSkill405Status.Over;
            skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
            base.stop();
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == MonsterSkill405Status.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill405Status.Attack;
                }
            }
            else if (_status == MonsterSkill405Status.Attack)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill405Status.AttackOver;
                }
            }
            else if (_status == MonsterSkill405Status.AttackOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill405Status.Over;
                }
            }
        }

        private void createAreaBullet()
        {
            Monster monster = (Monster)unit;
            // The same bone name is also passed to the bullet as "bone".
            string bone = "shine_ctrl5";
            var point = monster.sa.getBonePosition(monster.baseNode, bone);
            var param = DictionaryConvert.copy<string, object>(_config);
            param["point"] = point;
            param["sourceUnit"] = unit;
            param["skillId"] = skillId;
            param["spineKey"] = "eft_ammo_141";
            param["track"] = "ammo1";
            param["loop"] = true;
            param["bone"] = bone;
            _bullet = monster.unitMgr.createUnit(UnitGroup.Bullet, "DeathGodRotateBullet", param);
        }

        protected override bool checkUncombine()
        {
            // Answers false to the base's uncombine check on every call.
            return false;
        }
    }
}
