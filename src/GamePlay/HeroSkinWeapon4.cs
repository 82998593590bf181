/*
 * Runs a skin weapon that plays a prepare animation, sweeps several shooters across angles, then
 * plays a closing animation. Status changes pick the hero animation and reset the timers, and the
 * per-phase update methods advance them. Each HeroSkinWeapon4ShootData built from the shoot config
 * calls back into createBullet, which turns its index and angle into a bullet added to
 * _bulletDatas.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class HeroSkinWeapon4: HeroSkinWeapon, HeroSkinWeapon4ShootDataDelegate
	{
		private static string HeroTrackSkill1 = "HeroSkill1";
		private static string HeroTrackSkill2 = "HeroSkill2";
		private static string HeroTrackSkill3 = "HeroSkill3";

		private float _currentAnimeDelay;
		private float _animeDelay;
		private ExtendList<HeroSkinWeapon4ShootData> _shootDatas;

		public HeroSkinWeapon4 ()
		{
		}

		override protected HeroSkinWeaponStatus status {
			get {
				return base.status;
			}
			set {
				// The guard keeps a repeated status from restarting the animation and timers.
				if (status == value) {
					return;
				}
				base.status = value;
				_currentAnimeDelay = 0;

				var hero = unit as Hero;

				if (status == HeroSkinWeaponStatus.Prepare) {
					_animeDelay = hero.setTrack(HeroTrackSkill1);
				} else if (status == HeroSkinWeaponStatus.Attack) {
					// Every shooter is reset on each entry to Attack, so it fires and sweeps from
					// its start state.
					foreach (var obj in _shootDatas.ToArray) {
						obj.reset();
					}
					hero.setTrack(HeroTrackSkill2);
				} else if (status == HeroSkinWeaponStatus.AttackOver) {
					// AttackOver is never held; the setter passes straight on to Stay.
					status = HeroSkinWeaponStatus.Stay;
				} else if (status == HeroSkinWeaponStatus.Over) {
					_normalOver = false;
					_animeDelay = hero.setTrack(HeroTrackSkill3);
				}
			}
		}

		override public void initialize (Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_shootDatas = new ExtendList<HeroSkinWeapon4ShootData>();
		}

		override public void startWithUnit (Unit unit)
		{
			base.startWithUnit(unit);
			disableHeroAttack();
		}

		override protected void startSkinWeapon ()
		{
			base.startSkinWeapon();
			var shootConfigs = _config.listValue("shoot");
			foreach (Dictionary<string, object> obj in shootConfigs) {
				var data = new HeroSkinWeapon4ShootData(obj);
				data.listener = this;
				_shootDatas.Add(data);
			}
		}

		override public void stop ()
		{
			// Shooters lose their listener before the list is cleared, so none can call back after
			// stop.
			foreach (var data in _shootDatas.ToArray) {
				data.listener = null;
			}
			_shootDatas.Clear();
			enableAttack();
			base.stop();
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
			foreach (var data in _shootDatas.ToArray) {
				data.update(dt);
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

		override protected bool checkAttackOver ()
		{
			var isAllDone = true;
			// Attack ends only when every shooter is done; an empty list counts as done.
			foreach (var obj in _shootDatas.ToArray) {
				if (obj.isDone()) {
					continue;
				}
				isAllDone = false;
				break;
			}
			return isAllDone;
		}

		override protected bool checkForceOver ()
		{
			return _bulletDatas.Count == 0;
		}

		void HeroSkinWeapon4ShootDataDelegate.createBullet (int index, float angle)
		{
			var bulletConfigValues = _bulletConfigs.getValues();
			// The index cycles through the bullet configs: with three configs, index 4 uses the
			// second.
			var bulletConfigs = bulletConfigValues[index % bulletConfigValues.Length].toDictionary().copy();
			if (bulletConfigs == null) {
				return;
			}
			bulletConfigs["angle"] = angle;
			var hero = unit as Hero;
			var type = bulletConfigs.stringValue("type");
			var data = HeroBulletData.getBulletData(type);
			// Bullets report to the hero's attack manager.
			data.listener = hero.attackManager;
			data.loadConfig(bulletConfigs);
			_bulletDatas.Add(data);
		}
	}
}
