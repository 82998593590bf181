/*
 * Places the boss when it activates and answers area, assailability, score and drop-point queries.
 * getActivateVec computes a spawn point once and stores it in otherData. The point comes from the
 * unit data's location, or the boss data's percent location, or the default bottom centre. An
 * optional group offset is then added, and later calls reuse the stored point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public partial class Boss {
		public Vector3 getActivateVec() {
			var useVec = otherData.activateVec;
			// A stored vector of exactly zero counts as unset, so the point is computed again.
			if(useVec != Vector3.zero) {
				setBodyPosition(useVec);
				return useVec;
			}
			
			var unitData = (BossUnitData)this.unitData;
			var battleData = (BattleData)baseNode.baseData;
			
			Vector3 bossPoint = battleData.spaceCenter;
			var point = Vector3.zero;
			var checkSpace = true;
			if(unitData.ignoreContactSpace) {
				checkSpace = false;
			}
			var data = this.data;
			var bossLocation = unitData.activateObj.location;
			if(bossLocation != null) {
				var type = DictionaryConvert.stringValue(bossLocation, TypeDefine.type, BossActivate.VecTypeNone);
				if(type == BossActivate.VecTypeAdaptDevice) {
					point = battleData.adaptDeviceData.point;
					// When the boss is fixed to face left, the adapt-device point moves to the
					// right edge of the space box.
					if(fixDirection == Lowercase.Left) {
						point = new Vector3(battleData.spaceBox.width + battleData.spaceBox.x, point.y);
					}
				} else {
					point = getActivateLocationVec(bossLocation, checkSpace, battleData.spaceBox);
					var flipType = unitData.activateObj.flipType;
					if(flipType == BossActivate.FlipTypeRandomX) {
						if(FloatConvert.toWDRandomMINUS11(1f) > 0) {
							// A random flip mirrors about the space centre: x' = 2*cx - x, so with
							// cx 5 and x 3 the point moves to 7. The flip is recorded in
							// otherData.
							point = new Vector3(battleData.spaceCenter.x * 2f - point.x, point.y);
							otherData.activateFlipX = true;
						}
					} else if(flipType == BossActivate.FlipTypeRandomY) {
						if(FloatConvert.toWDRandomMINUS11(1f) > 0) {
							point = new Vector3(point.x, battleData.spaceCenter.y * 2f - point.y);
							otherData.activateFlipY = true;
						}
					}
				}
			} else if(data.activateObj.location != null) {
				var pointPercent = (Vector3)StringConvert.sizeValue(data.activateObj.location);
				var xx = pointPercent.x;
				var yy = pointPercent.y;
				var hero = baseNode.unitMgr.hero;
				var heroVec = hero.damageCenter;
				// Convert places the boss on the side away from the hero: with the hero right of
				// centre, an x fraction of 0.8 becomes 0.2.
				if(data.activateObj.convert) {
					if(heroVec.x > bossPoint.x && xx > 0.5f) {
						xx = 1 - xx;
					} else if(heroVec.x < bossPoint.x && xx < 0.5f) {
						xx = 1 - xx;
					}
				}
				var config = new Dictionary<string, object>{
					{ CCD.Str_X, xx },
					{ CCD.Str_Y, yy },
					{ TypeDefine.valueType, FC.Type }
				};
				point = getRoomLocationVec(config, checkSpace);
			} else {
				var config = new Dictionary<string, object>{
					{ CCD.Str_X, 0.5 },
					{ CCD.Str_Y, 0f },
					{ TypeDefine.valueType, FC.Type }
				};
				point = getRoomLocationVec(config, checkSpace);
			}
			
			var spaceBox = battleData.spaceBox;
			var extraGroupObj = unitData.extraGroupObj;
			if(extraGroupObj != null) {
				// The group offset is a fraction of the space box size.
				var offsetX = extraGroupObj.x * spaceBox.width;
				var offsetY = extraGroupObj.y * spaceBox.height;
				point = new Vector3(point.x + offsetX, point.y + offsetY);
			}
			
			setBodyPosition(point);
			otherData.activateVec = point;
			
			return point;
		}
		public Rect getAreaBox() {
			var battleData = (BattleData)baseNode.baseData;
			var adaptRect = battleData.spaceBox;
			var otherValue = 0.05f;
			var collisionSize = this.collisionSize;
			// Shrinks the space box by half the collision size plus 0.05 on each side. With a
			// width of 10 and a collision width of 2, x grows by 1.05 and the width becomes 7.9.
			adaptRect.x = adaptRect.x + collisionSize.x * 0.5f + otherValue;
			adaptRect.y = adaptRect.y + collisionSize.y * 0.5f + otherValue;
			adaptRect.width = adaptRect.width - (collisionSize.x + otherValue * 2);
			adaptRect.height = adaptRect.height - (collisionSize.y + otherValue * 2);
			return adaptRect;
		}
		
		public bool getAssailable() {
			if(waitingDelete) {
				return false;
			}
			if(!checkWhetherActivate()) {
				return false;
			}
			// Disappeared or bullet-ignoring bosses cannot be hit, even inside the leave box.
			var isInArea = disappearCount == 0
				&& ignoreBulletCount == 0;
			if(!isInArea) {
				return false;
			}
			return checkInsideLeaveBox();
		}
		
		public float getScoreScale() {
			// Boss types score 0.5; Minion, MiniBoss and any other type score 0.25.
			var rate = 0.25f;
			var basicType = getBasicType();
			if(BossType.Minion.Equals(basicType)) {
				rate *= 1f;
			} else if(BossType.MiniBoss.Equals(basicType)) {
				rate *= 1f;
			} else if(BossType.Boss.Equals(basicType)) {
				rate *= 2f;
			}
			return rate;
		}
		
		public BossType getBasicType() {
			return data.basicType;
		}
		
		public Vector3 getResourcePointObj() {
			var point = otherData.UnitDropResourcePoint;
			// A zero drop point counts as unset and falls back to the damage centre.
			if(point == Vector3.zero) {
				point = damageCenter;
			}
			return point;
		}
	}//class
}//namespace
