/*
 * A bomb that plays one of two explosion animations, chosen at random, with a sound each time, and
 * repeats until its effect time is used up. It then stops dealing damage, fades out over half a
 * second and deletes itself. Each round passes through Prepare, which the setter turns straight
 * into Animate, and the finished animation's length is subtracted from the remaining effect time.
 */
using UnityEngine;
using Spine;

namespace GamePlay {
	public class MonsterSnailBombBullet : MonsterBullet {
		private float _currentDelay;
		private float _delay;

		private float _effectTime;

		private MonsterSnailBombBulletStatus _status;

		private MonsterSnailBombBulletStatus status {
			get {
                return _status;
			}
			set {
                if (_status == value) {
                    return;
                }
                _status = value;
                _currentDelay = 0;
				if (_status == MonsterSnailBombBulletStatus.Prepare) {
                    // Setting Prepare re-enters the setter at once; the status now differs, so the
                    // Animate branch runs and picks a new animation.
                    status = MonsterSnailBombBulletStatus.Animate;
				}
				else if (_status == MonsterSnailBombBulletStatus.Animate) {
					soundManager.addSound("MonsterCounterSnailBomb");
					string aniStr = "petskills" + (IntConvert.toWDRandomIndex(2) + 1);
					var entry = sa.setAnimationForTrack(0, aniStr, false, 0);
					var aniTime = entry.Animation.Duration;
					_delay = aniTime;
				}
				else if (_status == MonsterSnailBombBulletStatus.AttackOver) {
					_damageObject.damageType = DamageType.None;
					_delay = 0.5f;
				}
				else if (_status == MonsterSnailBombBulletStatus.Over) {
					deleteLater = true;
				}
			}
		}

        public MonsterSnailBombBullet() {}

		override protected void Awake() {
			base.Awake();

			_needUpdateFixture = true;
		}

		override protected void createNode() {
			base.createNode();

			var radius = DictionaryConvert.floatValue(_config, "radius");
			// A radius of 3.5 gives scale 1; a radius of 7 doubles it.
			node.scale = radius / 3.5f;
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			_damageObject.damageType = DamageType.multiple;
			_deleteAnimeType = BulletDeleteAnimeType.None;
			_checkContactSpaceStrings = null;

			// Defaults to the smallest positive float, so without effectTime one round plays and
			// then the effect time drops below zero.
			_effectTime = DictionaryConvert.floatValue(_config, "effectTime", Mathf.Epsilon);

			status = MonsterSnailBombBulletStatus.Prepare;
		}

		public override void update(float dt) {
			base.update(dt);
			
			if (_status == MonsterSnailBombBulletStatus.Animate) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_effectTime -= _delay;
					if (_effectTime < 0) {
						status = MonsterSnailBombBulletStatus.AttackOver;
					} else {
						status = MonsterSnailBombBulletStatus.Prepare;
					}
				}
			}
			else if (_status == MonsterSnailBombBulletStatus.AttackOver) {
				_currentDelay += dt;
				// Opacity falls linearly from 1 to 0: at 0.25 seconds into the 0.5 second delay it
				// is 0.5.
				var progress = Mathf.Clamp01(1 - _currentDelay / _delay);
				sa.opacity = progress;
				if (_currentDelay >= _delay) {
					status = MonsterSnailBombBulletStatus.Over;
				}
			}
		}
	}
}
