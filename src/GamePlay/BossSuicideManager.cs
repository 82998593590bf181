/*
 * Delays a boss's official suicide until its skill manager allows it. startSuicide moves from Stay
 * to Wait, which checks at once, and update keeps checking each frame while waiting. The first
 * successful check sets Over, which calls boss.suicideOfficial once with the stored visibility. No
 * path leads back from Over.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace GamePlay
{
    public class BossSuicideManager
    {
        public Boss boss;
        private bool _suicideVisible;

        BossSuicideManagerStatus _status;

        /// <summary>
        /// The setter runs the new state's action, so assigning Wait or Over does its work
        /// immediately.
        /// </summary>
        BossSuicideManagerStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
                switch (_status) {
                case BossSuicideManagerStatus.Stay:
                    {
                        break;
                    }
                case BossSuicideManagerStatus.Wait:
                    {
                        checkSuicide ();
                        break;
                    }

                case BossSuicideManagerStatus.Over:
                    {
                        boss.suicideOfficial (_suicideVisible);
                        break;
                    }
                }
            }
        }

        public BossSuicideManager ()
        {
            _suicideVisible = true;
            // Stay runs no action, so this does not touch boss, which the chained constructor
            // assigns only afterwards.
            status = BossSuicideManagerStatus.Stay;
        }

        public BossSuicideManager (Boss boss) : this ()
        {
            this.boss = boss;
        }

        public void update (float dt)
        {
            if (_status == BossSuicideManagerStatus.Wait) {
                checkSuicide ();
            }
        }

        public void startSuicide ()
        {
            startSuicide (true);
        }

        public void startSuicide (bool visible)
        {
            // The visibility is stored even while already waiting, so a later call changes what
            // suicideOfficial receives.
            _suicideVisible = visible;
            if (_status == BossSuicideManagerStatus.Stay) {
                status = BossSuicideManagerStatus.Wait;
            }
        }

        private void checkSuicide ()
        {
            bool result = boss.skillManager.checkCanSuicide ();
            if (result) {
                status = BossSuicideManagerStatus.Over;
            }
        }
    }
}
