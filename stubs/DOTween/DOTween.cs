// Stands in for DOTween (DG.Tweening): the static DOTween class (Init, Sequence, To, Kill and the
// tween queries), its init settings and the hidden per-frame updater. Own code written from the
// game's calls. Tweens play from the frame after they are made unless paused; the updater is a
// MonoBehaviour on a DontDestroyOnLoad GameObject made on first use, and gives each tween
// Time.deltaTime, or Time.unscaledDeltaTime after SetUpdate(true).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public static class DOTween
	{
		static readonly List<Tween> _tweens = new List<Tween>();
		static DOTweenComponent _component;
		// Safe mode: a tween that throws (its target gone) is killed and the others play on.
		static bool _useSafeMode = true;

		sealed class InitSettings : IDOTweenInit
		{
			// The lists grow as needed, so capacities are only a hint.
			public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) {
				_tweens.Capacity = System.Math.Max(_tweens.Capacity, tweenersCapacity + sequencesCapacity);
				return this;
			}
		}

		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) {
			if (useSafeMode.HasValue) {
				_useSafeMode = useSafeMode.Value;
			}
			EnsureComponent();
			return new InitSettings();
		}

		static void EnsureComponent() {
			if (_component == null) {
				var go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				_component = go.AddComponent<DOTweenComponent>();
			}
		}

		static T Add<T>(T t) where T : Tween {
			EnsureComponent();
			_tweens.Add(t);
			return t;
		}

		public static Sequence Sequence() {
			return Add(new Sequence());
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
			float start = 0;
			return Add(new Tweener(duration, () => start = getter(), p => setter(start + (endValue - start) * p)));
		}

		public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration) {
			double start = 0;
			return Add(new Tweener(duration, () => start = getter(), p => setter(start + (endValue - start) * p)));
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) {
			int start = 0;
			return Add(new Tweener(duration, () => start = getter(), p => setter((int)System.Math.Round(start + (endValue - start) * (double)p))));
		}

		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) {
			Vector2 start = default(Vector2);
			return Add(new Tweener(duration, () => start = getter(), p => setter(start + (endValue - start) * p)));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
			Vector3 start = default(Vector3);
			return Add(new Tweener(duration, () => start = getter(), p => setter(start + (endValue - start) * p)));
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
			Color start = default(Color);
			return Add(new Tweener(duration, () => start = getter(), p => setter(start + (endValue - start) * p)));
		}

		// Tweens inside a Sequence are driven by it and are not listed here.
		static IEnumerable<Tween> Alive() {
			foreach (var t in _tweens) {
				if (t.active && !t.isSequenced) {
					yield return t;
				}
			}
		}

		public static int Kill(object targetOrId, bool complete = false) {
			var list = new List<Tween>();
			foreach (var t in Alive()) {
				if (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)) {
					list.Add(t);
				}
			}
			foreach (var t in list) {
				t.Kill(complete);
			}
			return list.Count;
		}

		public static List<Tween> TweensByTarget(object target, bool playingOnly = false) {
			var list = new List<Tween>();
			foreach (var t in Alive()) {
				if (Equals(t.target, target) && (!playingOnly || t.isPlaying)) {
					list.Add(t);
				}
			}
			return list.Count > 0 ? list : null;
		}

		public static List<Tween> PlayingTweens() {
			var list = new List<Tween>();
			foreach (var t in Alive()) {
				if (t.isPlaying) {
					list.Add(t);
				}
			}
			return list.Count > 0 ? list : null;
		}

		public static List<Tween> PausedTweens() {
			var list = new List<Tween>();
			foreach (var t in Alive()) {
				if (!t.isPlaying && !t.isComplete) {
					list.Add(t);
				}
			}
			return list.Count > 0 ? list : null;
		}

		public static int TotalPlayingTweens() {
			int count = 0;
			foreach (var t in Alive()) {
				if (t.isPlaying) {
					count++;
				}
			}
			return count;
		}

		// One frame: tweens made during it (in callbacks) start on the next one.
		internal static void Update(float deltaTime, float unscaledDeltaTime) {
			var list = _tweens.ToArray();
			foreach (var t in list) {
				if (!t.active || !t.isPlaying || t.isSequenced) {
					continue;
				}
				if (!_useSafeMode) {
					t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
					continue;
				}
				try {
					t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
				}
				catch (System.Exception e) {
					t.Deactivate();
					Debug.LogWarning("DOTween safe mode killed a tween that threw: " + e);
				}
			}
			_tweens.RemoveAll(t => !t.active || t.isSequenced);
		}
	}

	sealed class DOTweenComponent : MonoBehaviour
	{
		void Update() {
			DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
		}
	}
}
