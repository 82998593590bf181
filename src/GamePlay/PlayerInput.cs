/*
 * Notification names that SkillBox posts on the battle node's notice center for single taps and
 * for the start and end of touches on the operation node.
 */
using UnityEngine;

namespace GamePlay
{
    // 玩家输入
    public class PlayerInput
    {
        public PlayerInput()
        {
        }

        public static string SkillBoxSingleTapNotification = "SkillBoxSingleTapNotification";
        public static string SkillBoxOperationNodeTouchBeginNotification = "SkillBoxOperationNodeTouchBeginNotification";
        public static string SkillBoxOperationNodeTouchEndNotification = "SkillBoxOperationNodeTouchEndNotification";
    } // PlayerInput
} // GamePlay
