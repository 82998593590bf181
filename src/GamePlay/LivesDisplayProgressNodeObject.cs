/*
 * Animates a FairyGUI progress bar by feeding it queued UnitBloodProgressObject steps. Each
 * update, every started entry adds speed × dt of its remaining percentage to the bar, or all that
 * is left once its duration runs out. The bar value is then clamped between startPercentage and
 * startPercentage plus totalPercentage.
 */
using FairyGUI;
using UnityEngine;

namespace GamePlay {
	public class LivesDisplayProgressNodeObject {
		public GProgressBar bar;
		private ExtendList<UnitBloodProgressObject> objs;
		public float startPercentage;
		public float totalPercentage;

		public LivesDisplayProgressNodeObject() {
			objs = new ExtendList<UnitBloodProgressObject>();
		}

		public void update(float dt) {
			if (objs.Count == 0) return;
			var _list = objs;
			var _bar = bar;
			float addedPercentage = 0f;
			var anyExpired = false;
			foreach (UnitBloodProgressObject entry in _list.ToArray) {
				if (!entry.start) continue;
				var duration = entry.duration;
				if (duration <= dt) {
					addedPercentage += entry.percentage;
					entry.duration = 0f;
					anyExpired = true;
				} else {
					// With 10 percent left, speed 5, duration 2 and dt 0.5, the bar gains 2.5, and
					// the entry keeps 7.5 with 1.5 seconds left.
					var deltaPercent = entry.speed * dt;
					addedPercentage += deltaPercent;
					entry.duration = duration - dt;
					entry.percentage -= deltaPercent;
				}
			}

			if (anyExpired) {
				// Entries whose time ran out this frame have no duration left and are removed, so
				// nothing is applied twice.
				_list.RemoveAll((x) => {
					return x.duration <= 0f;
				});
			}
			
			float _percentage = ObjectConvert.toFloat(_bar.value) + addedPercentage;
			_bar.value = Mathf.Clamp(_percentage, startPercentage, totalPercentage + startPercentage);
		}

		public void add(UnitBloodProgressObject obj) {
			objs.Add(obj);
		}

		public void clear() {
			objs.Clear();
		}
	}
}
