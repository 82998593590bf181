/*
 * Runs a skin weapon that plays a prepare animation, then loops a firing animation for the
 * configured duration rounded up to whole cycles, then plays a closing animation. Each firing
 * cycle spawns a gunfire effect on the unit, and that effect follows the shoot bone until it
 * removes itself. Status changes set the animation and timers, and the per-phase update methods
 * advance them.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

namespace GamePlay
{
	public class HeroSkinWeapon5: HeroSkinWeapon
	{
		private static string HeroTrackSkill1 = "HeroSkill1";
		private static string HeroTrackSkill2 = "HeroSkill2";
		private static string HeroTrackSkill3 = "HeroSkill3";
		
		private float _currentEffectTime;
		private float _effectTime;
		private float _currentAnimeDelay;
		private float _animeDelay;
        private List<INode> _gunFireSas;

		private Bone _shootBone;

		public HeroSkinWeapon5 ()
		{
		}

		override protected HeroSkinWeaponStatus status {
			get {
				return base.status;
			}
			set {
				// There is no equality guard here, so setting the same status again restarts its
				// animation and timers.
				base.status = value;
				_currentAnimeDelay = 0;

				var hero = unit as Hero;

				if (status == HeroSkinWeaponStatus.Prepare) {
					_animeDelay = hero.setTrack(HeroTrackSkill1);
				} else if (_status == HeroSkinWeaponStatus.Attack) {
					_animeDelay = hero.setTrack(HeroTrackSkill2);
					// Starting the cycle timer full makes the first attack update spawn a gunfire
					// at once.
					_currentAnimeDelay = _animeDelay;
					_roundObject.loop = true;
					
					_currentEffectTime = 0;
					// A duration of 2.5 with a 0.8 cycle gives ceil(3.125) = 4 cycles, so 3.2
					// seconds.
					_effectTime = Mathf.Ceil(_config.floatValue("duration") / _animeDelay) * _animeDelay;
				} else if (status == HeroSkinWeaponStatus.AttackOver) {
					status = HeroSkinWeaponStatus.Stay;
				} else if (status == HeroSkinWeaponStatus.Over) {
					_normalOver = false;
					_animeDelay = hero.setTrack(HeroTrackSkill3);
					
					_gunFireSas.Clear();
				}
			}
		}

		override public void initialize (Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_gunFireSas = new List<INode>();
		}

		override public void startWithUnit (Unit unit)
		{
			base.startWithUnit(unit);
			disableHeroAttack();
            _shootBone = unit.sa.Skeleton.FindBone("shoot");
		}

		override protected void updatePrepare (float dt)
		{
			base.updatePrepare(dt);
			_currentAnimeDelay += dt;

			if (_currentAnimeDelay >= _animeDelay) {
				status = HeroSkinWeaponStatus.Attack;
			}
		}

		override protected void updateAttack (float dt)
		{
			base.updateAttack(dt);

			_currentEffectTime += dt;

            // The shoot bone's world coordinates are used as they are, in the space of the unit
            // skeleton where the effects are added.
            Vector3 shootPosition = new Vector3(_shootBone.WorldX, _shootBone.WorldY);
			_currentAnimeDelay += dt;

			if (_currentAnimeDelay >= _animeDelay) {
				_currentAnimeDelay = 0;

                SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_gunfire_4");
                unit.sa.addChild(sa);
                // The effect detaches itself once gunfire1 ends, which the loop below detects.
                sa.runRemoveActionByAnimation("gunfire1");
				_gunFireSas.Add(sa);
            }

            bool needRemoved = false;
			foreach (var obj in _gunFireSas) {
                if (!obj.parentExist)
                {
                    needRemoved = true;
                    continue;
                }
                obj.position = shootPosition;
			}

            if (needRemoved)
            {
                // Detached effects are dropped after the loop, since the list can't change while
                // it is being enumerated.
                _gunFireSas.RemoveAll(x => !x.parentExist);
            }
		}

		override protected void updateOver (float dt)
		{
			base.updateOver(dt);
			_currentAnimeDelay += dt;
			if (_currentAnimeDelay >= _animeDelay) {
				_normalOver = true;
			}
		}

		override public void stop ()
		{
			_shootBone = null;
			enableAttack();
			base.stop();
		}

		override protected bool checkAttackOver ()
		{
			return _currentEffectTime >= _effectTime;
		}

		override protected bool checkForceOver ()
		{
			return true;
		}
	}
}
