// Stands in for FairyGUI's Timers: callbacks run after an interval, a number of times or for
// ever, or every frame. They are driven by the engine's frame loop from a hidden MonoBehaviour on
// a DontDestroyOnLoad GameObject that the stand-in creates for itself, on unscaled time.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void TimerCallback(object param);

	public class Timers
	{
		class Item
		{
			public float interval;
			public int repeat;
			public TimerCallback callback;
			public object param;
			public float elapsed;
			public bool deleted;
		}

		internal class Engine : MonoBehaviour
		{
			void Update()
			{
				inst.Update(Time.unscaledDeltaTime);
			}
		}

		static Timers _inst;
		static Engine _engine;

		readonly List<Item> _items = new List<Item>();

		public static Timers inst
		{
			get
			{
				if (_inst == null)
					_inst = new Timers();
				if (_engine == null)
				{
					GameObject go = new GameObject("[FairyGUI.Timers]");
					go.hideFlags = HideFlags.HideInHierarchy;
					Object.DontDestroyOnLoad(go);
					_engine = go.AddComponent<Engine>();
				}
				return _inst;
			}
		}

		public void Add(float interval, int repeat, TimerCallback callback)
		{
			Add(interval, repeat, callback, null);
		}

		/// <summary>
		/// callback runs each time interval seconds have passed, repeat times (0 or less: until
		/// removed). Adding a callback that is already there sets it up anew.
		/// </summary>
		public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
		{
			Item item = Find(callback);
			if (item == null)
			{
				item = new Item();
				item.callback = callback;
				_items.Add(item);
			}
			item.interval = interval;
			item.repeat = repeat;
			item.param = callbackParam;
			item.elapsed = 0;
		}

		public void AddUpdate(TimerCallback callback)
		{
			Add(0, 0, callback, null);
		}

		public void Remove(TimerCallback callback)
		{
			Item item = Find(callback);
			if (item != null)
			{
				item.deleted = true;
				_items.Remove(item);
			}
		}

		Item Find(TimerCallback callback)
		{
			return _items.Find(i => i.callback == callback);
		}

		internal void Update(float deltaTime)
		{
			foreach (Item item in _items.ToArray())
			{
				if (item.deleted)
					continue;
				item.elapsed += deltaTime;
				if (item.elapsed < item.interval)
					continue;
				item.elapsed -= item.interval;
				if (item.elapsed > item.interval)
					item.elapsed = item.interval;
				if (item.repeat > 0)
				{
					item.repeat--;
					if (item.repeat == 0)
						Remove(item.callback);
				}
				item.callback(item.param);
			}
		}
	}
}
