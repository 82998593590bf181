/*
 * Locks the boss's horizontal facing to a configured left or right. The two-argument X-scale
 * update replaces any requested rate with -1 for left or 1 for right. Setting the direction
 * immediately re-applies the current facing sign.
 */
using UnityEngine;

namespace GamePlay {
	public partial class Boss {
		public virtual string fixDirection {
			get {
				return _fixDirection;
			}
			set {
				_fixDirection = value;
				// A null direction leaves facing free, so nothing is re-applied; otherwise the
				// current sign of scaleX (for example -2.5 gives -1) is pushed back through
				// updateScaleX so the lock takes effect at once.
				if(_fixDirection != null) {
					var scaleX = this.scaleX;
					updateScaleX(scaleX / Mathf.Abs(scaleX));
				}
			}
		}
		private string _fixDirection;
		
		public override void updateScaleX(float scaleRate, CCNode node) {
			// Any direction other than left or right, including null, passes the caller's rate
			// through unchanged.
			var fixDirection = this.fixDirection;
			if(StringConvert.equals(fixDirection, Lowercase.Left)) {
				scaleRate = -1f;
			} else if(StringConvert.equals(fixDirection, Lowercase.Right)) {
				scaleRate = 1f;
			}
			base.updateScaleX(scaleRate, node);
		}
		public override void updateScaleX(float scaleRate) {
			base.updateScaleX(scaleRate);
		}
		public override void updateScaleY(float scaleRate) {
			base.updateScaleY(scaleRate);
		}
	}
}
