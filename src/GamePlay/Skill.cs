/*
 * Base class for every skill attached to a unit, giving empty virtual hooks for animation,
 * contact, display and battle events that subclasses override as needed. The lifecycle runs
 * initialize, then startWithUnit, then repeated update calls until isDone returns true or stop is
 * called. The manager and UI properties all forward through the attached unit, so they only work
 * between startWithUnit and stop.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using UnityEngine;
	using Spine;
	using QuavoLin.NotificationCenter;
	using FairyGUI;

	public class Skill : NSObject
	{
		/// <summary>
		/// Assigned to tag by initialize, so a skill reads as untagged until a caller sets a real
		/// tag.
		/// </summary>
		public		static			string					InvalidTag = "InvalidTag";
		public		static			int						UnknownId = 1000000;
		public						string					name;
		public						int						nameHashCode;
		public						Unit					unit;
		public						string					tag;
		public						bool					paused;
		public						bool					stopped;
		public						bool					started;
		public						int						order;
		public						SkillConfigObject		skillInfo;
		public						SkillState				state;
		/// <summary>
		/// The default returns the point unchanged; overriders may move it.
		/// </summary>
		public	virtual				Vector3					updatePosition(Vector3 point) { return point; }
		public	virtual				void					triggerDamage(HurtObj obj) { }
		public	virtual				void					unitUnderAttack(UnitUnderAttackObject obj) { }
		public	virtual				void					updateOpacity(float opacity) { }
		public	virtual				void					updateStage(int stage) { }
		public	virtual				void					updateVisible(bool visible) { }
		public	virtual				void					runAnimationEvent(Spine.Event eventObject) { }
		public	virtual				void					completeAnimation() { }
		public	virtual				void					beginContactWithHero(Contact contact) { }
		public	virtual				void					presolveContactWithHero(Contact contact) { }
		public	virtual				void					endContactWithHero(Contact contact) { }
		public	virtual				void					beginContactWithMonster(Contact contact) { }
		public	virtual				void					presolveContactWithMonster(Contact contact) { }
		public	virtual				void					endContactWithMonster(Contact contact) { }
		public	virtual				void					beginContactWithShip(Contact contact) { }
		public	virtual				void					presolveContactWithShip(Contact contact) { }
		public	virtual				void					endContactWithShip(Contact contact) { }
		public	virtual				void					beginContactWithBoss(Contact contact) { }
		public	virtual				void					presolveContactWithBoss(Contact contact) { }
		public	virtual				void					endContactWithBoss(Contact contact) { }
		public	virtual				void					beginContactWithSpace(Contact contact) { }
		public	virtual				void					presolveContactWithSpace(Contact contact) { }
		public	virtual				void					endContactWithSpace(Contact contact) { }
		public	virtual				void					loadDisplay() { }
		/// <summary>
		/// The default answer is false, so a plain skill does nothing at this step unless it
		/// overrides this.
		/// </summary>
		public	virtual				bool					prepareDeleteUnit() { return false; }
		public	virtual				void					changeState(string state, string s = null) { }
		public	virtual				void					addTextDisplay(TextDisplayObject obj) { }
		public	virtual				void					refreshLives(UnitLivesDisplayObject obj) { }
		public	virtual				void					addMixAnimation(UnitMixAnimationObject obj) { }
		public	virtual				void					removeMixAnimation(UnitMixAnimationObject obj) { }
		public	virtual				void					removeAllMixAnimation() { }
		public	virtual				void					addMixEffect(UnitMixEffectObject obj) { }
		public	virtual				void					updateTrack(string track) { }
		public	virtual				void					triggerCounter() { }
		public	virtual				void					updateMoveCount() { }
		public	virtual				void					skillBegin(UnitSkillNameObject obj) { }
		public	virtual				void					skillEnd(UnitSkillNameObject obj) { }
		public	virtual				void					hurtAnimationStartMix() { }
		public	virtual				void					updateSpeedRate(float speedRate) { }
		public	virtual				void					updateRadian(float radian) { }
		public	virtual				void					locusRollBack() { }
		public	virtual				void					heroCreateBullet(Unit unit) { }
		public	virtual				void					bossTransformStart(bool isRage) { }
		public	virtual				void					bossTransformStop(bool isRage) { }
		public	virtual				void					changeParticleSystem(string before, string after) { }
		public	virtual				void					pickupMagnet(Dictionary<string, object> parameters) { }
		/// <summary>
		/// Each of these properties reads from unit, so using one while unit is null (before
		/// startWithUnit or after stop) throws a NullReferenceException.
		/// </summary>
		public						NotificationCenter		noticeCenter { get{ return unit.noticeCenter; } }
		public						BattleCacheManager		cacheMgr { get{ return unit.cacheMgr; } }
		public						BattleStatisticsManager	statMgr { get{ return unit.statMgr; } }
		public						SoundManager			soundManager { get{ return unit.soundManager; } }
		public						BattleAnimeManager		animeMgr { get{ return unit.animeMgr; } }
		public						StageData				stageData { get{ return unit.stageData; } }
		public						GComponent				ui { get{ return unit.ui; } }
		public						UnitManager				unitMgr { get{ return unit.unitMgr; } }
		public						SkillBox				skillBox { get{ return unit.skillBox; } }
		public						RuleManager				ruleMgr { get{ return unit.ruleMgr; } }
		public						BattleUI				battleUI { get{ return unit.battleUI; } }
		public						BattleData				battleData { get{ return unit.battleData; } }
		public						BattleNode				battleNode { get{ return unit.battleNode; } }

		/// <summary>
		/// Resets the shared state so that a reused instance starts clean. The started flag is not
		/// cleared here; it is only set by startWithUnit.
		/// </summary>
		public	virtual	void	initialize(Dictionary<string, object> parameters)
		{
			unit = null;
			tag = InvalidTag;
			paused = false;
			stopped = false;
			// The name comes from the runtime type, so a SmokeDisplay instance is named
			// "SmokeDisplay", and nameHashCode is derived from that string.
			name = GetType().Name;
			nameHashCode = name.GetHashCode();
		}

		~Skill()
		{
			skillInfo = null;
		}

		/// <summary>
		/// Attaches the owning unit; from here on the forwarding properties resolve through it.
		/// </summary>
		public	virtual	void		startWithUnit(Unit unit)
		{
			this.unit = unit;
			started = true;
		}
		/// <summary>
		/// Clears unit, so subclasses that still need the unit or its managers in stop do their
		/// cleanup before calling base.stop, as the subclasses here do.
		/// </summary>
		public	virtual	void		stop() { stopped = true; unit = null; }
		public	virtual	void		pause() { paused = true; }
		public	virtual	void		resume() { paused = false; }
		/// <summary>
		/// A skill with no override counts as finished at once; the subclasses here return their
		/// own finish flag or false.
		/// </summary>
		public	virtual	bool		isDone() { return true; }
		public	virtual	void		update(float dt) { }
		/// <summary>
		/// By default any interruption is accepted.
		/// </summary>
		public	virtual	bool		interrupt(string skillName) { return true; }
		public	virtual	bool		checkCanSuicide() { return true; }
		public	virtual	void		getSkillInfo(Unit unit) {skillInfo = null;}
	}
}
