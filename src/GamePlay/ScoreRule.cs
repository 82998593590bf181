/*
 * Drives floating score displays: ScoreShowNode objects arrive through a notification, and
 * updateScore ticks them in the progress, stop and over phases, so they keep animating after the
 * battle ends. A node that reports done is stopped once and then removed.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class ScoreRule : Rule
    {
        public static string BattleSpaceAddScoreNodeNotification = "BattleSpaceAddScoreNodeNotification";
        
        private ExtendList<ScoreShowNode> _scoreNodes;
        
        public ScoreRule(Dictionary<string, object> parameters) : base(parameters)
        {
            _scoreNodes = new ExtendList<ScoreShowNode>();
        }
        
        public override void start()
        {
            base.start();
            // Other code posts a ScoreShowNode as the message's UserInfo to add it here.
            noticeCenter.Register(BattleSpaceAddScoreNodeNotification,this,(msg=>{addScoreNode(msg);}));
        }
        
        public override void progressUpdate(float dt)
        {
            base.progressUpdate(dt);
            updateScore(dt);
        }

        public override void stopUpdate(float dt)
        {
            base.stopUpdate(dt);
            updateScore(dt);
        }

        public override void overUpdate(float dt)
        {
            base.overUpdate(dt);
            updateScore(dt);
        }

        private void updateScore(float dt)
        {
            var needRemove = false;
            foreach (var node in _scoreNodes.ToArray)
            {
                // A node already done is stopped instead of updated, and gets no further update.
                if (node.isDone())
                {
                    node.stop();
                    needRemove = true;
                }
                else
                {
                    node.update(dt);
                }
            }
            if (!needRemove)
            {
                return;
            }
            // Removal runs after the loop, and only when at least one node finished.
            _scoreNodes.RemoveAll(x => x.isDone());
        }

        public override void stop()
        {
            base.stop();
        }

        private void addScoreNode(NotificationMessage msg)
        {
            _scoreNodes.Add((msg.UserInfo as ScoreShowNode));
        }
    }
 }
