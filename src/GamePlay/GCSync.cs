/*
 * Holds shared notification and button-type name strings, three listener delegates and a paused
 * flag for other code to set and read. OnInit does nothing.
 */
using UnityEngine;
namespace GamePlay
{
    public sealed class GCSync : SingletonData<GCSync>
    {
        /// <summary>
        /// These are public static and not readonly, so any code can reassign them.
        /// </summary>
        public static string GCSyncConnectNotification = "GCSyncConnectNotification";
        public static string GCSyncDisconnectNotification = "GCSyncDisconnectNotification";
        public static string GCSyncButtonTouchNotification = "GCSyncButtonTouchNotification";
        public static string GCSyncButtonTypeLeftTrigger = "ButtonTypeLeftTrigger";
        public static string GCSyncButtonTypeRightTrigger = "ButtonTypeRightTrigger";
        public static string GCSyncButtonTypeLeftShoulder = "ButtonTypeLeftShoulder";
        public static string GCSyncButtonTypeRightShoulder = "ButtonTypeRightShoulder";
        public static string GCSyncButtonTypeA = "ButtonTypeA";
        public static string GCSyncButtonTypeB = "ButtonTypeB";
        public static string GCSyncButtonTypeX = "ButtonTypeX";
        public static string GCSyncButtonTypeY = "ButtonTypeY";

        private bool _paused = false;

        public GCSyncMoveDelegate moveListener;
        public GCSyncTouchDelegate touchListener;
        public GCSyncPauseDelegate pauseListener;
        public bool paused { get { return _paused; } set { _paused = value; } }

        /// <summary>
        /// No setup is needed, since all state is set by field initializers or by callers.
        /// </summary>
        protected override void OnInit()
        {
        }
    }
}
