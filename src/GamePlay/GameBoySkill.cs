/*
 * Base for GameBoy skills that keeps the list and count of summoned minions. It sends only the
 * "call" bullet key to minion creation, and any other key creates nothing here.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class GameBoySkill : StageCounter
    {
        protected List<Unit> _minions;
        protected int _minionCount;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _minions = new List<Unit>();
        }
        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            if (key == "call")
            {
                createCall(bulletObj);
            }
        }

        void createCall(Dictionary<string, object> bulletObj)
        {
            // Passes _minionCount by ref together with _minions, so the shared createCall helper
            // can update both.
            createCall(bulletObj, ref _minionCount, _minions);
        }
    }
}
