/*
 * Adds two more skill phase enums, three structs that each pair two Spine skeleton animations with
 * a Spine bone, and callback interfaces for skill-box dragging and touches, skill stopping, skill
 * targeting and a duck node's attack.
 */
using UnityEngine;

namespace GamePlay
{
	internal enum MonsterSkill300Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	
	internal enum MonsterSkill301Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	
	/// <summary>
	/// Copying this struct copies its three references, not the skeletons or the bone, so both
	/// copies drive the same objects.
	/// </summary>
	internal struct PigKingActivateObject
	{
		public Spine.Unity.SkeletonAnimation sa;
		
		public Spine.Bone bone;

		public Spine.Unity.SkeletonAnimation wordSa;
	}
	
	
	/// <summary>
	/// Dragging comes as two start, move and end sets; only skillBoxMoveStart gets a start point,
	/// and each touch callback receives the SkillBoxSprite involved.
	/// </summary>
	public interface SkillBoxDelegate
	{
		void skillBoxMoveStart(Vector3 start, Vector3 vector);

		void skillBoxMove(Vector3 move, Vector3 vector);

		void skillBoxMoveEnd();

		void skillBoxGCMoveStart(Vector3 vector);

		void skillBoxGCMove(Vector3 vector);

		void skillBoxGCMoveEnd();

		void skillBoxTouchEnd(AttackUI.SkillBoxSprite sprite);

		void skillBoxDisabledTouch(AttackUI.SkillBoxSprite sprite);

		void skillBoxLongPressTouchEnd(AttackUI.SkillBoxSprite sprite);
	}
	
	
	public interface SkillStopDelegate
	{
		void skillStopped();
	}
	
	
	public interface SkillTargetDataSource
	{
		Unit skillTargetGetUnit();
	}

	internal struct ShadowDragonActivateObject
	{
		public Spine.Unity.SkeletonAnimation sa;
		
		public Spine.Bone bone;

		public Spine.Unity.SkeletonAnimation wordSa;
	}
	
	internal struct SlimeActivateObject
	{
		public Spine.Unity.SkeletonAnimation sa;
		
		public Spine.Bone bone;

		public Spine.Unity.SkeletonAnimation wordSa;
	}
	
	
	internal interface SwordsDuckNodeDelegate
	{
		void playAttackAction(Unit targetUnit);
	}
	

}
