// Stands in for the FairyGUI event system (EventDispatcher, EventListener, EventContext, InputEvent):
// listeners keyed by event type, fired by the stand-in's objects. EventListener.Call() on a touch
// event (onClick, onTouchBegin, onTouchEnd) stands in for touch input: it reaches the object only
// when it and its ancestors are visible, touchable and on stage, runs the capture listeners from
// the top ancestor down, then the listeners from the object up, until StopPropagation.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void EventCallback0();
	public delegate void EventCallback1(EventContext context);

	public class EventDispatcher
	{
		Dictionary<string, EventListener> _listeners;

		internal EventListener GetEventListener(string type)
		{
			if (_listeners == null)
				_listeners = new Dictionary<string, EventListener>();
			EventListener listener;
			if (!_listeners.TryGetValue(type, out listener))
			{
				listener = new EventListener(this, type);
				_listeners[type] = listener;
			}
			return listener;
		}

		internal EventListener FindEventListener(string type)
		{
			EventListener listener = null;
			if (_listeners != null)
				_listeners.TryGetValue(type, out listener);
			return listener;
		}

		internal void DispatchEvent(string type, object data)
		{
			EventListener listener = FindEventListener(type);
			if (listener != null)
				listener.Call(data);
		}
	}

	public class InputEvent
	{
		public Vector2 position { get; internal set; }
		public KeyCode keyCode { get; internal set; }
		public int touchId { get; internal set; }
	}

	public class EventContext
	{
		internal bool _stopsPropagation;

		public EventDispatcher sender { get; internal set; }
		public object data { get; internal set; }
		public InputEvent inputEvent { get; internal set; }

		public void StopPropagation()
		{
			_stopsPropagation = true;
		}
	}

	public class EventListener
	{
		readonly EventDispatcher _owner;
		readonly string _type;
		readonly List<Delegate> _callbacks = new List<Delegate>();
		readonly List<Delegate> _captures = new List<Delegate>();

		internal EventListener(EventDispatcher owner, string type)
		{
			_owner = owner;
			_type = type;
		}

		// The same callback is held once.
		public void Add(EventCallback1 callback)
		{
			_callbacks.Remove(callback);
			_callbacks.Add(callback);
		}

		public void Add(EventCallback0 callback)
		{
			_callbacks.Remove(callback);
			_callbacks.Add(callback);
		}

		public void Remove(EventCallback1 callback)
		{
			_callbacks.Remove(callback);
		}

		public void Remove(EventCallback0 callback)
		{
			_callbacks.Remove(callback);
		}

		public void AddCapture(EventCallback1 callback)
		{
			_captures.Remove(callback);
			_captures.Add(callback);
		}

		public void Set(EventCallback1 callback)
		{
			Clear();
			Add(callback);
		}

		public void Set(EventCallback0 callback)
		{
			Clear();
			Add(callback);
		}

		public void Clear()
		{
			_callbacks.Clear();
			_captures.Clear();
		}

		public bool Call()
		{
			return Call(null);
		}

		/// <summary>
		/// Fires the event. A touch event is delivered as a tap (see the file comment) and returns
		/// false when the object cannot be reached by a tap; any other event calls its listeners
		/// directly and returns true.
		/// </summary>
		public bool Call(object data)
		{
			GObject target = _owner as GObject;
			if (target != null && IsTouchEvent(_type))
				return Tap(target, data);

			EventContext context = NewContext(data, target);
			context.sender = _owner;
			Invoke(_callbacks, context);
			return true;
		}

		static bool IsTouchEvent(string type)
		{
			return type == "onClick" || type == "onTouchBegin" || type == "onTouchEnd";
		}

		EventContext NewContext(object data, GObject target)
		{
			EventContext context = new EventContext();
			context.data = data;
			context.inputEvent = new InputEvent();
			if (target != null)
				context.inputEvent.position = target.LocalToGlobal(new Vector2(target.width / 2, target.height / 2));
			return context;
		}

		bool Tap(GObject target, object data)
		{
			List<GObject> chain = new List<GObject>();
			for (GObject obj = target; obj != null; obj = obj.parent)
			{
				if (!obj.visible || !obj.touchable)
					return false;
				chain.Add(obj);
			}
			if (!target.onStage)
				return false;

			EventContext context = NewContext(data, target);
			for (int i = chain.Count - 1; i >= 0 && !context._stopsPropagation; i--)
			{
				EventListener listener = chain[i].FindEventListener(_type);
				if (listener == null || listener._captures.Count == 0)
					continue;
				context.sender = chain[i];
				Invoke(listener._captures, context);
			}
			for (int i = 0; i < chain.Count && !context._stopsPropagation; i++)
			{
				EventListener listener = chain[i].FindEventListener(_type);
				if (listener == null || listener._callbacks.Count == 0)
					continue;
				context.sender = chain[i];
				Invoke(listener._callbacks, context);
			}
			return true;
		}

		static void Invoke(List<Delegate> callbacks, EventContext context)
		{
			if (callbacks.Count == 0)
				return;
			Delegate[] snapshot = callbacks.ToArray();
			foreach (Delegate callback in snapshot)
			{
				EventCallback1 callback1 = callback as EventCallback1;
				if (callback1 != null)
					callback1(context);
				else
					((EventCallback0)callback)();
			}
		}
	}
}
