// Stands in for DOTween (DG.Tweening): the control and query extension methods the game calls
// (Play, Pause, Kill, Duration, Loops, CompletedLoops, IsComplete). Own code.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween {
			if (t.active) {
				t.isPlaying = true;
			}
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween {
			t.isPlaying = false;
			return t;
		}

		// With complete set, the tween jumps to its end (no inner callbacks) and calls OnComplete
		// before it goes. A tween inside a Sequence is killed with its Sequence only.
		public static void Kill(this Tween t, bool complete = false) {
			if (!t.active || t.isSequenced) {
				return;
			}
			bool callComplete = complete && !t.isComplete && t.loops >= 0;
			if (callComplete) {
				t.Goto(t.FullDuration, false);
			}
			t.Deactivate();
			if (callComplete) {
				t.isComplete = true;
				if (t.onComplete != null) {
					t.onComplete();
				}
			}
		}

		public static float Duration(this Tween t, bool includeLoops = true) {
			return includeLoops ? t.FullDuration : t.duration;
		}

		public static int Loops(this Tween t) {
			return t.loops;
		}

		public static int CompletedLoops(this Tween t) {
			if (t.duration <= 0) {
				return t.reachedEnd ? t.loops : 0;
			}
			int done = (int)(t.elapsed / t.duration);
			return t.loops >= 0 && done > t.loops ? t.loops : done;
		}

		public static bool IsComplete(this Tween t) {
			return t.isComplete;
		}
	}
}
