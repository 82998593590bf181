// Stands in for the UTNotifications asset (local and push notifications): there is no device
// here. It keeps the scheduled local notifications and cancels them on request. Initialize
// registers with a push service, which issues a registration id for this run: it arrives through
// OnSendRegistrationId on the main thread in the next frame, from a hidden DontDestroyOnLoad
// MonoBehaviour, as the asset's own callbacks do. Nothing is shown or received.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public readonly int id;
    }

    // Stand-in only: a notification kept by ScheduleNotification.
    public class ScheduledNotification
    {
        public int id;
        public string title;
        public string text;
        public DateTime triggerTime;
    }

    public sealed class Manager
    {
        public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
        public delegate void OnNotificationClickedHandler(ReceivedNotification notification);
        public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);

        private static readonly Manager _instance = new Manager();

        private readonly List<ScheduledNotification> _scheduled = new List<ScheduledNotification>();
        private readonly string _registrationId = Guid.NewGuid().ToString("N");
        private bool _enabled = true;

        public static Manager Instance
        {
            get { return _instance; }
        }

        public event OnSendRegistrationIdHandler OnSendRegistrationId;
        public event OnNotificationClickedHandler OnNotificationClicked;
        public event OnNotificationsReceivedHandler OnNotificationsReceived;

        // Stand-in only: what is scheduled now, for a test to read.
        public IList<ScheduledNotification> ScheduledNotifications
        {
            get { return _scheduled.AsReadOnly(); }
        }

        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            NotificationCallbacks.Deliver(() =>
            {
                if (OnSendRegistrationId != null)
                {
                    OnSendRegistrationId("FCM", _registrationId);
                }
            });
            return true;
        }

        public bool NotificationsAllowed()
        {
            return _enabled;
        }

        // Disabling drops what is scheduled.
        public void SetNotificationsEnabled(bool enabled)
        {
            _enabled = enabled;
            if (!enabled)
            {
                _scheduled.Clear();
            }
        }

        // A notification with the id of one already scheduled replaces it.
        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1, ICollection buttons = null)
        {
            if (!_enabled)
            {
                return;
            }
            CancelNotification(id);
            _scheduled.Add(new ScheduledNotification
            {
                id = id,
                title = title,
                text = text,
                triggerTime = DateTime.UtcNow.AddSeconds(triggerInSeconds)
            });
        }

        public void CancelNotification(int id)
        {
            _scheduled.RemoveAll(notification => notification.id == id);
        }

        public void CancelAllNotifications()
        {
            _scheduled.Clear();
        }
    }

    // The hidden object whose Update runs the asset's callbacks a frame after the call.
    internal sealed class NotificationCallbacks : MonoBehaviour
    {
        private static NotificationCallbacks _instance;
        private static readonly Queue<Action> _pending = new Queue<Action>();

        internal static void Deliver(Action callback)
        {
            if (_instance == null)
            {
                var go = new GameObject("UTNotificationsManager");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<NotificationCallbacks>();
            }
            _pending.Enqueue(callback);
        }

        private void Update()
        {
            int count = _pending.Count;
            for (int i = 0; i < count; i++)
            {
                _pending.Dequeue()();
            }
        }
    }
}
