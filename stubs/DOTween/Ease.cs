// Stands in for DOTween (DG.Tweening): the Ease values the game names and the curves behind them.
// Own code: the usual sine, power, exponential and back curves over a progress from 0 to 1.
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		InSine,
		OutSine,
		InOutSine,
		OutQuad,
		InCubic,
		OutQuart,
		InExpo,
		InBack,
		OutBack
	}

	static class EaseManager
	{
		// Eased progress of a tween at a time within one loop of the given duration.
		internal static float Evaluate(Tween t, float time, float duration) {
			if (duration <= 0) {
				return 1;
			}
			if (t.customEase != null) {
				return t.customEase(time, duration, t.overshootOrAmplitude, 0);
			}
			float p = time / duration;
			switch (t.ease) {
			case Ease.InSine:
				return 1 - (float)Math.Cos(p * Math.PI / 2);
			case Ease.OutSine:
				return (float)Math.Sin(p * Math.PI / 2);
			case Ease.InOutSine:
				return (float)(1 - Math.Cos(p * Math.PI)) / 2;
			case Ease.OutQuad:
				return 1 - (1 - p) * (1 - p);
			case Ease.InCubic:
				return p * p * p;
			case Ease.OutQuart:
				return 1 - (1 - p) * (1 - p) * (1 - p) * (1 - p);
			case Ease.InExpo:
				return p <= 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));
			case Ease.InBack: {
				float s = t.overshootOrAmplitude;
				return p * p * ((s + 1) * p - s);
			}
			case Ease.OutBack: {
				float s = t.overshootOrAmplitude;
				float q = p - 1;
				return q * q * ((s + 1) * q + s) + 1;
			}
			default:
				return p;
			}
		}
	}
}
