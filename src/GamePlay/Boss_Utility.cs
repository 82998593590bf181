/*
 * Handles facing, visibility and defense options, node positioning and stealth for the boss.
 * updateOption maps each paired option flag to an increment or decrement of its counter. The
 * defense and disappear counters go through property setters that refresh the shield and
 * visibility. The stealth helpers change opacity only when the stealth count crosses zero.
 */
using UnityEngine;

namespace GamePlay {
	public partial class Boss {
		public void updateFaceToHero() {
			updateFaceToTarget(baseNode.unitMgr.hero);
		}
		public void updateFaceToEnemy() {
			updateFaceToTarget(getCurrentEnemy());
		}
		public void updateFaceToTarget(Unit targetUnit) {
			if(targetUnit == null) {
				return;
			}
			updateFaceToTargetVec(targetUnit.damageCenter);
		}
		public void updateFaceToTargetVec(Vector3 targetVec) {
			var position = bodyCenter;
			// Faces left only when the target is strictly left of the body centre; a target at
			// equal x faces right.
			updateScaleX((targetVec.x < position.x) ? -1 : 1);
		}
		
		public void updateOption(BossOption option) {
			// Each counter has an add flag and a remove flag. The add runs before the remove, so
			// an option carrying both leaves the count unchanged, though the setter still runs
			// twice.
			if((option & BossOption.DiAf).Equals(BossOption.DiAf)) {
				disappearCount++;
			}
			if((option & BossOption.AfDi).Equals(BossOption.AfDi)) {
				disappearCount--;
			}
			if((option & BossOption.Lv1Af).Equals(BossOption.Lv1Af)) {
				lv1DefenseCount++;
			}
			if((option & BossOption.Lv1Di).Equals(BossOption.Lv1Di)) {
				lv1DefenseCount--;
			}
			if((option & BossOption.Lv2Af).Equals(BossOption.Lv2Af)) {
				lv2DefenseCount++;
			}
			if((option & BossOption.Lv2Di).Equals(BossOption.Lv2Di)) {
				lv2DefenseCount--;
			}
			if((option & BossOption.IgAf).Equals(BossOption.IgAf)) {
				ignoreBulletCount++;
			}
			if((option & BossOption.IgDi).Equals(BossOption.IgDi)) {
				ignoreBulletCount--;
			}
			if((option & BossOption.StAf).Equals(BossOption.StAf)) {
				stealthCount++;
			}
			if((option & BossOption.StDi).Equals(BossOption.StDi)) {
				stealthCount--;
			}
		}
		
		public Vector3 updateNodePosition() {
			var bodyHead = getAnimateBodyHead();
			var timerOffset = data.timerOffset;
			// Places the node at the animated body head plus the data's timer offset, then returns
			// the position the skill manager computes from it.
			var pos = bodyHead + timerOffset;
			
			return skillManager.updatePosition(pos);
		}
		
		public string stageString;
		public int ignoreBulletCount;
		public int stealthCount;
		
		public void addStealth(float opacityRate = 0.5f) {
			updateOption(BossOption.StAf);
			// Opacity changes only while stealth is active after the increment.
			if(stealthCount == 0) {
				return;
			}
			this.opacityRate = opacityRate;
		}
		
		public void removeStealth() {
			updateOption(BossOption.StDi);
			// Full opacity is restored only once no stealth remains.
			if(stealthCount > 0) {
				return;
			}
			opacityRate = 1f;
		}
		
		public void removeStealthByForce() {
			// The count is copied first because each removeStealth call decrements it; looping on
			// the live field would stop halfway.
			var stealthCount = this.stealthCount;
			for(int i = 0, length = stealthCount; i < length; i++) {
				removeStealth();
			}
		}
	}
}
