/*
 * Declares the phase enums that gameplay nodes step through, covering monster activation,
 * combining and removal, bullets, numbered monster skills, boss stages, ship sprint and death, and
 * PvP display, along with a ray-bullet value struct and a display option set. The status enums
 * define only names and their order, with no transitions between them. Every enum except
 * StateDisplayOption takes implicit values, so its first member, a None variant in each, is 0 and
 * is what an unassigned field or default(T) holds. Several enums share identical member lists but
 * remain separate types, so a value of one cannot be assigned to another without a cast.
 */
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// Only two values: None (0, the default) and Retransform (1).
	/// </summary>
	public enum RetransformStatus
	{
		None,
		Retransform
	}
	/// <summary>
	/// Members are numbered in declaration order, None 0 through Over 6; inserting a member shifts
	/// every later value, which matters wherever a status is stored or compared as an int.
	/// </summary>
	public enum MonsterCombinerStatus
	{
		None,
		TransformPrepare,
		Transform,
		TransformOver,
		Combine,
		Riding,
		Over
	}
	/// <summary>
	/// Its steps mirror MonsterDeactivateStatus in reverse: AppearEffect then Appear here,
	/// Disappear then DisappearEffect there, with a combiner step near the end of both.
	/// </summary>
	public enum MonsterActivatingStatus
	{
		None,
		Prepare,
		AppearEffect,
		Appear,
		CombinerTransform,
		Over
	}
	/// <summary>
	/// Internal, so it is visible only within this assembly and cannot appear in a public member's
	/// signature; most bullet and skill status enums here are internal, while the monster activate,
	/// deactivate and combiner enums are public.
	/// </summary>
	internal enum MonsterChickenStatus
	{
		None,
		Prepare,
		Change,
		Animate,
		AnimateOver,
		Over
	}
	public enum MonsterDeactivateStatus
	{
		None,
		Prepare,
		Disappear,
		DisappearEffect,
		CombinerRetransform,
		CombinerHeroEffect,
		CombinerDisappear,
		Over
	}
	public enum MonsterSkillDataType
	{
		None,
		Combiner,
		Prop
	}
	internal enum MonsterCockWarriorBladeBulletStatus
	{
		None,
		Prepare,
		Attack,
		Over
	}
	/// <summary>
	/// Same members as MonsterSnailBombBulletStatus below: Prepare, Animate, AttackOver and Over,
	/// with no Attack step between Animate and AttackOver.
	/// </summary>
	internal enum MonsterChookBombBulletStatus
	{
		None,
		Prepare,
		Animate,
		AttackOver,
		Over
	}
	internal enum MonsterSnailBombBulletStatus
	{
		None,
		Prepare,
		Animate,
		AttackOver,
		Over
	}
	internal enum MonsterSpearBulletStatus
	{
		None,
		Prepare,
		Move
	}
	internal enum MonsterEmissaryBulletStatus
	{
		None,
		Prepare,
		Stay,
		Disappear,
		Over
	}
	internal enum MonsterEmissaryBulletHurtStatus
	{
		None,
		Stay,
		Hurt
	}
	internal enum MonsterMudShieldBulletStatus
	{
		None,
		Prepare,
		Stay,
		Disappear,
		Over
	}
	internal enum MonsterMudShieldBulletHurtStatus
	{
		None,
		Stay,
		Hurt
	}
	/// <summary>
	/// Unlike the emissary and mud shield enums, it adds WillDisappear before Disappear, so
	/// Disappear is 4 here but 3 in those two.
	/// </summary>
	internal enum MonsterOctopusShieldBulletStatus
	{
		None,
		Prepare,
		Stay,
		WillDisappear,
		Disappear,
		Over
	}
	internal enum MonsterOctopusShieldBulletHurtStatus
	{
		None,
		Stay,
		Hurt
	}
	internal enum MonsterRayBulletStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
	/// <summary>
	/// A value type: assigning it or reading it through a List&lt;T&gt; indexer gives a copy, so a
	/// changed field must be written back to take effect.
	/// </summary>
	internal struct MonsterRayBulletObject
	{
		/// <summary>
		/// v1 to v4 are Vector2 while sv is a Vector3, the only field here with a z component.
		/// </summary>
		public Vector2 v1;

		public Vector2 v2;

		public Vector2 v3;

		public Vector2 v4;

		public Vector3 sv;

		public float radian;
	}
	internal enum MonsterLavaDragonBulletStatus
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterLavaDragonBulletEffectStatus
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterHiddenDragonBulletStatus
	{
		None,
		Prepare,
		Move
	}
	internal enum MonsterQualityPrepareStatus
	{
		None,
		Prepare,
		Animate,
		Waiting,
		Over
	}
	/// <summary>
	/// Ends at Shoot (3) with no Over member.
	/// </summary>
	internal enum MonsterNinjaRatBulletStatus
	{
		None,
		Prepare,
		Move,
		Shoot
	}
	internal enum MonsterElectricBulletStatus
	{
		None,
		Prepare,
		Move,
		Over
	}
	internal enum MonsterReindeerBulletStatus
	{
		None,
		Animate,
		Over
	}
	internal enum MonsterReindeerAreaBulletStatus
	{
		None,
		Animate,
		Disappear,
		Over
	}
	internal enum MonsterReindeerShieldBulletStatus
	{
		None,
		Appear,
		Stay,
		Disappear,
		DisappearEffect,
		Over
	}
	internal enum MonsterReindeerShieldBulletEffectStatus
	{
		None,
		Animate,
		Over
	}
	internal enum MonsterHippoSprayBulletStatus
	{
		None,
		Attack,
		Over
	}
	internal enum MonsterHippoSuckBulletStatus
	{
		None,
		Defense,
		Over
	}
	internal enum MonsterMarmotBombBulletStatus
	{
		None,
		Animate,
		Over
	}
	internal enum MonsterHamsterBulletStatus
	{
		None,
		Prepare,
		Stay
	}
	internal enum MonsterGameOverStatus
	{
		None,
		Animate,
		Over
	}
	public enum MonsterChaseStatus
	{
		None,
		Animate,
		Over
	}
	internal enum MonsterLifeTimeStatus
	{
		None,
		Effect,
		Over
	}
	/// <summary>
	/// Same three members as SmokeStatus: None, Prepare, Smoke.
	/// </summary>
	internal enum MultipleSmokeDisplayStatus
	{
		None,
		Prepare,
		Smoke
	}
	internal enum MutiplyLineLocusStatus
	{
		None,
		Move,
		Stay,
		Over
	}
	/// <summary>
	/// Each non-None source has a matching SpeedUp state in MultiplyRuleState, but the numbers
	/// differ: Skill is 1 while SpeedUpBySkill is 2, and Ring is 2 while SpeedUpByRing is 3, so
	/// converting between them must go by name, not by cast.
	/// </summary>
	public enum MultiplyRuleSource
	{
		None,
		Skill,
		Ring
	}
	/// <summary>
	/// Normal (1) and SpeedCut (4) have no counterpart in MultiplyRuleSource.
	/// </summary>
	public enum MultiplyRuleState
	{
		None,
		Normal,
		SpeedUpBySkill,
		SpeedUpByRing,
		SpeedCut
	}
	/// <summary>
	/// This one and the 105, 200, 266, 274, 291 and 405 enums all run Prepare, Attack, AttackOver,
	/// Over, giving Over the value 4.
	/// </summary>
	internal enum MonsterSkill100Status
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill101Status
	{
		None,
		Prepare,
		Animate,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill102Status
	{
		None,
		Attack,
		Over
	}
	internal enum MonsterSkill103Status
	{
		None,
		Prepare,
		Attack,
		Over
	}
	internal enum MonsterSkill105Status
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill106Status
	{
		None,
		Prepare,
		Attack,
		Over
	}
	internal enum MonsterSkill107Status
	{
		None,
		Prepare,
		Move,
		Animate,
		Effect,
		Over
	}
	/// <summary>
	/// Prepare, Stay, Wait, WaitOver, Over is the most repeated member list here, so Wait is 3 and
	/// Over is 5 in each type using it; a cast between two of them maps by number.
	/// </summary>
	internal enum MonsterSkill108Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}

	internal enum MonsterSkill200Status
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill266Status
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	/// <summary>
	/// AttackThrow (3) follows Attack, pushing AttackOver to 4 and Over to 5, one higher than in
	/// MonsterSkill274Status.
	/// </summary>
	internal enum MonsterSkill273Status
	{
		None,
		Prepare,
		Attack,
		AttackThrow,
		AttackOver,
		Over
	}
	internal enum MonsterSkill274Status
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill277Status
	{
		None,
		Stay,
		Leave,
		Over
	}
	/// <summary>
	/// Phases start at AttackPrepare rather than Prepare, and AttackOver (3) is the last value,
	/// with no Over.
	/// </summary>
	internal enum MonsterSkill280Status
	{
		None,
		AttackPrepare,
		Attack,
		AttackOver
	}
	internal enum MonsterSkill281Status
	{
		None,
		Prepare,
		Attack,
		Over
	}
	/// <summary>
	/// The longest skill enum: three Follow phases come after Attack (4), leaving Over at 8.
	/// </summary>
	internal enum MonsterSkill282Status
	{
		None,
		Prepare,
		Defense,
		AttackPrepare,
		Attack,
		FollowMove,
		FollowAttackPrepare,
		FollowAttack,
		Over
	}
	internal enum MonsterSkill284Status
	{
		None,
		Attack,
		Over
	}
	internal enum MonsterSkill286Status
	{
		None,
		Prepare,
		Attack,
		Over
	}
	internal enum MonsterSkill289Status
	{
		None,
		Animate,
		Over
	}
	internal enum MonsterSkill290Status
	{
		None,
		Prepare,
		Attack,
		Over
	}
	internal enum MonsterSkill291Status
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	/// <summary>
	/// Only None, Attack and AttackOver; like MonsterSkill280Status it has no Over.
	/// </summary>
	internal enum MonsterSkill292Status
	{
		None,
		Attack,
		AttackOver
	}
	internal enum MonsterSkill293Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	/// <summary>
	/// The zero member is named MonsterSkill295StatusNone, so MonsterSkill295Status.None does not
	/// exist and code written against the usual None name will not compile for this type.
	/// </summary>
	internal enum MonsterSkill295Status
	{
		MonsterSkill295StatusNone,
		Attack,
		Over
	}
	internal enum MonsterSkill296Status
	{
		None,
		Attack,
		Over
	}
	internal enum MonsterSkill297Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill298Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill299Status
	{
		None,
		Prepare,
		Stay,
		Over
	}
	/// <summary>
	/// Declaration order between types has no effect, so placing 303 before 302 or 306 before 304
	/// changes nothing; only the order within one enum sets its values.
	/// </summary>
	internal enum MonsterSkill303Status
	{
		None,
		Prepare,
		Attack,
		Over
	}
	internal enum MonsterSkill302Status
	{
		None,
		Prepare,
		Animate,
		Effect,
		Over
	}
	/// <summary>
	/// Prepare, AttackPrepare, Attack, AttackOver, Over is shared with the 293, 304, 305, 308, 310,
	/// 312, 313, 314 and 318 enums, putting Attack at 3 in each.
	/// </summary>
	internal enum MonsterSkill306Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill304Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill305Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill310Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill315Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill316Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	/// <summary>
	/// Disappear is inserted after WaitOver, so Over is 6 here rather than 5 as in the other
	/// Prepare, Stay, Wait, WaitOver lists.
	/// </summary>
	internal enum MonsterSkill319Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Disappear,
		Over
	}
	internal enum MonsterSkill307Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill308Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill309Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill311Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill312Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill313Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill314Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	/// <summary>
	/// Back takes the slot that Disappear has in MonsterSkill319Status, so Over is again 6.
	/// </summary>
	internal enum MonsterSkill317Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Back,
		Over
	}
	internal enum MonsterSkill318Status
	{
		None,
		Prepare,
		AttackPrepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill320Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill321Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill322Status
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum MonsterSkill404Status
	{
		None,
		Prepare,
		Attack,
		Over
	}
	internal enum MonsterSkill405Status
	{
		None,
		Prepare,
		Attack,
		AttackOver,
		Over
	}
	internal enum MonsterSkill415Status
	{
		None,
		Attack,
		Over
	}
	/// <summary>
	/// The zero member is spelled Nonee, and references must use that exact name.
	/// </summary>
	internal enum PomponBombBulletStatus
	{
		Nonee,
		Prepare,
		Bomb,
		Over
	}
	internal enum PomponDefenseBulletStatus
	{
		None,
		Bomb,
		Over
	}
	internal enum PomponFirstSkillStatus
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	/// <summary>
	/// Ammo1 to Ammo3 have values 1 to 3, so the number in each name equals its int value; Ammo2
	/// casts to 2.
	/// </summary>
	internal enum SnakeBurstPBulletStatus
	{
		None,
		Ammo1,
		Ammo2,
		Ammo3
	}
	internal enum ShotMissileStatus
	{
		None,
		Prepare,
		Stay,
		StayOver
	}
	internal enum MiredWitchBulletStatus
	{
		None,
		StartSpread,
		StartRadian,
		Play
	}
	public enum MiredWitchStatus
	{
		None,
		Stay,
		Over
	}
	internal enum ParabolaMissileStatus
	{
		None,
		Stay,
		StayOver
	}
	internal enum ParatrooperLocusStatus
	{
		None,
		Normal,
		Back
	}
	internal enum PathChaseStatus
	{
		None,
		Move,
		Stay,
		Over
	}
	internal enum ReflectLocusStatus
	{
		None,
		Begin,
		MoveIn,
		Over
	}
	internal enum RoundLeaveChaseStatus
	{
		None,
		Prepare,
		Stay
	}
	internal enum RandomCircleLeaveChaseStatus
	{
		None,
		Prepare,
		Stay
	}
	internal enum SuicideControlStatus
	{
		None,
		Prepare,
		Check
	}
	internal enum SALocusStatus
	{
		None,
		Stay,
		Over
	}
	internal enum ScatterGoldCoinStatus
	{
		None,
		Stay,
		Move
	}
	public enum SkillState
	{
		None,
		ToAdd,
		Stay,
		UpdateRemove,
		ToRemove,
		Remove
	}
	public enum OperationType
	{
		None,
		Attack,
		Item,
		HeroSkill,
		MonsterSkill,
		ShipSkill
	}
	internal enum ShipFuelStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
	/// <summary>
	/// Twelve members from None (0) to End (11): Follow, four Catch steps, four Dash steps,
	/// PrepareEnd and End, with no Over member.
	/// </summary>
	internal enum ShipSprintStatus
	{
		None,
		Follow,
		CatchPrepare,
		CatchChangeBg,
		Catch,
		CatchOver,
		DashBegin,
		DashPrepare,
		Dash,
		DashOver,
		PrepareEnd,
		End
	}
	internal enum SlingshotDashStatus
	{
		None,
		Prepare,
		Dash,
		Suicide
	}
	internal enum SmokeStatus
	{
		None,
		Prepare,
		Smoke
	}
	internal enum SpaceSprintExtraNodeStatus
	{
		None,
		Prepare,
		Dash1,
		Dash2,
		Dash3,
		Stay,
		Over
	}
	public enum StageMoveChaseStatus
	{
		None,
		Move,
		Stay,
		Over
	}
	public enum StageTimeChaseStatus
	{
		None,
		Move,
		Stay,
		Over
	}
	internal enum SurroundLocusStatus
	{
		None,
		Float,
		Move
	}
	/// <summary>
	/// Members carry explicit power-of-two values instead of sequential ones, so options can be
	/// combined with bitwise OR and tested with bitwise AND; no Flags attribute is applied, so
	/// ToString on a combination such as State and Delay prints 6.
	/// </summary>
	public enum StateDisplayOption
	{
		None =	1,
		State =	2,
		Delay =	4,
		HitCount =	8,
		Skill = 16,
		Damage = 16
	}
	public enum MonsterToEnemyOnceStatus
	{
		None,
		Prepare,
		Toward,
		Effect,
		Back,
		Over
	}
	internal enum PigKingBulletStatus
	{
		None,
		Move,
		Stay,
		Over
	}
	internal enum PigKingFirstSkillStatus
	{
		None,
		Prepare,
		Stay,
		StayOver,
		Over
	}
	internal enum PigKingGoldCoinStatus
	{
		None,
		Locus,
		Stay,
		Move
	}
	internal enum PigKingSecondSkillStatus
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	/// <summary>
	/// Same members in the same order as RockKingFourthStaveStatus: Out before Stay, then In, Roar
	/// and RoarOver before Over (8).
	/// </summary>
	internal enum PigKingThirdSkillStatus
	{
		None,
		Prepare,
		Out,
		Stay,
		Wait,
		In,
		Roar,
		RoarOver,
		Over
	}
	/// <summary>
	/// Thirteen phases, so Over is 12; Transform1 and Stay1 come before Transform2, which Spread
	/// follows directly.
	/// </summary>
	internal enum TheSingerDisplayStatus
	{
		None,
		Prepare,
		Showdown,
		Stay,
		Transform1,
		Stay1,
		Transform2,
		Spread,
		SpreadOver,
		Rollback,
		Catch,
		RemoveBg,
		Over
	}
	/// <summary>
	/// The three slime stage enums have identical members: None, Prepare, Atk, Over.
	/// </summary>
	internal enum SlimeThirdStageStatus
	{
		None,
		Prepare,
		Atk,
		Over
	}
	internal enum SlimeSecondStageStatus
	{
		None,
		Prepare,
		Atk,
		Over
	}
	internal enum SlimeFirstStageStatus
	{
		None,
		Prepare,
		Atk,
		Over
	}
	internal enum SlimeActivateAnimateStatus
	{
		None,
		Stay,
		Over
	}
	internal enum Slime1TransfromStatus
	{
		None,
		Prepare,
		Split,
		Move,
		Over
	}
	internal enum Slime2TransfromStatus
	{
		None,
		Prepare,
		Combine,
		Transform,
		Over
	}
	/// <summary>
	/// Only Dash1 steps are defined: reset, move, stay, prepare, dash and over, between Prepare (1)
	/// and Over (8).
	/// </summary>
	internal enum SlimeSplitDashStatus
	{
		None,
		Prepare,
		Dash1Reset,
		Dash1Move,
		Dash1Stay,
		Dash1Prepare,
		Dash1,
		Dash1Over,
		Over
	}
	/// <summary>
	/// Matches SnakeActivateWordStatus except for the extra Stay, so Word1 is 3 here but 2 there,
	/// and the two cannot share int values.
	/// </summary>
	internal enum SnakeDisplayWord1Status
	{
		None,
		Stay,
		Wait,
		Word1,
		Word2,
		Word3,
		Over
	}
	internal enum SnakeFifthSkillStatus
	{
		None,
		Stay
	}
	internal enum SnakeFirstSkillStatus
	{
		None,
		Stay,
		Out
	}
	internal enum SnakeFourthSkillStatus
	{
		None,
		Stay
	}
	internal enum SnakeSecondSkillStatus
	{
		None,
		In,
		Stay,
		Out
	}
	internal enum SnakeSeventhSkillStatus
	{
		None,
		Stay,
		Wait
	}
	internal enum SnakeActivateWordStatus
	{
		None,
		Wait,
		Word1,
		Word2,
		Word3,
		Over
	}
	internal enum SnakeSixthSkillStatus
	{
		None,
		Stay
	}
	internal enum SnakeThirdSkillStatus
	{
		None,
		Stay
	}
	internal enum SnakeTransformHeadStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
	internal enum SnitchFirstSkillStatus
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum SnitchMoveChaseStatus
	{
		None,
		Enter,
		StayPrepare,
		Stay,
		StayOver,
		Exit
	}
	public enum RankHeadNodeType
	{
		None,
		PVP,
		DailyPVP
	}
	public enum PVPRuleMoveObjectStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
	internal enum PVPRuleShowObjectStatus
	{
		None,
		Prepare,
		Stay,
		PausePrepare,
		Pause,
		Resume,
		Over
	}
	internal enum ShipActivateStatus
	{
		None,
		Prepare,
		Animate,
		Over
	}
	/// <summary>
	/// Wait (1) comes before Prepare (2), as in OldDaddySunlightBulletStatus, and three Animate
	/// steps precede Over (6).
	/// </summary>
	internal enum ShipDieStatus
	{
		None,
		Wait,
		Prepare,
		Animate,
		Animate1,
		Animate2,
		Over
	}
	/// <summary>
	/// Ends at Cycle (3) with no Over member.
	/// </summary>
	internal enum NinjaCircleRoundBulletStatus
	{
		None,
		Move,
		Stay,
		Cycle
	}
	internal enum NinjaCloakStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
	internal enum NinjaDisplayStatus
	{
		None,
		Stay
	}
	public enum NinjaFirstSkillStatus
	{
		None,
		Prepare,
		Stay,
		StayOver,
		Over
	}
	public enum NinjaSecondSkillStatus
	{
		None,
		Prepare,
		Stay,
		StayOver,
		Over
	}
	internal enum NinjaStandInBulletStatus
	{
		None,
		Stay,
		Over
	}
	public enum NinjaThirdSkillStatus
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum NinjaTranformChaseStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
	public enum NumberType
	{
		None,
		Normal,
		Multistage
	}
	internal enum OldDaddyCrackBulletStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
	public enum OldDaddyFirstSkillStatus
	{
		None,
		Prepare,
		PrepareOver,
		Over
	}
	internal enum OldDaddyHomingFollowBulletStatus
	{
		None,
		Prepare,
		Stay
	}
	internal enum OldDaddySecondSkillStatus
	{
		None,
		Prepare,
		Stay,
		Wait,
		WaitOver,
		Over
	}
	internal enum OldDaddySunlightBulletStatus
	{
		None,
		Wait,
		Prepare,
		Stay,
		Over
	}
	internal enum RockKingFirstStaveStatus
	{
		None,
		Prepare,
		Stay,
		StayOver,
		Over
	}
	internal enum RockKingFourthStaveStatus
	{
		None,
		Prepare,
		Out,
		Stay,
		Wait,
		In,
		Roar,
		RoarOver,
		Over
	}
	internal enum RockKingSecondStaveStatus
	{
		None,
		Prepare,
		Stay,
		StayOver,
		Over
	}
	internal enum RockKingThirdStaveStatus
	{
		None,
		Prepare,
		Stay,
		StayOver,
		Over
	}
	/// <summary>
	/// Seven phases ending at Hide (6) with no Over; Prepare (3) comes after Move and Stretch
	/// rather than first.
	/// </summary>
	internal enum RockKingZoneControlBulletStatus
	{
		None,
		Move,
		Stretch,
		Prepare,
		Pull,
		Stay,
		Hide
	}
	internal enum ScaleDisplayStatus
	{
		None,
		Scale,
		Stay
	}
	internal enum ShadowDragonCrackBulletStatus
	{
		None,
		Stay,
		Over
	}
	internal enum ShadowDragonFirstSkillStatus
	{
		None,
		Prepare,
		Stay,
		StayOver,
		Over
	}
	internal enum ShadowDragonFourthSkillStatus
	{
		None,
		Out,
		Prepare,
		Stay,
		Wait,
		In,
		Over
	}
	/// <summary>
	/// Starts at DisAppear (1) and ends at Appear (7) with no Over member.
	/// </summary>
	internal enum ShadowDragonSecondSkillStatus
	{
		None,
		DisAppear,
		Prepare,
		AttackPrepare,
		AttackPrepareOver,
		Attack,
		AttackOver,
		Appear
	}
	internal enum ShowSkillStatus
	{
		None,
		Prepare,
		Show,
		Over
	}
	public enum SkeletonPartGroupStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
	internal enum SwordsDuckNodeStatus
	{
		None,
		Prepare,
		Attack,
		Over
	}
	internal enum TangoFirstSkillStatus
	{
		None,
		Stay,
		Over
	}
	/// <summary>
	/// Same members as TangoThirdSkillStatus, ending at WaitOver (3) with no Over.
	/// </summary>
	internal enum TangoFourthSkillStatus
	{
		None,
		Stay,
		Wait,
		WaitOver
	}
	internal enum TangoSecondSkillStatus
	{
		None,
		Stay
	}
	internal enum TangoThirdSkillStatus
	{
		None,
		Stay,
		Wait,
		WaitOver
	}
	/// <summary>
	/// Prepare then Stay with no Over, like OldDaddyHomingFollowBulletStatus and
	/// MonsterHamsterBulletStatus.
	/// </summary>
	internal enum TangoZBulletStatus
	{
		None,
		Prepare,
		Stay
	}
}
