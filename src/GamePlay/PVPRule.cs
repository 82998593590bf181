/*
 * Runs a simulated opponent for a PVP match from a recorded score curve. start turns the mode
 * data's scoreList into consecutive (prev, next) segments and reads the opponent's id, avatar and
 * name. Every progressUpdate advances a 10-second timer: the enemy score is interpolated across
 * the current segment, and the next segment is taken when the timer wraps. The player's own score
 * is recorded on the same 10-second timer. When the enemy passes the player or falls behind, a
 * move animation is queued, and only one move runs at a time. prepareStopGame, reached through
 * PrepareStopGameNotification, jumps the enemy to its final score, and stopGame stores the
 * player's recorded scores.
 */
using System.Collections.Generic;
using QuavoLin;

namespace GamePlay
{
    public class PVPRule : Rule
    {
        public static readonly string PrepareStopGameNotification = "PrepareStopGameNotification";

        /// <summary>
        /// One segment of the enemy's score curve, running from prevScore to nextScore.
        /// </summary>
        class PVPRuleScoreObject
        {
            public float prevScore;
            public float nextScore;
            public PVPRuleScoreObject()
            {
            }

            /// <summary>
            /// Interpolates linearly and rounds up. For example, prev 100, next 250 and rate 0.25
            /// give ceil(137.5) = 138, and rate 1 gives 250.
            /// </summary>
            public int getScore(float rate)
            {
                return UnityEngine.Mathf.CeilToInt((nextScore - prevScore) * rate + prevScore);
            }
        }

        /// <summary>
        /// Segments not yet reached. The segment being played is removed from this list and held in
        /// _currentScoreObject.
        /// </summary>
        private List<PVPRuleScoreObject> _enemyScoreList;
        /// <summary>
        /// The player's own score, sampled every 10 seconds and once more at stopGame.
        /// </summary>
        private List<object> _scoreList;

        /// <summary>
        /// Time elapsed in the current segment. It wraps to 0 once it reaches _delay, which is 10
        /// seconds.
        /// </summary>
        private float _currentDelay;
        private float _delay;

        private PVPRuleShowObject _showObject;
        private ExtendList<PVPRuleMoveObject> _moveObjects;
        private ExtendList<DailyPVPRulePrepareMoveObject> _prepareMoveObjects;
        private DailyPVPBattleData _enemyBattleData;

        private PVPRuleScoreObject _currentScoreObject;
        private DailyPVPRuleMoveObjectDirection _prevDirection;
        public PVPRule(Dictionary<string, object> parameters)
            : base(parameters)
        {
            _enemyScoreList = new List<PVPRuleScoreObject>();
            _scoreList = new List<object>();
            _prevDirection = DailyPVPRuleMoveObjectDirection.None;
            _currentDelay = 0;
            _delay = 10f;
            _moveObjects = new ExtendList<PVPRuleMoveObject>();
            _prepareMoveObjects = new ExtendList<DailyPVPRulePrepareMoveObject>();
        }

        public override void start()
        {
            base.start();
            // A 0 is put at the front so the first segment starts from zero. For example, [100,
            // 250] becomes [0, 100, 250], which gives the segments (0, 100) and (100, 250).
            List<object> scoreList = DictionaryConvert.listValue(battleData.battleInput.GetModeData(), "scoreList");
            if (scoreList != null && scoreList.Count > 0)
            {
                scoreList.Insert(0, 0);
                for (int i = 0; i < scoreList.Count - 1; ++i)
                {
                    PVPRuleScoreObject scoreObject = new PVPRuleScoreObject();
                    scoreObject.prevScore = ListConvert.floatValue(scoreList, i);
                    scoreObject.nextScore = ListConvert.floatValue(scoreList, i + 1);
                    _enemyScoreList.Add(scoreObject);
                }
            }

            Dictionary<string, object> opponentData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.opponentData;

            _enemyBattleData = new DailyPVPBattleData();
            _enemyBattleData.UserId = DictionaryConvert.intValue(opponentData, "userId", 0);
            _enemyBattleData.Avatar = DictionaryConvert.intValue(opponentData, "userAvatar", 0);
            _enemyBattleData.Name = DictionaryConvert.stringValue(opponentData, "userName");

            // The show object and the first segment exist only when the mode data provided scores.
            // Otherwise the enemy score is never interpolated.
            if (_enemyScoreList.Count > 0)
            {
                _showObject = new PVPRuleShowObject();
                _showObject.baseNode = this.baseNode;
                _showObject.start();
                _currentScoreObject = _enemyScoreList[0];
                _enemyScoreList.RemoveAt(0);
            }

            noticeCenter.Register(PrepareStopGameNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg)
            {
                prepareStopGame();
            });
        }

        /// <summary>
        /// The rate is worked out before the timer wraps, so on the wrapping frame it is 1 and the
        /// enemy reaches the current segment's nextScore before the next segment takes over. For
        /// example, after 4 seconds the rate is 0.4.
        /// </summary>
        public override void progressUpdate(float dt)
        {
            base.progressUpdate(dt);

            _currentDelay += dt;

            bool updateScore = false;
            float updateRate = UnityEngine.Mathf.Clamp01(_currentDelay / _delay);
            if (_currentDelay >= _delay)
            {
                _currentDelay = 0f;
                updateScore = true;
            }

            this.updateScore(dt, updateScore);
            updateEnemy(dt, updateScore, updateRate);
        }

        /// <summary>
        /// Records the player's score only on the frames where the 10-second timer wraps.
        /// </summary>
        private void updateScore(float dt, bool updateScore)
        {
            if (updateScore)
            {
                _scoreList.Add(statMgr.statScoreInt);
            }
        }

