/*
 * Builds and runs the ordered hero team for a battle. reloadWithSource creates one HeroData per
 * hero that has a config and points the current hero at the first one. reloadAdditionSource must
 * follow: it adds monster-based attack and fuel, then scales each hero's fuel by its relay rate.
 * currentIndex is the shared state; setting it also updates currentHeroData and currentHeroId, and
 * canChangeHero and rebornAllHero move it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class HeroTeamData
    {
        public BattleData battleData;

        public List<HeroData> teamData { get; private set; }

        public List<Dictionary<string, object>> heroConfigs { get; private set; } // (heroId - 1)

        private int _currentIndex;

        /// <summary>
        /// Setting needs a valid index into teamData; the List indexer throws
        /// ArgumentOutOfRangeException otherwise.
        /// </summary>
        public int currentIndex {
            get {
                return _currentIndex;
            }
            set {
                _currentIndex = value;
                HeroData heroData = teamData[_currentIndex];
                currentHeroData = heroData;
                currentHeroId = heroData.heroId;
            }
        }

        public HeroData currentHeroData { get; private set; }

        public HeroId currentHeroId = (HeroId)(-1);

        public HeroId nextHeroId = (HeroId)(-1);

        /// <summary>
        /// null when the current hero is the last one.
        /// </summary>
        public HeroData nextHeroData {
            get {
                int nextIndex = _currentIndex + 1;
                if (nextIndex >= teamData.Count)
                {
                    return null;
                }
                return teamData[nextIndex];
            }
        }

        public bool isFirstHero {
            get {
                return currentIndex == 0;
            }
        }

        public bool isFinalHero {
            get {
                return currentIndex == teamData.Count - 1;
            }
        }

        public bool disableChangeHero = false;

        public HeroTeamData()
        {
            teamData = new List<HeroData>();
            heroConfigs = new List<Dictionary<string, object>>();
        }

        public HeroTeamData(BattleData battleData): this()
        {
            this.battleData = battleData;
        }

        public void update(float dt)
        {
            currentHeroData.update(dt);
        }

        /// <summary>
        /// Heroes without a config are skipped, but each keeps i, its position in the input list,
        /// as its index. That index can differ from its position in teamData, and
        /// reloadAdditionSource matches monsters by it. Each hero's source gets the shared hero
        /// params under "params"; Dictionary.Add throws if the config already has that key.
        /// </summary>
        public void reloadWithSource(BattleInput battleInput)
        {
            teamData.Clear();
            List<EduHeroData> eduHeroDatas = battleInput.GetHeroList();
            Dictionary<string, object> otherConfig = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.DataBaseGetHeroParamsConfig();
            for (int i = 0; i < eduHeroDatas.Count; i++)
            {
                EduHeroData eduHeroData = eduHeroDatas[i];
                if (eduHeroData.config == null)
                {
                    continue;
                }
                Dictionary<string, object> source = eduHeroData.config.copy();
                source.Add("params", otherConfig);
                HeroData heroData = new HeroData(battleData, eduHeroData, source, i);
                heroData.isRelay = eduHeroData.isRelay;
                heroData.reloadWithSource(source);
                teamData.Add(heroData);
            }
            currentIndex = 0;
            // Loads HeroConfig1 through HeroConfig5 in that order.
            for (int i = 1; i < 6; i++)
            {
                Dictionary<string, object> data = SingletonData<DataUtils>.Instance.getDictionaryData("HeroConfig" + i);
                heroConfigs.Add(data);
            }
        }

        /// <summary>
        /// Each hero takes the first monster unit with the same index and gets its attack bonus; a
        /// hero with no match keeps monsterData null and gets no fuel bonus. Fuel bonuses are
        /// applied before the relay scaling, so the rate scales the bonus too.
        /// </summary>
        public void reloadAdditionSource(MonsterTeamData monsterTeamData)
        {
            for (int i = 0; i < teamData.Count; i++)
            {
                HeroData heroData = teamData[i];
                
                foreach (MonsterUnitData monsterUnitData in monsterTeamData.monsterDatas)
                {
                    if (heroData.index != monsterUnitData.index)
                    {
                        continue;
                    }
                    heroData.monsterData = monsterUnitData;
                    heroData.additionAttack = monsterUnitData.instanceData.addAttack;
                    break;
                }
            }
            foreach (HeroData heroData in teamData)
            {
                heroData.updateFuelByMonsterData();
            }

            List<object> relayRates = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.HeroFuelRelayRate;
            for (int i = 0; i < teamData.Count; i++)
            {
                HeroData heroData = teamData[i];
                // Hero i uses relay rate i, and heroes past the end of the list reuse the last
                // rate, so with rates [1, 0.8] the third hero gets 0.8. A null list leaves fuel
                // unchanged.
                float rate = relayRates == null ? 1f : relayRates[Mathf.Clamp(i, 0, relayRates.Count - 1)].toFloat();
                heroData.updateFuelByRate(rate);
            }
        }

        public HeroData getHeroWithId(HeroId heroId)
        {
            return teamData.Find(x => x.heroId == heroId);
        }

        /// <summary>
        /// When it returns true it also moves to the next hero, so calling it performs the switch
        /// rather than only asking.
        /// </summary>
        public bool canChangeHero()
        {
            if (disableChangeHero)
            {
                return false;
            }
            else
            {
                if (currentIndex + 1 >= teamData.Count)
                {
                    //no hero to change
                    return false;
                }
                else
                {
                    currentIndex += 1;
                    return true;
                }
            }
        }

        /// <summary>
        /// Refills every hero and returns to the first one.
        /// </summary>
        public void rebornAllHero()
        {
            foreach (HeroData heroData in teamData)
            {
                heroData.reset();
            }
            currentIndex = 0;
        }

        public void rebornCurrentHero()
        {
            currentHeroData.reset();
        }

        public void cleanup()
        {
            foreach (HeroData heroData in teamData)
            {
                heroData.cleanup();
            }
            battleData = null;
        }
    }
}
