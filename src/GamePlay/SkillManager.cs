/*
 * Runs the skills attached to one unit, kept in a list sorted by order, and forwards unit events
 * such as contacts, animation, state and display changes to each running skill. Each skill moves
 * through SkillState values. Adds and removals requested while update walks the list are deferred
 * by marking the skill ToAdd or ToRemove, and midUpdate applies them before calling the list's own
 * update. On add, the skill's config entry decides whether existing skills block it, get paused or
 * get interrupted. stop returns both lists to the DataUtils pool they came from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Spine;
using SkillConfigs = System.Collections.Generic.Dictionary<string, SkillConfigObject>;
using Parameters = System.Collections.Generic.Dictionary<string, object>;

namespace GamePlay
{
	public class SkillManager
	{
		public Unit unit;
		/// <summary>
		/// When false, addSkill ignores new skills; stop clears it.
		/// </summary>
		public bool enabled;


		private SkillConfigs _skillConfig;
		private ExtendList<Skill> _skills;
		/// <summary>
		/// Set only while update walks its snapshot; addSkill, removeSkill and both cleanup steps
		/// defer their work while it is true.
		/// </summary>
		private bool _updateLocked;
		/// <summary>
		/// Skills added under the lock wait here in state ToAdd until cleanAddTodoThings replays
		/// them through addSkill.
		/// </summary>
		private ExtendList<Skill> _toAdds;

		public SkillManager(SkillConfigs configDict)
		{
			_skillConfig = configDict;
            _skills = SingletonData<DataUtils>.Instance.popSkill();
			_skills.autoUpdate = false;
			_toAdds = SingletonData<DataUtils>.Instance.popSkill();
			enabled = true;
		}

		public Vector3 updatePosition(Vector3 point)
		{
			Vector3 tempPoint = point;
			// Each skill receives the point returned by the previous one, so the result depends on
			// list order.
			foreach (Skill skill in getAllSkills()) {
				tempPoint = skill.updatePosition (tempPoint);
			}
			return tempPoint;
		}

		public void updateVisible(bool visible)
		{
			foreach (Skill skill in getAllSkills()) {
				skill.updateVisible (visible);
			}
		}

		public void updateOpacity(float opacity)
		{
			foreach (var skill in getAllSkills()) {
				skill.updateOpacity (opacity);
			}
		}

		public void runAnimationEvent(Spine.Event eventObject)
		{
			if (eventObject == null) {
				return;
			}
			foreach (var skill in getAllSkills()) {
				skill.runAnimationEvent (eventObject);
			}
		}

		public void completeAnimation()
		{
			foreach (var skill in getAllSkills())
			{
				skill.completeAnimation ();
			}
		}

		/// <summary>
		/// Returns true when no running skill objects, including when none are running.
		/// </summary>
		public bool checkCanSuicide()
		{
			foreach (var skill in getAllSkills()) {
				if (!skill.checkCanSuicide ()) {
					return false;
				}
			}
			return true;
		}

		public void updateStage(int stage)
		{
			foreach (var skill in getAllSkills())
			{
				skill.updateStage (stage);
			}
		}

		public void triggerDamage(HurtObj obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.triggerDamage (obj);
			}
		}

		public void unitUnderAttack(UnitUnderAttackObject obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.unitUnderAttack (obj);
			}
		}

		public void beginContactWithBoss(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.beginContactWithBoss (contact);
			}
		}

		public void presolveContactWithBoss(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.presolveContactWithBoss (contact);
			}
		}

		public void endContactWithBoss(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.endContactWithBoss (contact);
			}
		}

		public void beginContactWithShip(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.beginContactWithShip (contact);
			}
		}

		public void presolveContactWithShip(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.presolveContactWithShip (contact);
			}
		}

		public void endContactWithShip(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.endContactWithShip (contact);
			}
		}

		public void beginContactWithMonster(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.beginContactWithMonster (contact);
			}
		}

		public void presolveContactWithMonster(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.presolveContactWithMonster (contact);
			}
		}

		public void endContactWithMonster(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.endContactWithMonster (contact);
			}
		}

		public void beginContactWithHero(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.beginContactWithHero (contact);
			}
		}

		public void presolveContactWithHero(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.presolveContactWithHero (contact);
			}
		}

		public void endContactWithHero(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.endContactWithHero (contact);
			}
		}

		public void beginContactWithSpace(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.beginContactWithSpace (contact);
			}
		}

		public void presolveContactWithSpace(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.presolveContactWithSpace (contact);
			}
		}

		public void endContactWithSpace(Contact contact)
		{
			foreach (var skill in getAllSkills())
			{
				skill.endContactWithSpace (contact);
			}
		}

		public void loadDisplay()
		{
			// Passes true, so getAllSkills reads _skills.ToArray here instead of _skills.Array.
			foreach (var skill in getAllSkills(true))
			{
				skill.loadDisplay ();
			}
		}

		public void prepareDeleteUnit()
		{
			foreach (var skill in getAllSkills())
			{
				skill.prepareDeleteUnit ();
			}
		}

		public void changeState(string state, string s = null)
		{
			foreach (var skill in getAllSkills())
			{
				skill.changeState (state, s);
			}
		}

		public void addTextDisplay(TextDisplayObject obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.addTextDisplay (obj);
			}
		}

		public void refreshLives(UnitLivesDisplayObject obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.refreshLives (obj);
			}
		}

		public void addMixAnimation(UnitMixAnimationObject obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.addMixAnimation (obj);
			}
		}

		public void removeMixAnimation(UnitMixAnimationObject obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.removeMixAnimation (obj);
			}
		}

		public void removeAllMixAnimation()
		{
			foreach (var skill in getAllSkills())
			{
				skill.removeAllMixAnimation ();
			}
		}

		public void addMixEffect(UnitMixEffectObject obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.addMixEffect (obj);
			}
		}

		public void updateTrack(string track)
		{
			foreach (var skill in getAllSkills())
			{
				skill.updateTrack (track);
			}
		}

		public void triggerCounter()
		{
			foreach (var skill in getAllSkills())
			{
				skill.triggerCounter ();
			}
		}

		public void updateMoveCount()
		{
			foreach (var skill in getAllSkills())
			{
				skill.updateMoveCount ();
			}
		}

		public void skillBegin(UnitSkillNameObject obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.skillBegin (obj);
			}
		}

		public void skillEnd(UnitSkillNameObject obj)
		{
			foreach (var skill in getAllSkills())
			{
				skill.skillEnd (obj);
			}
		}

		public void hurtAnimationStartMix()
		{
			foreach (var skill in getAllSkills())
			{
				skill.hurtAnimationStartMix ();
			}
		}

		public void updateSpeedRate(float speedRate)
		{
			foreach (var skill in getAllSkills())
			{
				skill.updateSpeedRate (speedRate);
			}
		}

		public void updateRadian(float radian)
		{
			foreach (var skill in getAllSkills())
			{
				skill.updateRadian (radian);
			}
		}

		public void locusRollBack()
		{
			foreach (var skill in getAllSkills())
			{
				skill.locusRollBack ();
			}
		}

		public void heroCreateBullet(Unit unit)
		{
			foreach (var skill in getAllSkills())
			{
				skill.heroCreateBullet (unit);
			}
		}

		public void bossTransformStart(bool isRage)
		{
			foreach (var skill in getAllSkills())
			{
				skill.bossTransformStart (isRage);
			}
		}

		public void bossTransformStop(bool isRage)
		{
			foreach (var skill in getAllSkills())
			{
				skill.bossTransformStop (isRage);
			}
		}

		public void changeParticleSystem(string before, string after)
		{
			foreach (var skill in getAllSkills())
			{
				skill.changeParticleSystem (before, after);
			}
		}

		public void pickupMagnet(Parameters parameters)
		{
			foreach (var skill in getAllSkills())
			{
				skill.pickupMagnet (parameters);
			}
		}

		~SkillManager()
		{
			// Only drops the config reference; the pooled lists are handed back in stop.
			_skillConfig = null;
		}

		/// <summary>
		/// The order matters: the skill must load its info and pass checkCanRun before it pauses or
		/// interrupts others, and only then is it inserted and started. A skill already done right
		/// after starting is removed at once.
		/// </summary>
		public void addSkill(Skill skill)
		{
			if (!enabled) {
				return;
			}
			if (_updateLocked) {
				// Only a fresh skill in state None is queued, so a skill already queued or running
				// is not queued a second time.
				if (skill.state == SkillState.None) {
					skill.state = SkillState.ToAdd;
					_toAdds.Add (skill);
				}
				return;
			}
			skill.getSkillInfo (unit);
			bool isCanRun = checkCanRun (skill);
			if (!isCanRun) {
				return;
			}
			checkCanPause (skill);
			checkCanStop (skill);
			startSkill (skill);
			if (skill.isDone()) {
				removeSkill (skill);
			}
		}

		/// <summary>
		/// Scans from the end for the last skill whose order is at most the new one and inserts
		/// right after it, so equal orders keep arrival order. Example: orders [0,2,2,5] and a new
		/// order 2 stops at index 2 and inserts at 3; if every order is larger, index stays 0.
		/// </summary>
		private void startSkill(Skill skill)
		{
			int index = 0;
			for (int i = _skills.Count - 1; i >= 0; i--) {
				var one = _skills [i];
				if (one.order <= skill.order) {
					index = i + 1;
					break;
				}
			}
			_skills.Insert (index, skill);
			skill.state = SkillState.Stay;
			skill.startWithUnit (unit);
		}

		/// <summary>
		/// Refuses the skill if any other listed skill's nameHashCode is in its canPreventBy ids.
		/// With no config entry, or canPreventByExist false, it always allows. The break leaves
		/// only the inner loop, but ret stays false.
		/// </summary>
		private bool checkCanRun(Skill skill)
		{
			bool ret = true;
			var info = getSkillInfo (skill);
			if (info == null) {
				return ret;
			}
			if (!info.canPreventByExist) {
				return ret;
			}
			var preventIds = info.canPreventBy;
			foreach (var preventId in preventIds) {
				foreach (var one in _skills.Array) {
					if (one == skill) {
						continue;
					}
					if (one.nameHashCode == preventId) {
						ret = false;
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Pauses every other listed skill whose nameHashCode is in the new skill's canPause ids;
		/// they stay in the list.
		/// </summary>
		private void checkCanPause(Skill skill)
		{
			var info = getSkillInfo (skill);
			if (info == null) {
				return;
			}
			if (!info.canPauseExist) {
				return;
			}
			var pauseIds = info.canPause;
			foreach (var pauseId in pauseIds)
			{
				foreach (var one in _skills.Array) {
					if (one == skill) {
						continue;
					}
					if (one.nameHashCode == pauseId)
					{
						one.pause ();
					}
				}
			}
		}

		private void checkCanStop(Skill skill)
		{
			var info = getSkillInfo (skill);
			if (info == null) {
				return;
			}
			if (!info.canInterruptExist) {
				return;
			}
			var stopIds = info.canInterrupt;
			foreach (var stopId in stopIds)
			{
				foreach (var one in _skills.Array) {
					if (one == skill) {
						continue;
					}
					if (one.nameHashCode == stopId)
					{
						// Only a skill whose interrupt call returns true is removed; one that
						// returns false keeps running.
						if (one.interrupt (skill.name)) {
							removeSkill (one);
						}
					}
				}
			}
		}

		public void update(float dt)
		{
			// While locked, any addSkill or removeSkill triggered from a skill's update only marks
			// or queues, so the snapshot being walked is not changed by them.
			_updateLocked = true;
			var snapshot = _skills.ToArray;
			bool cleanTodos = false;
			foreach (var one in snapshot) {
				// Only skills in Stay are advanced, but every skill in the snapshot is checked for
				// done.
				if (one.state == SkillState.Stay) {
					one.update (dt);
				}
				if ((one.isDone ()) && (one.state < SkillState.UpdateRemove)) {
					one.state = SkillState.UpdateRemove;
					cleanTodos = true;
				}
			}
			// After the lock drops, marked skills are stopped with autoRemove false and all Remove
			// entries are deleted in one RemoveAll pass.
			_updateLocked = false;
			if (cleanTodos) {
				foreach (var skill in snapshot) {
					if (skill.state == SkillState.UpdateRemove) {
						removeSkill (skill, false);
					}
				}
				_skills.RemoveAll((Skill x) => {
					return x.state == SkillState.Remove;
				});
			}
		}

		public void midUpdate (float dt)
		{
			// Deferred removals are applied before deferred additions, so a queued skill's prevent
			// check does not see skills already marked for removal.
			cleanTodoThings ();
			_skills.update (dt);
		}

		private void cleanTodoThings()
		{
			cleanRemoveTodoThings ();
			cleanAddTodoThings ();
		}

		private void cleanRemoveTodoThings()
		{
			// Under the lock, marked skills stay ToRemove until the next call outside update.
			if (_updateLocked) {
				return;
			}
			bool cleanTodos = false;
			foreach (var one in _skills.ToArray) {
				if (one.state == SkillState.ToRemove) {
					removeSkill (one, false);
					cleanTodos = true;
				}
			}
			if (cleanTodos) {
				_skills.RemoveAll((Skill x) => {
					return x.state == SkillState.Remove;
				});
			}
		}

		private void cleanAddTodoThings()
		{
			if (_updateLocked) {
				return;
			}
			if (_toAdds.Count == 0) {
				return;
			}
			foreach (var one in _toAdds.ToArray) {
				// A queued skill goes through the full add path again; one refused by checkCanRun
				// is simply dropped when the queue is cleared.
				addSkill (one);
			}
			_toAdds.Clear ();
		}

		/// <summary>
		/// Under the lock this only marks the skill. Otherwise it stops only skills whose state
		/// lies strictly between ToAdd and Remove, so a skill is never stopped twice.
		/// </summary>
		private void removeSkill(Skill skill, bool autoRemove = true)
		{
			if (_updateLocked) {
				if (skill.state < SkillState.ToRemove) {
					skill.state = SkillState.ToRemove;
				}
				return;
			}
			if ((skill.state > SkillState.ToAdd) && (skill.state < SkillState.Remove)) {
				skill.state = SkillState.Remove;
				skill.stop ();
				// With autoRemove false the caller deletes Remove entries itself in one pass, as
				// update and cleanRemoveTodoThings do.
				if (autoRemove) {
					_skills.RemoveAll((Skill x) => {
						return x.state == SkillState.Remove;
					});
				}
			}
		}

		/// <summary>
		/// Marks every skill with this tag ToRemove, then applies removal at once unless update is
		/// iterating, in which case midUpdate applies it later.
		/// </summary>
		public void removeSkillByTag(string tag)
		{
			foreach (Skill skill in _skills.ToArray) {
				if (StringConvert.equals (skill.tag, tag)) {
					if (skill.state < SkillState.ToRemove) {
						skill.state = SkillState.ToRemove;
					}
				}
			}
			cleanRemoveTodoThings ();
		}

		public void removeSkillsByTags(HashSet<string> tags)
		{
			foreach (Skill skill in _skills.ToArray) {
				if (tags.Contains (skill.tag)) {
					if (skill.state < SkillState.ToRemove) {
						skill.state = SkillState.ToRemove;
					}
				}
			}
			cleanRemoveTodoThings ();
		}

		/// <summary>
		/// The inverse of removeSkillByTag: every skill whose tag differs is marked, then removed
		/// the same way.
		/// </summary>
		public void removeSkillsExceptTag(string tag)
		{
			foreach (Skill skill in _skills.ToArray) {
				if (StringConvert.equals (skill.tag, tag)) {
					continue;
				}
				if (skill.state < SkillState.ToRemove) {
					skill.state = SkillState.ToRemove;
				}
			}
			cleanRemoveTodoThings ();
		}

		public void removeSkillsExceptTags(HashSet<string> tags)
		{
			foreach (Skill skill in _skills.ToArray) {
				if (tags.Contains (skill.tag)) {
					continue;
				}
				if (skill.state < SkillState.ToRemove) {
					skill.state = SkillState.ToRemove;
				}
			}
			cleanRemoveTodoThings ();
		}

		public void removeAllSkills()
		{
			// Only skills that getAllSkills yields (state Stay and not stopped) are stopped; the
			// rest, including queued ones, are dropped from the lists without a stop call.
			foreach (var skill in getAllSkills ()) {
				skill.stop ();
			}
			_toAdds.Clear ();
			_skills.Clear ();
		}

		public Skill getSkillByTag(string tag)
		{
			foreach (Skill skill in _skills.ToArray) {
				if (StringConvert.equals(skill.tag, tag)) {
					return skill;
				}
			}
			return null;
		}

		/// <summary>
		/// Yields only skills in state Stay that are not stopped, so queued or marked skills
		/// receive no events; after stop nulls _skills it yields nothing.
		/// </summary>
		public IEnumerable<Skill> getAllSkills(bool all = false)
		{
			if (_skills == null) {
				yield break;
			}
			var ss = all ? _skills.ToArray : _skills.Array;
			foreach (Skill skill in ss) {
				if (skill.stopped || skill.state != SkillState.Stay) {
					continue;
				}
				yield return skill;
			}
		}

		/// <summary>
		/// The config entry is looked up by skill name once and cached on the skill. A name with no
		/// entry returns null, which makes the three add checks allow and do nothing.
		/// </summary>
		private SkillConfigObject getSkillInfo(Skill skill)
		{
			var info = skill.skillInfo;
			if (info != null) {
				return info;
			}
			SkillConfigObject skillConfig;
			if (_skillConfig.TryGetValue (skill.name, out skillConfig)) {
				skill.skillInfo = skillConfig;
				return skillConfig;
			}
			return null;
		}

		private int numberOfRunningSkills()
		{
			return _skills.Count;
		}

		public void triggerSkillInterval(string t, string tag, Parameters parameters)
		{
			triggerSkillInterval (t, tag, false, parameters);
		}

		public void triggerSkillInterval(string t, string tag, bool needReset, Parameters parameters)
		{
			triggerSkillInterval (t, tag, needReset, parameters, 0);
		}

		public void triggerSkillInterval(string t, string tag, bool needReset, Parameters parameters, int order)
		{
			triggerSkillInterval (t, tag, needReset, parameters, order, false);
		}

		/// <summary>
		/// With needRemove, tagged skills are removed first. With needReset, an existing skill
		/// carrying the tag has its elapsed time reset and no new skill is made; the cast throws if
		/// that skill is not a SkillInterval. Otherwise a new object of type t is fetched from
		/// DataUtils, initialized, tagged, ordered and added.
		/// </summary>
		public void triggerSkillInterval(string t, string tag, bool needReset, Parameters parameters, int order, bool needRemove)
		{
			if (needRemove) {
				removeSkillByTag (tag);
			}
			if (needReset) {
				var skillInterval = (SkillInterval)getSkillByTag (tag);
				if (skillInterval != null) {
					skillInterval.resetElapsed (parameters);
					return;
				}
			}
			SkillInterval skill = SingletonData<DataUtils>.Instance.getObject<SkillInterval>(t);
			skill.initialize (parameters);
			skill.tag = tag;
			skill.order = order;
			addSkill (skill);
		}

		/// <summary>
		/// Skills are stopped while the lists still exist, then both lists go back to the pool and
		/// are nulled. Afterwards addSkill returns early because enabled is false, and getAllSkills
		/// yields nothing.
		/// </summary>
		public void stop()
		{
			removeAllSkills ();
			unit = null;
			enabled = false;
			SingletonData<DataUtils>.Instance.pushSkill (_skills, true);
			_skills = null;
			SingletonData<DataUtils>.Instance.pushSkill (_toAdds, true);
			_toAdds = null;
		}
	}
}
