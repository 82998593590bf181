/*
 * Keeps a hero's life bar in step with life updates. Values arrive as UnitLivesDisplayObject
 * entries under the "obj" key, at start and again on resetElapsed, and refreshLives applies
 * whichever fields they carry. The private properties act only on real changes. Lives are mirrored
 * onto the unit. A maximum of at least 1 creates or refreshes the HeroProgressNodeObject bar, and
 * a lower one removes it. A counter of hide requests decides whether the bar is shown. The display
 * never finishes by itself; it lasts until stop removes the bar.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace GamePlay {
	public class HeroLivesDisplay : SkillInterval {
		public static string HeroLivesDisplayVisibleNotification = "HeroLivesDisplayVisibleNotification"; 
		
		private Dictionary<string, object> _config;
		private float _currentLives;
		private float _maxLives;
		private ProgressNodeObject _livesProgressNodeObj;
		private int _invisibleCount;
		private bool _visible;
		
		private bool _displayVisible;

		public HeroLivesDisplay() {
			
		}

		private float currentLives {
			get {
				return _currentLives;
			}
			set {
				if (_currentLives == value) return;
				_currentLives = value;
				if (unit != null) {
					unit.currentLives = _currentLives;
				}
			}
		}

		private float maxLives {
			get {
				return _maxLives;
			}
			set {
                if (_maxLives == value) return;
                _maxLives = value;
                if (unit != null) {
                    unit.maxLives = _maxLives;
                }	
                
                // A max below 1 means no bar: a max of 0 destroys the bar, and a later max of 100
                // builds it again.
                if (_maxLives >= 1f) {
                    createProgressNodeObject();
                } else {
                    removeProgressNodeObject();
                }
			}
		}

		private int invisibleCount {
			get {
				return _invisibleCount;
			}
			set {
				if (_invisibleCount == value) return;
				_invisibleCount = value;
				// The bar is shown only while hide requests do not outnumber show requests. Two
				// hides and one show leave the count at 1, so the bar stays hidden.
				displayVisible = _invisibleCount <= 0;
			}
		}

		private bool visible {
			get {
				return _visible;
			}
			set {
                // Only a real change of this flag moves the counter, so repeated
                // updateVisible(false) calls count as one hide.
                if (_visible == value) return;
                _visible = value;
                if (_visible) {
                    invisibleCount--;
                } else {
                    invisibleCount++;
                }
			}
		}

		private bool displayVisible {
			get {
				return _displayVisible;
			}
			set {
				if (_displayVisible == value) return;
				_displayVisible = value;
				if (_livesProgressNodeObj != null) {
					_livesProgressNodeObj.visible = _displayVisible;
				}
			}
		}
		
		
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_config = parameters;
			// Backing fields are set directly, so no setter logic runs before a unit is attached.
			_invisibleCount = 0;
            _displayVisible = true;
            _visible = true;
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			UnitLivesDisplayObject livesDisplay = (UnitLivesDisplayObject)DictionaryConvert.objectValue(_config, "obj", null);
			refreshLives(livesDisplay);
			// This runs even when refreshLives set no maximum, so a bar exists from the start. If
			// the maxLives setter already made the bar, this only refreshes its values.
			createProgressNodeObject();
		}

		public override void stop() {
			removeProgressNodeObject();
			base.stop();
		}

		public override bool isDone() {
			return false;
		}

		/// <summary>
		/// 刷新血条
		/// </summary>
		public override void refreshLives(UnitLivesDisplayObject obj) {
			// The maximum is applied before the change, so the clamp below uses the new maximum.
			if (obj.maxLivesExist) {
				maxLives = obj.maxLives;
			}

			if (obj.livesExist) {
				updateLives(obj.lives);
			}
			
			if (obj.changeExist) {
				float change = obj.change;
				float newLives = _currentLives + change;
				// With 80 lives, a maximum of 100 and a change of +30, the result is clamped to
				// 100. Lives set through updateLives are not clamped.
				this.currentLives = Mathf.Clamp(newLives, 0f, this.maxLives);
				updateChange(change);
			}
			
			if (obj.visibleExist) {
				// Unlike updateVisible, each entry here moves the counter, so every hide sent this
				// way needs its own show.
				if (obj.visible) {
					invisibleCount--;
				} else {
					invisibleCount++;
				}
			}

			if (obj.animatedExist && obj.animated) {
				runRecoverAction();
			}
		}

		private void updateLives(float lives) {
			currentLives = lives;
			if (_livesProgressNodeObj != null) {
				HeroProgressNodeObject progressNode = (HeroProgressNodeObject)_livesProgressNodeObj;
				progressNode.currentLives = currentLives;
			}
		}

		private void updateChange(float change) {
			if (_livesProgressNodeObj != null) {
				HeroProgressNodeObject progressNode = (HeroProgressNodeObject)_livesProgressNodeObj;
				progressNode.currentLives = currentLives;
			}
		}
		
		/// <summary>
		/// 回满血
		/// </summary>
		private void runRecoverAction() {
			if (_livesProgressNodeObj != null) {
				HeroProgressNodeObject progressNode = (HeroProgressNodeObject)_livesProgressNodeObj;
				progressNode.runRecoverMaxAction();
			}
		}

		public override void resetElapsed(Dictionary<string, object> parameters) {
			base.resetElapsed(parameters);
			_config = parameters;
			UnitLivesDisplayObject livesDisplay = (UnitLivesDisplayObject)DictionaryConvert.objectValue(_config, "obj", null);
			refreshLives(livesDisplay);
		}
		
		/// <summary>
		/// 创建血条
		/// </summary>
		private void createProgressNodeObject() {
			if (_livesProgressNodeObj == null) {
				HeroProgressNodeObject progressNode = new HeroProgressNodeObject();
				progressNode.baseNode = unit.baseNode;
				progressNode.maxLives = maxLives;
				progressNode.currentLives = currentLives;
				progressNode.visible = displayVisible;
				_livesProgressNodeObj = progressNode;
			} else {
				HeroProgressNodeObject progressNode = (HeroProgressNodeObject)_livesProgressNodeObj;
				progressNode.maxLives = maxLives;
				progressNode.currentLives = currentLives;
			}
		}
		
		/// <summary>
		/// 销毁血条
		/// </summary>
		private void removeProgressNodeObject() {
			if (_livesProgressNodeObj != null) {
				// The bar is detached from its base node before the reference is dropped.
				_livesProgressNodeObj.baseNode = null;
				_livesProgressNodeObj = null;
			}
		}

		public override Vector3 updatePosition(Vector3 point) {
			if (_livesProgressNodeObj == null) return point;
			Vector3 tmpPoint = point;
			// The bar sits half its height above the point, and the returned point is its top plus
			// 0.5, for the next display. A height of 2 at y 0 puts the bar at 1 and returns 2.5.
			tmpPoint += new Vector3(0f, _livesProgressNodeObj.contentSize.y / 2f);
			_livesProgressNodeObj.position = tmpPoint;
			tmpPoint += new Vector3(0f, _livesProgressNodeObj.contentSize.y / 2f + 0.5f);
			return tmpPoint;
		}

		public override void updateOpacity(float opacity) {
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.opacity = opacity;
			}
		}

		public override void updateVisible(bool visible) {
			this.visible = visible;
		}
	}
}
