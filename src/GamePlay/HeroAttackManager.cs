/*
 * Turns a hero's weapon config into timed bullets. reloadConfig and reloadWeaponConfig build
 * weaponData from the "weapon" entry, scale its number values by the stage's hero
 * weaponAttackRate, and make this manager the bullet data's listener. createNormalAttack asks
 * weaponData to create HeroAttackInstance objects, which come back through addAttackInstance into
 * a queue, and it arms a one-shot gun-fire timer. update advances every queued shot, sends each
 * one whose delay has passed to the listener as a bullet config, and then fires gun fire once the
 * timer runs out. hero must be set before a reload.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class HeroAttackManager : HeroBulletDataDelegate
    {
        public HeroAttackManagerDelegate listener;
        
        public Hero hero;

        public HeroBulletData weaponData;

        /// <summary>
        /// Shots waiting for their delay; addAttackInstance fills it while weaponData creates
        /// instances, and update drains it.
        /// </summary>
        private ExtendList<HeroAttackInstance> _attackInstances;

        /// <summary>
        /// _createGunFire, _delay and _currentDelay form a one-shot timer armed by
        /// createNormalAttack; it triggers when _currentDelay reaches _delay.
        /// </summary>
        private bool _createGunFire;
        
        private float _delay;

        private float _currentDelay;

        private Dictionary<string, object> _config;

        public HeroAttackManager()
        {
            this._attackInstances = new ExtendList<HeroAttackInstance>();
        }

        public void reloadConfig(Dictionary<string, object> config)
        {
            // Clearing first drops shots queued for the old weapon, so they do not fire after the
            // reload.
            this._attackInstances.Clear();
            this._config = config;
            reloadWeaponConfig(DictionaryConvert.dictionaryValue(this._config, "weapon"));   
        }

        public void reloadWeaponConfig(Dictionary<string, object> bulletConfig)
        {
            if (bulletConfig == null)
                return;
            var newBulletConfig = DictionaryConvert.copy<string, object>(bulletConfig);
            var battleData = this.hero.baseNode.baseData as BattleData;
            var redefine = battleData.stageData.redefineObj;
            var heroRedefine = DictionaryConvert.dictionaryValue(redefine, "hero");
            // Example: weaponAttackRate 1.5 turns ratioValue 2 into 3 and baseValue 10 into 15;
            // without the key, both keep their config values.
            if (redefine != null && heroRedefine != null && heroRedefine.ContainsKey("weaponAttackRate"))
            {
                var weaponAttackRate = DictionaryConvert.floatValue(heroRedefine, "weaponAttackRate");
                var numberConfig = DictionaryConvert.dictionaryValue(newBulletConfig, "number");
                if (numberConfig != null)
                {
                    // The nested dictionary is copied before editing, so the scaled values go into
                    // a new dictionary and not the one read from bulletConfig.
                    numberConfig = DictionaryConvert.copy<string, object>(numberConfig);
                    if (numberConfig.ContainsKey("ratioValue"))
                    {
                        numberConfig["ratioValue"] = DictionaryConvert.floatValue(numberConfig, "ratioValue") * weaponAttackRate;
                    }
                    if (numberConfig.ContainsKey("baseValue"))
                    {
                        numberConfig["baseValue"] = DictionaryConvert.floatValue(numberConfig, "baseValue") * weaponAttackRate;
                    }
                    newBulletConfig["number"] = numberConfig;
                }
            }
            
            var type = DictionaryConvert.stringValue(newBulletConfig, "type");
            var bulletData = HeroBulletData.getBulletData(type);
            // The listener must be this manager so that instances made by createAttackInstance
            // land in _attackInstances.
            bulletData.listener = this;
            bulletData.loadConfig(newBulletConfig);
            this.weaponData = bulletData;
        }

        public Dictionary<string, object> getDefaultWeaponConfig()
        {
            // Reads the stored config, so the result lacks the weaponAttackRate scaling; a missing
            // "weapon" key throws KeyNotFoundException.
            return ObjectConvert.toDictionary(this._config["weapon"]);
        }

        public void createNormalAttack(float animateDelay)
        {
            // Example: animateDelay 0.3 queues the shots now, and gun fire follows on the first
            // update where the summed dt reaches 0.3; calling again before then restarts the timer
            // at 0.
            var bulletData = this.weaponData;
            bulletData.createAttackInstance(animateDelay);
            this._delay = animateDelay;
            this._currentDelay = 0;
            this._createGunFire = true;
        }

        #region HeroBulletDataDelegate

        public void addAttackInstance(HeroAttackInstance instance)
        {
            this._attackInstances.Add(instance);
        }

        private void removeAttackInstance()
        {
            this._attackInstances.Clear();
        }

        #endregion

        #region Update

        public void update(float dt)
        {
            var needClear = false;
            foreach (var instance in this._attackInstances.ToArray)
            {
                // A shot fires in the update where its summed dt reaches its delay, so a delay of
                // 0 fires on the next update.
                instance.currentDelay += dt;
                if (instance.currentDelay >= instance.delay)
                {
                    createBullet(instance);
                    needClear = true;
                }
            }
            
            if (needClear)
                this._attackInstances.RemoveAll(x => x.currentDelay >= x.delay);

            if (this._createGunFire)
            {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay)
                {
                    createGunFire(this.weaponData);
                    this._currentDelay = 0;
                    this._createGunFire = false;
                }
            }
        }

        private void createBullet(HeroAttackInstance instance)
        {
            var bulletConfig = createBulletConfig(instance);
            if (bulletConfig != null)
                this.listener.createBulletWithConfig(bulletConfig);
        }

        private void createGunFire(HeroBulletData bulletData)
        {
            listener.createGunFire(bulletData);
        }

        private Dictionary<string, object> createBulletConfig(HeroAttackInstance instance)
        {
            // With no base attack config for configType there is no bullet: null is returned and
            // createBullet skips the shot.
            var bulletConfig = this.listener.getBaseAttackConfig(instance.bulletData.configType);
            if (bulletConfig == null) return null;

            var position = this.listener.getBulletPositionConfig(instance);
            var heroPosition = position.position;
            var heroScaleX = position.scaleX;
            // updateLocusConfig may move heroPosition through ref, and the moved value becomes
            // "point" below; the result replaces the instance's locus for this shot.
            instance.locusConfig = instance.bulletData.updateLocusConfig(heroScaleX, ref heroPosition, this.hero);
            // Only bullet data that asks for targets, such as HeroChargeBulletData, gets the
            // nearest-boss list to pick a targetUnit.
            if (instance.bulletData.needUpdateLocusWithTarget())
            {
                var targets = this.listener.getCurrentTarget(SkillTarget.TargetNearestBoss);
                instance.bulletData.updateLocusConfig(instance.locusConfig, targets);
            }

            // bullet type config
            var config = DictionaryConvert.copy<string, object>(instance.bulletData.config);

            // bullet instance level config
            DictionaryConvert.addEntriesFromDictionary(config, bulletConfig);
            // These keys are set after the merge, so they override both source configs;
            // bodyFixRadian is scaled by FC.PI_2, so a value of 2 becomes 2 * FC.PI_2.
            config["bodyFixRadian"] = DictionaryConvert.floatValue(config, "bodyFixRadian") * FC.PI_2;
            config["point"] = heroPosition;
            config["data"] = instance;
            config["sourceUnit"] = hero;
            // The bullet data's numberConfig, which can carry the weaponAttackRate scaling,
            // replaces whatever "number" the merge produced.
            if (instance.bulletData.numberConfig != null)
                config["number"] = instance.bulletData.numberConfig;
            return config;
        }

        #endregion
    }
}
