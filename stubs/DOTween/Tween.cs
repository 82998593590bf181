// Stands in for DOTween (DG.Tweening): the tween classes Tween, Tweener and Sequence, their callback
// and ease delegates and LoopType. Own code written from the game's calls. A tween plays on the
// time given by DOTween's per-frame update (see DOTween.cs): an optional delay, then its loops;
// a Sequence moves a playhead over its callbacks and nested tweens, which start from the values
// they find when the playhead first reaches them.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public abstract class Tween
	{
		public object target;
		public object id;

		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal float delay;
		internal Ease ease;
		internal EaseFunction customEase;
		internal float overshootOrAmplitude = 1.70158f;
		internal bool isIndependentUpdate;
		internal TweenCallback onStart;
		internal TweenCallback onUpdate;
		internal TweenCallback onComplete;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool isSequenced;
		internal bool startupDone;
		internal bool reachedEnd;
		internal float delayElapsed;
		// Time played after the delay, loops included.
		internal float elapsed;

		internal float FullDuration {
			get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
		}

		internal abstract void Startup();

		// Shows the tween at a playhead within one loop (0..duration).
		internal abstract void ApplyPlayhead(float playhead, bool fire);

		// Puts the tween back at its start when a Restart loop begins again.
		internal virtual void Rewind() {
		}

		internal virtual void Deactivate() {
			active = false;
		}

		int LoopIndex(float time) {
			if (duration <= 0) {
				return 0;
			}
			if (loops > 0 && time >= FullDuration) {
				return loops - 1;
			}
			return (int)(time / duration);
		}

		float Playhead(int loop, float local) {
			return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local;
		}

		// Moves to a time after the delay (loops included), playing the loops in between. With fire
		// unset no callback is called, as when a tween is completed or rewound at once.
		internal void Goto(float to, bool fire) {
			if (!startupDone) {
				startupDone = true;
				Startup();
				if (fire && onStart != null) {
					onStart();
				}
			}
			float full = FullDuration;
			if (to > full) {
				to = full;
			}
			if (to < 0) {
				to = 0;
			}
			int fromLoop = LoopIndex(elapsed);
			int toLoop = LoopIndex(to);
			if (to >= elapsed) {
				while (fromLoop < toLoop) {
					ApplyPlayhead(Playhead(fromLoop, duration), fire);
					if (!active) {
						return;
					}
					fromLoop++;
					if (loopType == LoopType.Restart) {
						Rewind();
					}
				}
			}
			elapsed = to;
			ApplyPlayhead(Playhead(toLoop, Math.Max(0, to - toLoop * duration)), fire);
			if (!active) {
				return;
			}
			if (fire && onUpdate != null) {
				onUpdate();
			}
			if (to < full) {
				reachedEnd = false;
			}
			else if (!reachedEnd) {
				reachedEnd = true;
				if (fire && onComplete != null) {
					onComplete();
				}
			}
		}

		// One step of a tween that is not inside a Sequence.
		internal void Update(float deltaTime) {
			if (delayElapsed < delay) {
				delayElapsed += deltaTime;
				if (delayElapsed < delay) {
					return;
				}
				deltaTime = delayElapsed - delay;
			}
			Goto(elapsed + deltaTime, true);
			if (active && reachedEnd) {
				isComplete = true;
				isPlaying = false;
				Deactivate();
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Action _startup;
		readonly Action<float> _apply;

		// startup reads the start value; apply sets the value for an eased progress (0 = start,
		// 1 = end, beyond for overshooting eases).
		internal Tweener(float duration, Action startup, Action<float> apply) {
			this.duration = duration;
			ease = Ease.OutQuad;
			_startup = startup;
			_apply = apply;
		}

		internal override void Startup() {
			_startup();
		}

		internal override void ApplyPlayhead(float playhead, bool fire) {
			_apply(EaseManager.Evaluate(this, playhead, duration));
		}
	}

	public sealed class Sequence : Tween
	{
		struct Item
		{
			public float start;
			public Tween tween;
			public TweenCallback callback;
		}

		readonly List<Item> _items = new List<Item>();
		float _lastInsert;
		// Where the playhead was last shown; below 0 before the first step of a loop, so
		// callbacks placed at 0 are called.
		float _lastPlayhead = -1;

		internal Sequence() {
			ease = Ease.Linear;
		}

		static float Span(Tween t) {
			return t.delay + (t.loops < 0 ? t.duration : t.FullDuration);
		}

		internal void Insert(float start, Tween t) {
			t.isSequenced = true;
			if (t.loops < 0) {
				t.loops = 1;
			}
			_items.Add(new Item { start = start, tween = t });
			_lastInsert = start;
			duration = Math.Max(duration, start + Span(t));
		}

		internal void InsertCallback(float start, TweenCallback callback) {
			_items.Add(new Item { start = start, callback = callback });
			duration = Math.Max(duration, start);
		}

		internal float LastInsert {
			get { return _lastInsert; }
		}

		internal void ShiftItems(float interval) {
			for (int i = 0; i < _items.Count; i++) {
				var item = _items[i];
				item.start += interval;
				_items[i] = item;
			}
			_lastInsert += interval;
			duration += interval;
		}

		internal override void Startup() {
		}

		internal override void Deactivate() {
			active = false;
			foreach (var item in _items) {
				if (item.tween != null) {
					item.tween.Deactivate();
				}
			}
		}

		internal override void Rewind() {
			for (int i = _items.Count - 1; i >= 0; i--) {
				var t = _items[i].tween;
				if (t != null && t.startupDone) {
					t.Goto(0, false);
				}
			}
			_lastPlayhead = -1;
		}

		internal override void ApplyPlayhead(float playhead, bool fire) {
			float to = duration > 0 ? EaseManager.Evaluate(this, playhead, duration) * duration : playhead;
			float from = _lastPlayhead;
			_lastPlayhead = to;
			if (to >= from) {
				for (int i = 0; i < _items.Count && active; i++) {
					var item = _items[i];
					if (item.callback != null) {
						if (fire && from < item.start && item.start <= to) {
							item.callback();
						}
						continue;
					}
					var t = item.tween;
					if (to < item.start || from >= item.start + Span(t)) {
						continue;
					}
					// Past its span by the sequence's own sums, a tween is at its end, whatever the
					// rounding of to - start (so a tween ending with the sequence completes).
					float local = to >= item.start + Span(t) ? float.PositiveInfinity : to - item.start - t.delay;
					if (local >= 0) {
						t.Goto(local, fire);
					}
					else if (t.startupDone) {
						t.Goto(0, fire);
					}
				}
			}
			else {
				for (int i = _items.Count - 1; i >= 0 && active; i--) {
					var item = _items[i];
					if (item.callback != null) {
						if (fire && to <= item.start && item.start < from) {
							item.callback();
						}
						continue;
					}
					var t = item.tween;
					if (from <= item.start || to > item.start + Span(t) || !t.startupDone) {
						continue;
					}
					t.Goto(to - item.start - t.delay, fire);
				}
			}
		}
	}
}
