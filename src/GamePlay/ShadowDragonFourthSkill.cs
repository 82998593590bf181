/*
 * Runs a boss skill as a timed status machine. Out plays a leave track, Prepare shows a
 * bone-driven effect for two seconds, Stay starts a round that spawns minions, and Wait holds
 * until every minion is gone. In heals the boss and plays an arrival effect, and Over clears
 * everything. Each status assignment runs its entry work in the setter, while update advances the
 * timed statuses and drives the round and both effect lists every frame. A pending minion that did
 * not suicide hurts the boss; one that did adds a heal applied on In. The round pauses after each
 * bullet batch and resumes once no minions remain.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	/// <summary>
	/// Ties a skeleton to one of its bones and to a second skeleton that is repositioned from that
	/// bone.
	/// </summary>
	public class ShadowDragonFourthSkillSaObject : object
	{
		public Spine.Unity.SkeletonAnimation sa;
		public Spine.Bone bone;
		public Spine.Unity.SkeletonAnimation wordSa;
	}

	public class ShadowDragonFourthSkill : ShadowDragonSkill
	{
		private string BossTrackShadowDragonFourthSkillLeave = "ShadowDragonFourthSkillLeave";
		
		/// <summary>
		/// Seconds spent in the current timed status; every status assignment resets it to zero.
		/// </summary>
		private float _currentDelay;
		/// <summary>
		/// Length of the current timed status, set by the Out, Prepare and In entries.
		/// </summary>
		private float _delay;
		/// <summary>
		/// Minions that left by suicide; each one adds one heal when In is entered.
		/// </summary>
		private int _suicideCount;
		/// <summary>
		/// Out-effect entries; all of them share one parent skeleton and differ only by bone and
		/// child.
		/// </summary>
		private ExtendList<ShadowDragonFourthSkillSaObject> _outSas;
		/// <summary>
		/// In-effect entries, one per figure, each with its own pair of skeletons.
		/// </summary>
		private ExtendList<ShadowDragonFourthSkillSaObject> _inSas;
		
		public ShadowDragonFourthSkill() : base() {}
		
		private ShadowDragonFourthSkillStatus _status;
		/// <summary>
		/// Any assignment runs the entry work for the new status, even if it equals the current
		/// one, so each transition must assign exactly once.
		/// </summary>
		private ShadowDragonFourthSkillStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				_currentDelay = 0;

				Boss boss = (Boss)unit;
				if (_status == ShadowDragonFourthSkillStatus.Out) {
					// The leave track's length becomes the Out duration.
					_delay = boss.setTrack(BossTrackShadowDragonFourthSkillLeave);
					addLv1Defense();
				}
				else if (_status == ShadowDragonFourthSkillStatus.Prepare) {
					createOutAnimation();
					// Prepare lasts a fixed two seconds, whatever the effect's animation length.
					_delay = 2;
				}
				else if (_status == ShadowDragonFourthSkillStatus.Stay) {
					removeLv1Defense();
					// Once started, the round drives the minion waves, and roundStop later moves
					// to Wait.
					_roundObject.start();
				}
				else if (_status == ShadowDragonFourthSkillStatus.Wait) {
				}
				else if (_status == ShadowDragonFourthSkillStatus.In) {
					addLv1Defense();
					_delay = boss.setTrackByStatus(global::BossTrack.Activate);
					// One heal per suicided minion: with cure 0.02, maxLives 1000 and three
					// suicides, the boss is cured by 20 three times.
					for (int i = 0; i < _suicideCount; i ++) {
						boss.cure(_config.floatValue("cure") * boss.maxLives);
					};
					createInAnimation();
				}
				else if (_status == ShadowDragonFourthSkillStatus.Over) {
					removeLv1Defense();
					removeOutAnimation();
					removeInAnimation();
					// Marks a normal end so that stop does not enter Over a second time.
					_normalOver = true;
				}
			}
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_outSas = new ExtendList<ShadowDragonFourthSkillSaObject>();
			_inSas = new ExtendList<ShadowDragonFourthSkillSaObject>();
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			
			status = ShadowDragonFourthSkillStatus.Out;
		}
		
		/// <summary>
		/// Timed statuses compare accumulated dt against _delay, while Stay and Wait advance on
		/// minion state and round callbacks instead. Both effect lists update in every status, so
		/// their skeletons keep following their bones.
		/// </summary>
		public override void update(float dt)
		{
			base.update(dt);
			_roundObject.update(dt);

			if (_status == ShadowDragonFourthSkillStatus.Out) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ShadowDragonFourthSkillStatus.Prepare;
				}
			}
			else if (_status == ShadowDragonFourthSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ShadowDragonFourthSkillStatus.Stay;
				}
			}
			else if (_status == ShadowDragonFourthSkillStatus.Stay) {
				updateMinions(dt);
			}
			else if (_status == ShadowDragonFourthSkillStatus.Wait) {
				bool gone = updateMinions(dt);
				if (gone) {
					status = ShadowDragonFourthSkillStatus.In;
				}
			}
			else if (_status == ShadowDragonFourthSkillStatus.In) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ShadowDragonFourthSkillStatus.Over;
				}
			}
			updateOutAnimation(dt);
			updateInAnimation(dt);
		}
		
		/// <summary>
		/// Returns true only when the minion list is empty and the counter is zero, and in that
		/// case it also resumes a round paused by roundCreateBullet. Pending minions are purged
		/// first, so the check sees this frame's removals.
		/// </summary>
		private bool updateMinions(float dt)
		{
			updatePrepareDeleteUnit();
			if (_minions.Count > 0) {
				return false;
			}
			if (_minionCount > 0) {
				return false;
			}
			if (_roundObject.paused) {
				_roundObject.paused = false;
			}
			return true;
		}
		
		public override void stop()
		{
			if (!_normalOver) {
				status = ShadowDragonFourthSkillStatus.Over;
			}
			base.stop();
		}

		/// <summary>
		/// Called when the round finishes; Wait then lasts until the last minion is gone.
		/// </summary>
		public override void roundStop(RoundObject roundObject)
		{
			status = ShadowDragonFourthSkillStatus.Wait;
		}

		// 暂停回合
		public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
		{
			base.roundCreateBullet(bulletObjs, roundObject);
			// The next batch waits until updateMinions finds every current minion gone.
			roundObject.paused = true;
		}
		
		// 清理待删除的召唤物
		private void updatePrepareDeleteUnit()
		{
			// The snapshot is taken before removal, so each pending minion is handled once and the
			// counter drops by the same number.
			List<Unit> waitDelUnits = _minions.FindAll((x) => {
				return x.waitingDelete;
			});
			if (waitDelUnits.Count == 0) {
				return;
			}
			foreach (Unit bearUnit in waitDelUnits.ToArray()) {
				if (!bearUnit.otherData.UnitSuicide) {
					// Damage is a fraction of max lives, capped at one below current lives so it
					// never kills. With damage 0.05 and maxLives 1000 it is 50; with 30 lives left
					// it becomes 29, and with 1 left it is 0 and skipped.
					float hpValue = _config.floatValue("damage") * unit.maxLives;
					hpValue = Mathf.Min(unit.currentLives - 1, hpValue);
					if (!FloatConvert.isZero(hpValue)) {
						Boss boss = (Boss)unit;
						boss.hurt(hpValue, boss.getCurrentEnemy());
					}
				}
				else {
					// A suicide does no damage and is only counted for the heal on In.
					_suicideCount ++;
				}
			}
			_minions.RemoveAll((x) => {
				return x.waitingDelete;
			});
			_minionCount -= waitDelUnits.Count;
		}

		#region out animation
		
		private void createOutAnimation()
		{
			Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_24", false);
			// One layer below the boss, so the effect draws behind it.
			unit.node.parent.addChild(sa, unit.node.zOrder - 1);
			sa.runRemoveActionByAnimation("boss1");
			sa.position = ObjectConvert.toVector3(unit.getOtherInfo("eftboss24Point"), Vector3.zero);
			
			// Sixteen child skeletons, one per bone g1 to g16, alternate between hold1 and hold2:
			// i = 0 gives hold1 on g1, and i = 1 gives hold2 on g2.
			for (int i = 0; i < 16; i++) {
				Spine.Unity.SkeletonAnimation wordSa = cacheMgr.getSkeletonAnimationForKey("eft_boss_24", false);
				sa.addChild(wordSa);
				string track = "hold" + (i % 2 + 1);
				wordSa.setAnimationForTrack(0, track, true);
				string boneName = "g" + (i + 1);
				Spine.Bone bone = sa.Skeleton.FindBone(boneName);
				// The bone transform is copied at once, so the child appears in place before the
				// first update.
				wordSa.position = new Vector3(bone.WorldX, bone.WorldY);
				wordSa.rotation = bone.WorldRotationX;
				wordSa.scaleX = bone.WorldScaleX;
				wordSa.scaleY = bone.WorldScaleY;

				ShadowDragonFourthSkillSaObject outSa = new ShadowDragonFourthSkillSaObject();
				outSa.sa = sa;
				outSa.bone = bone;
				outSa.wordSa = wordSa;
				_outSas.Add(outSa);
			}
		}
		
		/// <summary>
		/// Copies each bone's world transform onto its child skeleton every frame. Once the shared
		/// parent skeleton is detached, its entries are dropped; the children are not removed here
		/// because they were added as its children.
		/// </summary>
		private void updateOutAnimation(float dt)
		{
			bool needDel = false;
			foreach (ShadowDragonFourthSkillSaObject saObject in _outSas.ToArray) {
				Spine.Unity.SkeletonAnimation sa = saObject.sa;
				Spine.Unity.SkeletonAnimation wordSa = saObject.wordSa;
				if (!sa.parentExist) {
					needDel = true;
					continue;
				}

				Spine.Bone bone = saObject.bone;
				wordSa.position = new Vector3(bone.WorldX, bone.WorldY);
				wordSa.rotation = bone.WorldRotationX;
				wordSa.scaleX = bone.WorldScaleX;
				wordSa.scaleY = bone.WorldScaleY;
			}
			if (needDel) {
				_outSas.RemoveAll((x) => {
					return !x.sa.parentExist;
				});
			}
		}
		
		private void removeOutAnimation()
		{
			foreach (ShadowDragonFourthSkillSaObject saObject in _outSas.ToArray) {
				Spine.Unity.SkeletonAnimation sa = saObject.sa;
				// Every entry holds the same parent skeleton, so after the first removal the
				// parentExist check skips the rest.
				if (sa.parentExist) {
					sa.removeFromParent();
				}
			}
			_outSas.Clear();
		}
		
		#endregion

		#region in animation
		
		/// <summary>
		/// Eight figures, each with an animation name, a bone and a value d that is passed to both
		/// actions of that figure's skeletons, so the figures are staggered from 0 to 1.1.
		/// </summary>
		private void createInAnimation()
		{
			List<Dictionary<string, object>> dataList = new List<Dictionary<string, object>>(){
				new Dictionary<string, object>(){
					{"d", 0f},
					{"community", "1"},
					{"bone", "g1"},
				},
				new Dictionary<string, object>(){
					{"d", 0.16666667f},
					{"community", "2"},
					{"bone", "g2"},
				},
				new Dictionary<string, object>(){
					{"d", 0.33333334f},
					{"community", "3"},
					{"bone", "g3"},
				},
				new Dictionary<string, object>(){
					{"d", 0.6333333f},
					{"community", "4"},
					{"bone", "g4"},
				},
				new Dictionary<string, object>(){
					{"d", 0.8f},
					{"community", "5"},
					{"bone", "g5"},
				},
				new Dictionary<string, object>(){
					{"d", 0.9f},
					{"community", "6"},
					{"bone", "g6"},
				},
				new Dictionary<string, object>(){
					{"d", 1f},
					{"community", "7"},
					{"bone", "g7"},
				},
				new Dictionary<string, object>(){
					{"d", 1.1f},
					{"community", "8"},
					{"bone", "g8"},
				},
			};
			foreach (Dictionary<string, object> figure in dataList) {
				createSkeletonAnimation(figure);
			}

			// A separate effect on the unit forwards its Spine events to the unit. It is not added
			// to _inSas, so removeInAnimation does not touch it.
			Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_22", false);
			unit.addChild(sa, global::Floor.TenthFloor);
			sa.runRemoveActionByAnimation("boss4");
			sa.state.Event += (trackEntry, e) =>
			{
				unit.runAnimationEvent(e);
			};
		}

		/// <summary>
		/// Builds two hidden, mirrored skeletons under the boss's parent. One plays the figure's
		/// animation. The other loops fly2 and is placed at the named bone, whose position is
		/// converted from the first skeleton's space into the unit's base node space.
		/// </summary>
		private void createSkeletonAnimation(Dictionary<string, object> figure)
		{
			float d = figure["d"].toFloat();
			string community = figure["community"].toString();
			string boneName = figure["bone"].toString();

			Boss boss = (Boss)unit;

			global::Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("Boss2106", false);
			boss.parent.addChild(sa, boss.zOrder + 1);
			sa.position = boss.position;
			sa.visible = false;
			sa.scaleX = -1;
			sa.runRemoveActionByAnimation(community, d, true);
			
			Spine.Bone bone = sa.Skeleton.FindBone(boneName);
			Spine.Unity.SkeletonAnimation wordSa = cacheMgr.getSkeletonAnimationForKey("Boss2106", false);
			boss.parent.addChild(wordSa, boss.zOrder + 1);
			wordSa.position = unit.baseNode.convertToNodeSpace(sa.convertToWorldSpace(new Vector3(bone.WorldX, bone.WorldY)));
			wordSa.setAnimationForTrack(0, "fly2", true);
			wordSa.visible = false;
			wordSa.runShowActionByDuration(d, true);
			// No figure supplies scale, so it is 1 and the fly2 skeleton gets scaleX -1 and scaleY
			// 1.
			float scale = figure.floatValue("scale", 1);
			wordSa.scaleX = -1 * scale;
			wordSa.scaleY = scale;
			
			ShadowDragonFourthSkillSaObject inSa = new ShadowDragonFourthSkillSaObject();
			inSa.sa = sa;
			inSa.bone = bone;
			inSa.wordSa = wordSa;
			_inSas.Add(inSa);
		}
		
		/// <summary>
		/// Keeps each fly2 skeleton on its bone. Unlike the out effect, the fly2 skeleton is a
		/// sibling under the boss's parent, so it is removed explicitly once its partner is
		/// detached.
		/// </summary>
		private void updateInAnimation(float dt)
		{
			bool needDel = false;
			foreach (ShadowDragonFourthSkillSaObject saObject in _inSas.ToArray) {
				Spine.Unity.SkeletonAnimation sa = saObject.sa;
				Spine.Unity.SkeletonAnimation wordSa = saObject.wordSa;
				if (!sa.parentExist) {
					wordSa.removeFromParent();
					needDel = true;
					continue;
				}
				
				Spine.Bone bone = saObject.bone;
				wordSa.position = unit.baseNode.convertToNodeSpace(sa.convertToWorldSpace(new Vector3(bone.WorldX, bone.WorldY)));
			}
			if (needDel) {
				_inSas.RemoveAll((x) => {
					return !x.sa.parentExist;
				});
			}
		}
		
		private void removeInAnimation()
		{
			// Detaches both skeletons of every entry, whatever their state, before the list is
			// emptied.
			foreach (ShadowDragonFourthSkillSaObject saObject in _inSas.ToArray) {
				saObject.sa.removeFromParent();
				saObject.wordSa.removeFromParent();
			}
			_inSas.Clear();
		}
		
		#endregion
	}
}
