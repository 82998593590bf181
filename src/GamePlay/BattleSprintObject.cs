/*
 * Wraps the "sprint" section of a stage config in a single BattleLevelGroup and forwards
 * finishInit, reload and cleanup to it. BattleStageObject creates it only when its own config has
 * a "sprint" key. The list holds exactly one group, so currentLevelGroup is always that group.
 */
using System.Collections.Generic;

namespace GamePlay
{
    /// <summary>
    /// 挑战相关
    /// </summary>
    public class BattleSprintObject
    {
        private Dictionary<string, object> _config;
        private List<BattleLevelGroup> _levelGroups;

        public BattleSprintObject(Dictionary<string, object> parameters)
        {
            _config = parameters;
            this.initialize();
        }

        public BattleLevelGroup currentLevelGroup
        {
            // Index 0 is valid because initialize adds one group before the constructor returns.
            get { return _levelGroups[0]; }
        }

        private void initialize()
        {
            Dictionary<string, object> sprintConfig = _config.dictionaryValue("sprint");
            _levelGroups = new List<BattleLevelGroup>();
            _levelGroups.Add(new BattleLevelGroup(sprintConfig));
        }

        public void finishInit(Dictionary<string, object> parameters)
        {
            foreach(BattleLevelGroup levelGroup in _levelGroups)
            {
                levelGroup.finishInit(parameters);
            }
        }

        public void reload(Dictionary<string, object> parameters)
        {
            foreach (BattleLevelGroup levelGroup in _levelGroups)
            {
                levelGroup.reload(parameters);
            }
        }

        public void cleanup()
        {
            foreach (BattleLevelGroup levelGroup in _levelGroups)
            {
                levelGroup.cleanup();
            }
            _config = null;
        }
    }
}
