namespace QuavoLin.NotificationCenter
{

    using System.Collections.Generic;
    using UnityEngine;

    public delegate void NotificationDelegate(NotificationMessage msg);

    /// <summary>
    /// Named notifications between objects that do not know each other. An observer registers a
    /// callback under a name; Post calls every callback registered under that name, in the order
    /// they were registered, with a NotificationMessage of the name, the sender and the extra data.
    /// Default serves the whole game; Battle serves the battle scene and is cleared with it.
    /// </summary>
    public class NotificationCenter
    {
        private class Observer
        {
            public string name;
            public object target;
            public NotificationDelegate callback;
            public bool removed;
        }

        private static readonly NotificationCenter _default = new NotificationCenter();
        private static readonly NotificationCenter _battle = new NotificationCenter();

        private readonly Dictionary<string, List<Observer>> _observers = new Dictionary<string, List<Observer>>();

        public static NotificationCenter Default
        {
            get { return _default; }
        }

        public static NotificationCenter Battle
        {
            get { return _battle; }
        }

        public void Register(string name, object observer, NotificationDelegate callback)
        {
            List<Observer> observers;
            if (!_observers.TryGetValue(name, out observers))
            {
                observers = new List<Observer>();
                _observers[name] = observers;
            }
            observers.Add(new Observer { name = name, target = observer, callback = callback });
        }

        /// <summary>
        /// Calls the callbacks registered under item with a message of item, sender (its Source)
        /// and data (its UserInfo). A callback removed while a post is running is not called by it
        /// any more. With log set, the post is written to the log.
        /// </summary>
        public void Post(string item, object sender = null, object data = null, bool log = false)
        {
            if (log)
            {
                Debug.Log("NotificationCenter.Post " + item);
            }
            List<Observer> observers;
            if (item == null || !_observers.TryGetValue(item, out observers) || observers.Count == 0)
            {
                return;
            }
            NotificationMessage msg = new NotificationMessage(item, sender, data);
            foreach (Observer observer in observers.ToArray())
            {
                if (!observer.removed && observer.callback != null)
                {
                    observer.callback(msg);
                }
            }
        }

        /// <summary>
        /// Drops every registration of the observer, under any name.
        /// </summary>
        public void RemoveRegister(object observer)
        {
            foreach (List<Observer> observers in _observers.Values)
            {
                observers.RemoveAll(o => remove(o, o.target == observer));
            }
        }

        /// <summary>
        /// Drops the registrations under name; a null observer means every observer, a null
        /// callback every callback of the observer.
        /// </summary>
        public void RemoveRegister(string name, object observer, NotificationDelegate callback = null)
        {
            List<Observer> observers;
            if (name == null || !_observers.TryGetValue(name, out observers))
            {
                return;
            }
            observers.RemoveAll(o => remove(o, (observer == null || o.target == observer) && (callback == null || o.callback == callback)));
        }

        public void Clear()
        {
            foreach (List<Observer> observers in _observers.Values)
            {
                foreach (Observer o in observers)
                {
                    o.removed = true;
                }
            }
            _observers.Clear();
        }

        private static bool remove(Observer o, bool match)
        {
            if (match)
            {
                o.removed = true;
            }
            return match;
        }
    }
}
