/*
 * Runs a one-punch attack for a combined monster as a single timed step. When the transform ends,
 * the skill box items are disabled and Attack plays PetSkill1 and spawns one bullet. After the
 * track's length, update moves to Over, which flags the bullet for deletion and ends the combiner.
 * stop forces Over and re-enables the items.
 */
namespace GamePlay
{
    /// <summary>
    /// 一拳创爆大地, 敌人组合技
    /// </summary>
    public class MonsterSkill415 : Combiner
    {
        private MonsterSkill415Status _status;
        private float _currentDelay;
        private float _delay;
        private Unit _bulletUnit;

        private MonsterSkill415Status status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;

                _status = value;

                _currentDelay = 0f;

                var monster = (Monster)unit;

                if (_status == MonsterSkill415Status.Attack)
                {
                    // The track length returned by setTrack sets how long Attack lasts.
                    _delay = monster.setTrack(MonsterTrack.PetSkill1);

                    // No point is added, so the bullet gets only the copied _config plus its
                    // source unit and skill id.
                    var param = DictionaryConvert.copy<string, object>(_config);
                    param["sourceUnit"] = unit;
                    param["skillId"] = skillId;
                    _bulletUnit = unitMgr.createUnit(UnitGroup.Bullet, "ToadWarriorOnePunchBullet", param);
                }
                else if(_status == MonsterSkill415Status.Over)
                {
                    if (_bulletUnit != null)
                    {
                        _bulletUnit.deleteLater = true;
                        _bulletUnit = null;
                    }

                    combinerStatus = MonsterCombinerStatus.Over;
                }
            }
        }

        protected override void playTransformOverAction()
        {
            base.playTransformOverAction();
            skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
            status = MonsterSkill415Status.Attack;
        }

        public override void stop()
        {
            // Repeats are ignored, so after a natural Over this only re-enables the items and
            // stops.
            status = MonsterSkill415Status.Over;
            skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
            base.stop();
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == MonsterSkill415Status.Attack)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill415Status.Over;
                }
            }
        }
    }
}