        private void updateEnemy(float dt, bool updateScore, float updateRate)
        {
            updateEnemyScore(dt, updateScore, updateRate);
            updateEnemyShow(dt);
            updateEnemyMove(dt);
        }

        /// <summary>
        /// Sets the enemy score from the current segment, then compares it with the player's score:
        /// Right means the enemy is ahead and Left means the enemy is behind. Nothing is compared
        /// while the enemy score is 0 or below.
        /// </summary>
        private void updateEnemyScore(float dt, bool updateScore, float updateRate)
        {
            if (_currentScoreObject != null)
            {
                _enemyBattleData.Score = _currentScoreObject.getScore(updateRate);
            }

            int enemyScore = _enemyBattleData.Score;
            if (enemyScore > 0)
            {
                int ownScore = statMgr.statScoreInt;
                DailyPVPRuleMoveObjectDirection direction = DailyPVPRuleMoveObjectDirection.None;
                if (enemyScore > ownScore)
                {
                    direction = DailyPVPRuleMoveObjectDirection.Right;
                }
                else if (enemyScore < ownScore)
                {
                    direction = DailyPVPRuleMoveObjectDirection.Left;
                }

                // A move is queued only when the lead changes directly between Left and Right. A
                // tie stores None, so a lead change that passes through an equal score queues no
                // move.
                if (_prevDirection != DailyPVPRuleMoveObjectDirection.None &&
                    direction != DailyPVPRuleMoveObjectDirection.None && 
                    _prevDirection != direction)
                {
                    addPrepareMoveObject(direction);
                }
                _prevDirection = direction;
            }

            // When the timer wraps, the next segment becomes current, or the current segment
            // becomes null when none are left.
            if (updateScore)
            {
                if (_enemyScoreList.Count > 0)
                {
                    _currentScoreObject = _enemyScoreList[0];
                    _enemyScoreList.RemoveAt(0);
                }
                else
                {
                    _currentScoreObject = null;
                }
            }
        }

        private void updateEnemyShow(float dt)
        {
            if (_showObject != null)
            {
                DailyPVPBattleData data = _enemyBattleData;
                // The show object receives null while the enemy has no score or is behind the
                // player, and the enemy's data otherwise.
                if (_enemyBattleData.Score == 0 || _enemyBattleData.Score < statMgr.statScoreInt)
                {
                    data = null;
                }
                _showObject.update(dt, data);
            }
        }

        /// <summary>
        /// Runs the active moves and stops and drops those flagged deleteLater. Only when no move
        /// remains does the first pending move start, so moves never overlap.
        /// </summary>
        private void updateEnemyMove(float dt)
        {
            if (_moveObjects.Count > 0)
            {
                foreach (PVPRuleMoveObject moveObject in _moveObjects.ToArray)
                {
                    moveObject.update(dt);
                    if (moveObject.deleteLater)
                    {
                        moveObject.stop();
                    }
                }
                _moveObjects.RemoveAll(x => x.deleteLater);
            }

            if (_moveObjects.Count == 0 && _prepareMoveObjects.Count > 0)
            {
                DailyPVPRulePrepareMoveObject prepareObject = _prepareMoveObjects[0];
                PVPRuleMoveObject nextMoveObject = new PVPRuleMoveObject();
                nextMoveObject.baseNode = this.baseNode;
                nextMoveObject.direction = prepareObject.direction;
                nextMoveObject.start(prepareObject.data);
                _moveObjects.Add(nextMoveObject);
                prepareObject.deleteLater = true;
                _prepareMoveObjects.RemoveAll(x => x.deleteLater);
            }
        }

        public override void stopGame()
        {
            _scoreList.Add(statMgr.statScoreInt);
            statMgr.SetStatData("scoreList", _scoreList);
            base.stopGame();
        }

        public override void stop()
        {
            noticeCenter.RemoveRegister(PrepareStopGameNotification, this);
            base.stop();
        }

        /// <summary>
        /// Takes the last remaining segment and sets the enemy to its nextScore. If that score
        /// beats the player's, a Right move is queued. The show object always gets the enemy data,
        /// and the current segment is cleared so later updates no longer change the score.
        /// </summary>
        public void prepareStopGame()
        {
            if (_enemyScoreList.Count > 0)
            {
                _currentScoreObject = _enemyScoreList[_enemyScoreList.Count - 1];
                _enemyScoreList.Clear();
            }
            if (_currentScoreObject != null)
            {
                _enemyBattleData.Score = _currentScoreObject.getScore(1);
            }

            if (_enemyBattleData.Score > statMgr.statScoreInt)
            {
                addPrepareMoveObject(DailyPVPRuleMoveObjectDirection.Right);
            }

            if (_showObject != null)
            {
                _showObject.update(0, _enemyBattleData);
            }

            _currentScoreObject = null;
        }

        /// <summary>
        /// While a move is running, that move is turned to the new direction instead of a new one
        /// being queued. Otherwise the pending list is replaced, so it never holds more than one
        /// entry.
        /// </summary>
        private void addPrepareMoveObject(DailyPVPRuleMoveObjectDirection direction)
        {
            if (_moveObjects.Count > 0)
            {
                foreach (PVPRuleMoveObject moveObject in _moveObjects)
                {
                    moveObject.direction = direction;
                }
            }
            else
            {
                _prepareMoveObjects.Clear();
                _prepareMoveObjects.Add(new DailyPVPRulePrepareMoveObject(direction, _enemyBattleData));
            }
        }
    }
}
