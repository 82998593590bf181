/*
 * Ends the battle by force with the default stop cause when TimeRulePrepareOverNotification is
 * posted after the rule has started.
 */
using UnityEngine;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;

namespace GamePlay{
    public class TimeRule : Rule
    {
        public static string TimeRulePrepareOverNotification = "TimeRulePrepareOverNotification";
        public static string TimeRuleOverNotification = "TimeRuleOverNotification";
        public static string TimeRulePauseNotification = "TimeRulePauseNotification";
        public static string TimeRuleResumeNotification = "TimeRuleResumeNotification";
        public static string TimeRuleStayNotification = "TimeRuleStayNotification";

        public TimeRule(Dictionary<string, object> parameters) : base(parameters)
        {

        }
        
        /// <summary>
        /// Registration happens here, so a notification posted before start is not handled.
        /// </summary>
        public override void start ()
        {
            base.start ();

            this.noticeCenter.Register(TimeRulePrepareOverNotification, this, delegate(NotificationMessage msg) {
                this.prepareOver(msg);
            });
        }

        /// <summary>
        /// Assumes baseNode is a BattleNode; otherwise the cast throws InvalidCastException.
        /// </summary>
        void prepareOver(NotificationMessage msg){
            BattleNode node = (BattleNode)this.baseNode;
            node.stopGameByForce(BattleStopCause.Default);
        }
    }
}
