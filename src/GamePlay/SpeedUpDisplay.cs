/*
 * Each frame reads the multiply rule state from the battle UI's score node and plays the matching
 * speed-up visuals on a Ship unit. Two cover skeletons follow the unit's "eft_2" bone, tail
 * skeletons follow tail bones, and a full-screen line skeleton sits in the back layer. Setting
 * ruleState runs the old state's stop action and then the new state's start action. Skill mode
 * also swaps particle systems, sets beAttackedObject.result to false and turns on
 * MultiplyRule.screenAttract; leaving it undoes these and clears the screen. isDone is always
 * false, so only stop ends the skill.
 */
namespace GamePlay
{
	using UnityEngine;
	using System.Collections.Generic;
	using Spine;
	using Spine.Unity;


	/// <summary>
	/// Pairs a skeleton bone with the effect skeleton kept on it.
	/// </summary>
	internal class SpeedUpDisplayFollowObject
	{
		public		Spine.Bone				bone;
		public		SkeletonAnimation		sa;
	}

	public class SpeedUpDisplay : SkillInterval
	{
		private SpeedUpDisplayFollowObject	_coverByRingObj;
		private SpeedUpDisplayFollowObject	_coverBySkillObj;
		private MultiplyRuleState			_ruleState;
		private	AttackUI.ScoreNode			_scoreNode;
		private	SkeletonAnimation			_lineSa;
		private	ExtendList<SpeedUpDisplayFollowObject>	_tailObjs;
		private	MultiplyRuleState			ruleState
		{
			set
			{
				// Transitions happen only on change. For example, going from SpeedUpByRing to
				// SpeedUpBySkill runs the ring stop action and then the skill start action; any
				// other state only stops the old visuals.
				if(_ruleState==value)return;
				if (_ruleState == MultiplyRuleState.SpeedUpByRing) { runSpeedUpByRingStopAction(); }
				else if (_ruleState == MultiplyRuleState.SpeedUpBySkill) { runSpeedUpBySkillStopAction(); }
				_ruleState = value;
				if (_ruleState == MultiplyRuleState.SpeedUpByRing) { runSpeedUpByRingStartAction(); }
				else if (_ruleState == MultiplyRuleState.SpeedUpBySkill) { runSpeedUpBySkillStartAction(); }
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_tailObjs = new ExtendList<SpeedUpDisplayFollowObject>();
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit (unit);
			// The cast throws if the UI's score node is not an AttackUI.ScoreNode.
			_scoreNode = (AttackUI.ScoreNode)battleUI.uiNode.m_scoreNode;
			// create ring object
			_coverByRingObj = new SpeedUpDisplayFollowObject();
			_coverByRingObj.bone = this.unit.sa.Skeleton.FindBone("eft_2");
			_coverByRingObj.sa = cacheMgr.getSkeletonAnimationForKey("eft_resource_19");
			// The covers are children of the unit's skeleton, so update can use the bone's world
			// coordinates directly as their local position.
			this.unit.sa.addChild(_coverByRingObj.sa, 1);
			_coverByRingObj.sa.visible = false;
			// create skill object
			_coverBySkillObj = new SpeedUpDisplayFollowObject();
			_coverBySkillObj.bone = this.unit.sa.Skeleton.FindBone("eft_2");
			_coverBySkillObj.sa = cacheMgr.getSkeletonAnimationForKey("eft_resource_20");
			this.unit.sa.addChild(_coverBySkillObj.sa, 1);
			_coverBySkillObj.sa.visible = false;
			// create all line
			_lineSa = cacheMgr.getSkeletonAnimationForKey("eft_resource_21");
			this.unit.baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(this._lineSa);
			// Example: a space box of 1334 by 750 gives a scale of 2 on both axes.
			_lineSa.scaleX = battleData.spaceBox.width / 1334f * 2;
			_lineSa.scaleY = battleData.spaceBox.height / 750f * 2;
			_lineSa.visible = false;
			//create ship tail
			Ship ship = (Ship)this.unit;
			// A ship whose shipId is 2 gets two tails, on "eft_tail" and "eft_tail1"; any other
			// ship gets one.
			var eftTags = (ship.data.shipId == 2) ? new string[] {"eft_tail","eft_tail1"}:new string[] {"eft_tail"};
			foreach(var eftTag in eftTags)
			{
				SpeedUpDisplayFollowObject tailObj = new SpeedUpDisplayFollowObject();
				_tailObjs.Add(tailObj);
				SkeletonAnimation saChild = cacheMgr.getSkeletonAnimationForKey("eft_resource_20");
				// Tails hang on unit.node rather than the skeleton, so update converts their bone
				// positions through world space.
				this.unit.node.addChild(saChild);
				saChild.visible = false;
				tailObj.sa = saChild;
				tailObj.bone = this.unit.sa.Skeleton.FindBone(eftTag);
			}
		}

		public override void update(float dt)
		{
			base.update(dt);
			_coverByRingObj.sa.position = new Vector3(_coverByRingObj.bone.WorldX, _coverByRingObj.bone.WorldY);
			_coverBySkillObj.sa.position = new Vector3(_coverBySkillObj.bone.WorldX, _coverBySkillObj.bone.WorldY);
			foreach(var tailObj in _tailObjs.ToArray)
			{
				tailObj.sa.position = tailObj.sa.parent.convertToNodeSpace(unit.sa.convertToWorldSpace(tailObj.bone.WorldX, tailObj.bone.WorldY));
			}
			// The state is applied after the effects are repositioned, so start and stop actions
			// see this frame's bone positions.
			this.ruleState = _scoreNode.ruleState;
		}

		public override void stop()
		{
			// Stopping while in skill mode restores the particle system, the attack result and
			// screenAttract without playing the exit animations or clearing the screen.
			if (_ruleState == MultiplyRuleState.SpeedUpBySkill) {
				this.unit.skillManager.changeParticleSystem("Particle12","Particle2");
				((Ship)this.unit).beAttackedObject.result = true;
				MultiplyRule.screenAttract = false;
			}
			foreach(var tailObj in _tailObjs.ToArray) { tailObj.sa.removeFromParent(); }
			_tailObjs.Clear();
			INodeChild.removeFromParent(ref this._lineSa);
			INodeChild.removeFromParent(ref this._coverBySkillObj.sa);
			INodeChild.removeFromParent(ref this._coverByRingObj.sa);
			_coverByRingObj = null;
			_coverBySkillObj = null;
			base.stop();
		}

		public override bool isDone() { return false; }



		private void runSpeedUpByRingStartAction()
		{
			INodeAction.stopAllActions(_coverByRingObj.sa);
			_coverByRingObj.sa.visible = true;
			_coverByRingObj.sa.setAnimationForTrack(0, "resource1", true);
			battleUI.runSpeedUpScoreAnimation(2);
		}

		private void runSpeedUpBySkillStartAction()
		{
			// A one-off burst skeleton is added on top of the unit and removed after its
			// "resource4" animation.
			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_resource_20");
			this.unit.node.addChild(sa, Floor.TopFloor);
			sa.position = new Vector3(_coverBySkillObj.bone.WorldX, _coverBySkillObj.bone.WorldY);
			sa.runRemoveActionByAnimation("resource4");
			INodeAction.stopAllActions(_coverBySkillObj.sa);
			_coverBySkillObj.sa.visible = true;
			_coverBySkillObj.sa.setAnimationForTrack(0, "resource2", true);
			this.unit.skillManager.changeParticleSystem("Particle2","Particle12");
			INodeAction.stopAllActions(_lineSa);
			_lineSa.visible = true;
			_lineSa.runSeriesAnimation("appear", "hold");
			foreach(var tailObj in _tailObjs.ToArray)
			{
				INodeAction.stopAllActions(tailObj.sa);
				tailObj.sa.visible = true;
				var trackEntry = tailObj.sa.setAnimationForTrack(0, "resource1", false);
				tailObj.sa.runShowActionByDuration(trackEntry.Animation.Duration, false);
			}
			battleUI.runSpeedUpScoreAnimation(1);
			Ship ship = (Ship)this.unit;
			ship.beAttackedObject.result = false;
			MultiplyRule.screenAttract=true;
		}

		private void runSpeedUpByRingStopAction()
		{
			INodeAction.stopAllActions(_coverByRingObj.sa);
			var track = _coverByRingObj.sa.setAnimationForTrack(0, "resource2", false);
			_coverByRingObj.sa.runShowActionByDuration(track.Animation.Duration, false);

		}

		private void runSpeedUpBySkillStopAction()
		{
			INodeAction.stopAllActions(_coverBySkillObj.sa);
			var track = _coverBySkillObj.sa.setAnimationForTrack(0, "resource3", false);
			_coverBySkillObj.sa.runShowActionByDuration(track.Animation.Duration, false);
			this.unit.skillManager.changeParticleSystem("Particle12","Particle2");
			INodeAction.stopAllActions(_lineSa);
			_lineSa.runShowActionByDuration(_lineSa.setAnimation("disappear", false, 0), false);
			Ship ship = (Ship)this.unit;
			ship.beAttackedObject.result = true;
			// After leaving skill mode the ship clears the screen with radius 4 and the maximum
			// constant number object.
			var cleanParams = new Dictionary<string, object>();
			cleanParams["radius"] = 4;
			cleanParams["number"] = Unit.getMaxConstantNumberObject();
			ship.cleanScreen(cleanParams);
			MultiplyRule.screenAttract=false;
		}
	}
}
