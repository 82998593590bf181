/*
 * Creates the resource units a boss unit drops: gold, score, items, event letters, energy, fuel,
 * ship energy, magnets and box items. Most drop methods first test their flag in
 * unitData.resourceType. They then build a parameter dictionary at the point from
 * getResourcePointObj and pass it to prepareCreateUnit on baseNode.unitMgr or to createUnit on
 * unitMgr. getResourceList turns a config into one or more amounts and moves
 * otherData.UnitDropResourcePoint between yields. Energy picks a kind by weighted roll, spreads
 * its pieces on a circle and can add a ResourceLightUnit over them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public partial class Boss {
		/// <summary>
		/// With no total set, yields a single drop of the configured count. Otherwise it splits the
		/// total over a random number of points on a circle around the drop point. For example, a
		/// total of 10 over 3 points gives ceil(10/3) = 4 at each point, so rounding can exceed the
		/// total.
		/// </summary>
		public IEnumerable<BossResourceObject> getResourceList(Dictionary<string, object> config) {
			// A missing total selects the single-drop path, which uses the count and duration
			// keys.
			var totalObj = DictionaryConvert.objectValue(config, OtherDefine.CPTotal);
			if(totalObj == null) {
				yield return new BossResourceObject(DictionaryConvert.intValue(config, OtherDefine.CPCount), DictionaryConvert.floatValue(config, OtherDefine.CPDuration));
				yield break;
			}
			var totalCount = ObjectConvert.toFloat(totalObj);
			// A zero or negative total yields nothing.
			if(totalCount <= 0f) {
				yield break;
			}
			// With a total set, config must hold the count key, because the dictionary indexer
			// throws KeyNotFoundException when it is missing.
			var countConfig = ObjectConvert.toDictionary(config[Lowercase.Count]);
			var minCount = DictionaryConvert.intValue(countConfig, Lowercase.Min);
			var maxCount = DictionaryConvert.intValue(countConfig, Lowercase.Max);
			// The point count is minCount plus a random index drawn from the max minus min span.
			var count = IntConvert.toCCRandomIndex(maxCount - minCount) + minCount;
			// A non-positive count yields nothing, which also keeps the division below away from
			// zero.
			if(count <= 0) {
				yield break;
			}
			var countPerPoint = Mathf.CeilToInt(totalCount / count);
			// Read once before the loop, so every point circles this first point even though the
			// loop rewrites UnitDropResourcePoint.
			var point = getResourcePointObj();
			// FC.PIX2 divided by the count gives the step, and point i sits at step * i.
			var angle = FC.PIX2 / count;
			// One radius serves every point. For 3 points and a roll of 0.5, the radius is 3 * 5 *
			// 0.5 = 7.5.
			var radius = count * 5f * FloatConvert.toCCRandom01(1f);
			var duration = DictionaryConvert.floatValue(config, OtherDefine.CPDuration);
			for(int i = 0; i < count; i++) {
				// The drop point is stored on otherData, so each yielded item spawns where
				// getResourcePointObj then reads it. Consumers must use the item before asking for
				// the next one.
				otherData.UnitDropResourcePoint = point + new Vector3(Mathf.Cos(angle * i), Mathf.Sin(angle * i)) * radius;
				yield return new BossResourceObject(countPerPoint, duration);
			}
		}
		
		/// <summary>
		/// anime is set from the config's anime flag only when the gold flag is set; otherwise the
		/// caller's value stays.
		/// </summary>
		public void dropOutGold(ref bool anime) {
			var unitData = (BossUnitData)this.unitData;
			// Each drop method acts only when its flag is set in resourceType.
			if(!((unitData.resourceType & BossResourceType.Gold)).Equals(BossResourceType.Gold)) {
				return;
			}
			var config = ObjectConvert.toDictionary(unitData.goldConfig);
			// Each listed amount becomes its own coin, placed at the point getResourceList has
			// just set.
			foreach(var item in getResourceList(config)) {
				dropOutGold(item.count, item.duration);
			}
			anime = DictionaryConvert.boolValue(config, OtherDefine.CPAnime, false);
		}
		/// <summary>
		/// Queues one gold coin at the current drop point, carrying the attraction flag, the source
		/// data and the boss's spine key and base pose.
		/// </summary>
		public void dropOutGold(int gold, float duration) {
			var attractByForce = otherData.attractByForce;
			
			var parameters = new Dictionary<string, object>();
			parameters[OtherDefine.Point] = getResourcePointObj();
			parameters[CCD.Str_Gold] = gold;
			parameters[CCD.Str_Duration] = duration;
			parameters[OtherDefine.attractByForce] = attractByForce;
			parameters[OtherDefine.SourceData] = unitData;
			parameters[OtherDefine.spineKey] = spineKey;
			parameters[OtherDefine.animation] = getAnimateName(BossTrack.BasePose);
			baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, UnitName.GoldCoin, parameters);
		}
		
		/// <summary>
		/// Splits score from the given config with no resourceType check.
		/// </summary>
		public void dropOutScore(Dictionary<string, object> config) {
			foreach(var item in getResourceList(config)) {
				dropOutScore(item.count);
			}
		}
		public void dropOutScore(int score) {
			var parameters = new Dictionary<string, object>{
				{ OtherDefine.Point, getResourcePointObj() },
				{ OtherDefine.Score, score }
			};
			// Score units go to createUnit directly instead of prepareCreateUnit.
			unitMgr.createUnit(UnitGroup.Resource, UnitName.Score, parameters);
		}
		public void dropOutScore() {
			// Score is given only by units that are still monsters and were created as monsters.
			if(!UnitGroup.Boss.Equals(group) || !UnitGroup.Boss.Equals(sourceGroup)) {
				return;
			}
			var unitData = (BossUnitData)this.unitData;
			if(!((unitData.resourceType & BossResourceType.Score)).Equals(BossResourceType.Score)) {
				return;
			}
			var basicType = getBasicType();
			// Minion units score once. Other types score per time.
			var perTime = !BossType.Minion.Equals(basicType);
			var duration = 0f;
			
			dropOutScore(getScore(unitData.scoreObj), perTime, duration, true, 1);
		}

		public void dropOutItem() {
			var unitData = (BossUnitData)this.unitData;
			if(!((unitData.resourceType & BossResourceType.Item)).Equals(BossResourceType.Item)) {
				return;
			}
			var battleData = (BattleData)baseNode.baseData;
			
			var parameters = new Dictionary<string, object>();
			var monsterDatas = battleData.monsterTeamData.monsterDatas;
			// With no monster data there is nothing to list, so no item unit is made.
			if(monsterDatas.Count == 0) {
				return;
			}
			// The item unit receives the whole monster data list and the configured interval.
			// itemConfig must contain the interval key.
			parameters[CCD.Str_List] = monsterDatas;
			parameters[CCD.Str_Interval] = unitData.itemConfig[CCD.Str_Interval];
			parameters[OtherDefine.Point] = getResourcePointObj();
			
			parameters[OtherDefine.SourceData] = unitData;
			
			// Locus is optional and is copied only when present.
			if(unitData.itemConfig.ContainsKey(CCD.Str_Locus)) {
				parameters[CCD.Str_Locus] = unitData.itemConfig[CCD.Str_Locus];
			}
			
			baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, UnitName.Item, parameters);
		}
		
		/// <summary>
		/// A null letter creates nothing and returns false. Otherwise one EventItem with that
		/// letter is queued and the method returns true.
		/// </summary>
		public virtual bool dropOutEventItem(string letter) {
			if(letter == null) {
				return false;
			}
			var parameters = new Dictionary<string, object>();
			parameters[CCD.Str_Letter] = letter;
			parameters[OtherDefine.Point] = getResourcePointObj();
			baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, UnitName.EventItem, parameters);
			return true;
		}
		
		public void dropOutEnergy() {
			var unitData = (BossUnitData)this.unitData;
			if(!((unitData.resourceType & BossResourceType.Energy)).Equals(BossResourceType.Energy)) {
				return;
			}
			// Flag-driven drops pass light = false, so only direct callers of the two-argument
			// overload get the light unit.
			dropOutEnergy(unitData.energyConfig, false);
		}
		public void dropOutEnergy(Dictionary<string, object> energyConfig, bool light) {
			if(!BossType.BoxBoss.Equals(getBasicType())) {
				// Energy drops can be turned off per stage for every type except BoxBoss.
				var disableEnergy = DictionaryConvert.boolValue(battleData.stageData.redefineObj, Lowercase.DisableEnergy);
				if(disableEnergy) {
					return;
				}
			}
			var sumValue = DictionaryConvert.floatValue(energyConfig, CCD.Str_Total);
			// A zero or negative total drops no energy.
			if(sumValue <= 0) {
				return;
			}
			var multiple = 1f;
			
			var weightConfig = ObjectConvert.toDictionary(energyConfig[CCD.Str_Weight]);
			var natural = DictionaryConvert.floatValue(weightConfig, Lowercase.Void);
			var green = DictionaryConvert.floatValue(weightConfig, EnergyDefine.Green);
			var purple = DictionaryConvert.floatValue(weightConfig, EnergyDefine.Purple);
			var weightSum = natural + green + purple;
			// A single roll chooses among the weights. For example, void 1, green 1 and purple 2
			// give a 25% chance of no drop, 25% for green at 1x, and 50% for purple. Purple is 4x
			// only when the hero allows high energy.
			var rate = FloatConvert.toCCRandom01(1f);
			if(rate < natural / weightSum) {
				return;
			}
			// With a green weight of 0, every roll past the void share goes to the purple branch.
			if(green > 0 && rate <= (natural + green) / weightSum) {
				multiple = 1f;
			} else {
				var heroData = battleData.heroTeamData.currentHeroData;
				multiple = heroData.canDropHighEnergy() ? 4f : 1f;
			}
			
			var countConfig = ObjectConvert.toDictionary(energyConfig[CCD.Str_Count]);
			var minCount = DictionaryConvert.intValue(countConfig, Lowercase.Min);
			var maxCount = DictionaryConvert.intValue(countConfig, Lowercase.Max);
			var energyCount = IntConvert.toCCRandomIndex(maxCount - minCount) + minCount;
			// A non-positive count drops nothing and keeps the division below away from zero.
			if(energyCount <= 0) {
				return;
			}
			
			// The total is split evenly across the pieces. For example, 30 over 3 pieces gives 10
			// each.
			var energy = sumValue / energyCount;
			
			var center = getResourcePointObj();
			var angle = FC.PIX2 / energyCount;
			var energyUnits = new List<Unit>();
			for(int i = 0; i < energyCount; i++) {
				var parameters = new Dictionary<string, object>();
				// Unlike getResourceList, each piece rolls its own radius, so the ring is uneven.
				// The scale is still the count times 5.
				var radius = energyCount * 5f * FloatConvert.toCCRandom01(1f);
				var point = center + new Vector3(Mathf.Cos(angle * i), Mathf.Sin(angle * i)) * radius;
				parameters[OtherDefine.Point] = point;
				parameters[CCD.Str_Energy] = energy;
				parameters[EnergyDefine.Multiple] = multiple;
				// AnimateIndex cycles 0, 1, 2, 0, and so on by piece index.
				parameters[OtherDefine.AnimateIndex] = (i % 3);
				// createUnit returns the unit, which is collected for the light unit below.
				var energyUnit = unitMgr.createUnit(UnitGroup.Resource, UnitName.Energy, parameters);
				energyUnits.Add(energyUnit);
			}
			// When light is set, one ResourceLightUnit at the center receives the list of every
			// energy unit created above.
			if(light) {
				var parameters = new Dictionary<string, object>();
				parameters[OtherDefine.Point] = center;
				parameters[CCD.Str_Type] = OtherDefine.Energy;
				parameters[CCD.Str_Units] = energyUnits;
				unitMgr.createUnit(UnitGroup.Resource, UnitName.ResourceLightUnit, parameters);
			}
		}
		
		public void dropOutFuel() {
			var unitData = (BossUnitData)this.unitData;
			if(!((unitData.resourceType & BossResourceType.Fuel)).Equals(BossResourceType.Fuel)) {
				return;
			}
			var attractByForce = otherData.attractByForce;
			
			var parameters = new Dictionary<string, object>();
			parameters[OtherDefine.Point] = getResourcePointObj();
			// The fuel config is passed whole, not split by getResourceList.
			parameters[CCD.Str_Fuel] = unitData.fuelConfig;
			parameters[OtherDefine.attractByForce] = attractByForce;
			// A unit with index 6006 gets a fixed spine key and animation instead of the boss's
			// own.
			parameters[OtherDefine.spineKey] = index == 6006 ? "eft_ui_172" : spineKey;
			parameters[OtherDefine.animation] = index == 6006 ? "ui1" : getAnimateName(BossTrack.BasePose);
			baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, UnitName.Fuel, parameters);
		}
		
		public void dropOutShipEnergy() {
			var unitData = (BossUnitData)this.unitData;
			if(!((unitData.resourceType & BossResourceType.ShipEnergy)).Equals(BossResourceType.ShipEnergy)) {
				return;
			}
			var attractByForce = otherData.attractByForce;
			
			var parameters = new Dictionary<string, object>();
			parameters[OtherDefine.Point] = getResourcePointObj();
			parameters[OtherDefine.ShipEnergy] = unitData.shipEnergyConfig;
			parameters[OtherDefine.attractByForce] = attractByForce;
			baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, UnitName.ShipEnergy, parameters);
		}
		
		public void dropOutMagnet() {
			var unitData = (BossUnitData)this.unitData;
			if(!((unitData.resourceType & BossResourceType.Magnet)).Equals(BossResourceType.Magnet)) {
				return;
			}
			var attractByForce = otherData.attractByForce;
			
			var parameters = new Dictionary<string, object>();
			parameters[OtherDefine.Point] = getResourcePointObj();
			parameters[CCD.Str_Magnet] = unitData.magnetConfig;
			parameters[OtherDefine.attractByForce] = attractByForce;
			baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, UnitName.Magnet, parameters);
		}
		
		public void dropOutBoxItem() {
			var unitData = (BossUnitData)this.unitData;
			
			// Missile boxes take precedence; a unit drops at most one box item.
			if(((unitData.resourceType & BossResourceType.BoxItemMissile)).Equals(BossResourceType.BoxItemMissile)) {
				var attractByForce = otherData.attractByForce;
				
				var parameters = new Dictionary<string, object>();
				parameters[OtherDefine.Point] = getResourcePointObj();
				parameters[CCD.Str_BoxItem] = unitData.boxItemMissileConfig;
				// The missile branch sends BoxItemId 3 and the shield branch sends 4; both create
				// a BoxItem unit.
				parameters[CCD.Str_BoxItemId] = 3;
				parameters[OtherDefine.attractByForce] = attractByForce;
				// Index 6006 again swaps in a fixed key: eft_ui_174 here and eft_ui_175 for the
				// shield.
				parameters[OtherDefine.spineKey] = index == 6006 ? "eft_ui_174" : spineKey;
				parameters[OtherDefine.animation] = index == 6006 ? "ui1" : getAnimateName(BossTrack.BasePose);
				baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, UnitName.BoxItem, parameters);
				
				return;
			}
			if(((unitData.resourceType & BossResourceType.BoxItemShield)).Equals(BossResourceType.BoxItemShield)) {
				var attractByForce = otherData.attractByForce;
				
				var parameters = new Dictionary<string, object>();
				parameters[OtherDefine.Point] = getResourcePointObj();
				parameters[CCD.Str_BoxItem] = unitData.boxItemShieldConfig;
				parameters[CCD.Str_BoxItemId] = 4;
				parameters[OtherDefine.attractByForce] = attractByForce;
				parameters[OtherDefine.spineKey] = index == 6006 ? "eft_ui_175" : spineKey;
				parameters[OtherDefine.animation] = index == 6006 ? "ui1" : getAnimateName(BossTrack.BasePose);
				baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, UnitName.BoxItem, parameters);
				
				return;
			}
		}
	}
}
