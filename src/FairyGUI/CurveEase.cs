/*
 * Evaluates a cubic Bezier easing curve running from (0,0) to (1,1), with the two control points
 * given by the caller. SetCurve samples the curve at t = 0.1 to 0.9 by forward differencing and
 * stores the nine points in curves. GetCurvePercent then interpolates linearly between
 * neighbouring samples. EaseFunction adapts the lookup to DOTween's ease-callback signature.
 */
using UnityEngine;

namespace FairyGUI
{
	public struct CurveEase{
		/// <summary>
		/// Holds nine x,y pairs. Only the four-argument constructor allocates the array; a default
		/// struct leaves it null.
		/// </summary>
		private float[] curves;
		/// <summary>
		/// Sets the loop bound to 18, so the loops stop after index 16 and touch exactly nine
		/// pairs.
		/// </summary>
		private const int BEZIER_SIZE = 19;
		
		public CurveEase(float cx1, float cy1, float cx2, float cy2){
			this.curves = new float[18];
			SetCurve (cx1, cy1, cx2, cy2);
		}

		public float EaseFunction(float time, float duration, float overshootOrAmplitude, float period)
		{
			// Overshoot and period are ignored; progress is only elapsed time over duration.
			return this.GetCurvePercent (time / duration);
		}
		
		public void SetCurve(float cx1, float cy1, float cx2, float cy2){
			// Forward-difference terms for a step of 0.1: 0.03 is 3·0.1² and 0.006 is 6·0.1³.
			float ax = (-cx1 * 2f + cx2) * 0.03f;
			float ay = (-cy1 * 2f + cy2) * 0.03f;
			float bx = ((cx1 - cx2) * 3f + 1f) * 0.006f;
			float by = ((cy1 - cy2) * 3f + 1f) * 0.006f;
			
			float nax = ax * 2f + bx;
			float nay = ay * 2f + by;
			
			// First difference, which lands the first stored sample at t = 0.1.
			float nx = cx1 * 0.3f + ax + bx * 0.16666667f;
			float ny = cy1 * 0.3f + ay + by * 0.16666667f;
			
			float[] f = this.curves;
			int start = 0, end = start + BEZIER_SIZE - 1;
			float x = nx, y = ny;
			for (int i=start;i<end;i+=2)
			{
				f[i] = x;
				f[i + 1] = y;
				nx += nax;
				ny += nay;
				nax += bx;
				nay += by;
				// The point is advanced after storing, so index 0 holds t = 0.1 and the last pair
				// holds t = 0.9.
				x += nx;
				y += ny;
			}
			
		}
		
		public float GetCurvePercent (float percent)
		{
			percent = Mathf.Clamp01 (percent);
			float[] curves = this.curves;
			float dfx = 0f;
			int i = 0;
			int start=i;
			int end = start + BEZIER_SIZE - 1;
			for (; i < end; i += 2)
			{
				dfx = curves[i];
				// Finds the first sample whose x reaches percent; the search assumes the x values
				// rise.
				if (dfx >= percent)
				{
					float prevX, prevY;
					if (i == start)
					{
						prevX = 0f;
						prevY = 0f;
					}
					else
					{
						prevX = curves[i-2];
						prevY = curves[i-1];
					}
					// Interpolates on y. With previous point (0,0), sample (0.1, 0.04) and percent
					// 0.05, this gives 0.04 · 0.05 / 0.1 = 0.02.
					return prevY + (curves[i + 1] - prevY) * (percent - prevX) / (dfx - prevX);
				}
			}
			
			// Past the last sample, interpolation runs from it to the end point (1,1).
			float prey = curves[i - 1];
			return prey + (1f - prey) * (percent - dfx) / (1f - dfx);
		}
	}
}
