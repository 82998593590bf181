/*
 * Rebuilds the boss's skeleton and facing from alternate data, and manages the defense shield
 * effect. The effect is created lazily on first use and then reused. updateDefenseEffect is driven
 * by the level-1 and level-2 defense count setters. While their sum is nonzero it adds the effect,
 * and when the sum drops to zero it plays the exit animation.
 */
using DG.Tweening;
using Spine.Unity;

namespace GamePlay {
	public partial class Boss {
		public void removeSkills() {
			// Skills carrying any of the configured exception tags survive; all others are removed
			// from the skill manager.
			var needSkipTags = DataUtils.BossRemoveSkillsExceptTags;
			skillManager.removeSkillsExceptTags(needSkipTags);
		}
		
		public void resetSkeletonAnimation(int robotIndex) {
			BossData targetData = null;
			// Takes the first extra data entry whose robotIndex matches. If there is no match, the
			// boss is left entirely unchanged.
			var extraBossDatas = ObjectConvert.toList<BossData>(_config["extraBossDatas"]);
			foreach(var extraData in extraBossDatas) {
				if(extraData.robotIndex == robotIndex) {
					targetData = extraData;
					break;
				}
			}
			if(targetData == null) {
				return;
			}
			index = robotIndex;
			data = targetData.copy() as BossData;
			// Clearing the cached spine key makes the spineKey getter read the key from the new
			// data when the skeleton is rebuilt below.
			_spineKey = null;
			
			// The old skeleton is detached from the body group and its parent before the
			// replacement is created, so only one skeleton stays attached.
			_skeletonBody.removeGroup(sa);
			sa.removeFromParent();
			sa = createSkeletonAnimation(node);
		}
		public void resetSkeletonAnimationBySpineKey(string spineKey) {
			_spineKey = spineKey;
			
			_skeletonBody.removeGroup(sa);
			sa.removeFromParent();
			sa = createSkeletonAnimation(node);
		}
		
		public void resetFixDirection() {
			string fixDirection = null;
			// Resource bosses always face right; other bosses take the direction from their unit
			// data's activation config, which may be null and leave facing free.
			if(data.isResource) {
				fixDirection = Lowercase.Right;
			} else {
				var unitData = (BossUnitData)this.unitData;
				fixDirection = unitData.activateObj.fixDirection;
			}
			this.fixDirection = fixDirection;
		}
		
		public override bool checkCanUpdateCommonSkill() {
			return checkWhetherActivate();
		}
		
		private SkeletonAnimation _defenseSa;
		private bool _defenseExist;
		
		private void addDefenseEffect() {
			// The effect is fetched from the cache and attached to the fore-animation node only
			// once; later calls reuse it.
			if(!_defenseExist) {
				var spineKey = "eft_buff_12";
				_defenseSa = cacheMgr.getSkeletonAnimationForKey(spineKey);
				var nodeName = ShowTag.BattleForeAnimateNode;
				var parent = baseNode.getChild(nodeName);
				animeMgr.addChild(parent, _defenseSa, spineKey);
				_defenseSa.position = getAnimateBodyCenter();
				_defenseExist = true;
			}
			
			// Each call resyncs visibility and opacity with the boss and restarts the Buff2 then
			// Buff3 animation series, so every defense count change while defense is active
			// replays it.
			_defenseSa.visible = visible;
			_defenseSa.opacity = opacity;
			var track = new string[] {AniDefine.Buff2, AniDefine.Buff3};
			_defenseSa.runSeriesAnimation(track);
		}
		private void removeDefenseEffect() {
			if(!_defenseExist) {
				return;
			}
			// An effect that was never created, or is already hidden, gets no exit animation.
			if(!_defenseSa.visible) {
				return;
			}
			// The effect is kept rather than removed, so a later addDefenseEffect reuses it; the
			// Buff4 duration is handed to the show action.
			var trackEntry = _defenseSa.setAnimationForTrack(0, AniDefine.Buff4, false);
			_defenseSa.runShowActionByDuration(trackEntry.Animation.Duration, false);
		}
		private void updateDefenseEffect() {
			if(lv1DefenseCount + lv2DefenseCount == 0) {
				removeDefenseEffect();
				return;
			}
			addDefenseEffect();
		}
	}
}
