/*
 * Base for configured group skills. initialize keeps the parameters dictionary as _config and
 * reads the skill id and data. startWithUnit picks a SkillTarget named in the config and makes
 * this skill its data source, and stop detaches it again. isDone reports _normalOver.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class GroupSkill: SkillInterval, SkillTargetDataSource
    {
        protected SkillTarget _target;
        protected Dictionary<string, object> _config;
        protected bool _forceSendNotice;
        protected bool _normalOver;

        public GroupSkill()
        {
        }

        public int skillId {
            get;
            protected set;
        }

        public MutableSkillData skillData {
            get;
            protected set;
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            // This is the same dictionary object, so writes through _config are seen by whoever
            // holds parameters.
            _config = parameters;
            skillId = DictionaryConvert.intValue(parameters, "skillId", 0);
            skillData = DictionaryConvert.objectValue(parameters, "skillData") as MutableSkillData;
            _forceSendNotice = false;
            _normalOver = true;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            triggerSkillTarget();
        }

        public override void stop()
        {
            if (_target != null) {
                _target.dataSource = null;
            }

            base.stop();
        }

        public override bool isDone()
        {
            return _normalOver;
        }

        /// <summary>
        /// Needs a "target" entry whose own "target" key names the target type, or no target is
        /// created; the whole config, not just that entry, is passed to loadConfig.
        /// </summary>
        void triggerSkillTarget()
        {
            if (_config == null) {
                return;
            }

            object targetObj;
            if (!_config.TryGetValue("target", out targetObj)) {
                return;
            }

            Dictionary<string,object> targetDict = ObjectConvert.toDictionary(targetObj);
            if (!targetDict.TryGetValue("target", out targetObj)) {
                return;
            }

            string targetType = ObjectConvert.toString(targetObj);
            _target = SkillTarget.getSkillTarget(targetType);
            _target.dataSource = this;
            _target.loadConfig(_config);
        }

        /// <summary>
        /// Gives the target access to the unit the skill runs on.
        /// </summary>
        public Unit skillTargetGetUnit()
        {
            return unit;
        }
    }
}
