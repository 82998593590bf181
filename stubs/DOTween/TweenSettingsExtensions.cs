// Stands in for DOTween (DG.Tweening): the settings and sequence-building extension methods the
// game calls (SetTarget, SetEase, SetLoops, SetDelay, SetUpdate, OnStart/OnUpdate/OnComplete,
// Append, Join, AppendInterval, AppendCallback, PrependInterval). Own code.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetTarget<T>(this T t, object target) where T : Tween {
			t.target = target;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = ease;
			t.customEase = null;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween {
			t.ease = ease;
			t.customEase = null;
			t.overshootOrAmplitude = overshoot;
			return t;
		}

		public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween {
			t.customEase = customEase;
			return t;
		}

		// -1 loops for ever; 0 plays once.
		public static T SetLoops<T>(this T t, int loops) where T : Tween {
			t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
			t.loopType = loopType;
			return t.SetLoops(loops);
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween {
			t.delay = delay;
			return t;
		}

		// true: the tween runs on unscaled time, so Time.timeScale does not slow it.
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween {
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween {
			t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween {
			t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t) {
			s.Insert(s.duration, t);
			return s;
		}

		// Starts together with the tween added last.
		public static Sequence Join(this Sequence s, Tween t) {
			s.Insert(s.LastInsert, t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval) {
			s.duration += interval;
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) {
			s.InsertCallback(s.duration, callback);
			return s;
		}

		public static Sequence PrependInterval(this Sequence s, float interval) {
			s.ShiftItems(interval);
			return s;
		}
	}
}
