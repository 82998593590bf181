/*
 * Starts boss skills by class name and tag, mostly through triggerSkillInterval with a config
 * dictionary. The chase-family triggers share one resolver, triggerChase. It picks the skill class
 * from per-stage other config, then from the chase manager's current config, and otherwise keeps
 * the default name. The resolver then starts the skill either as a common skill or as an interval
 * skill.
 */
using System.Collections.Generic;
using DG.Tweening;

namespace GamePlay {
	public partial class Boss {
		public void triggerActivate() {
			var unitData = (BossUnitData)this.unitData;
			var data = this.data;
			
			// Uses the activation class from the boss data together with the config from the unit
			// data.
			triggerSkillInterval(data.activateObj.className, CommonDefine.Activate, false, unitData.activateObj.config);
		}
		
		public void triggerCounter() {
			counterMgr.triggerCounter();
		}
		
		public void triggerDull() {
			triggerSkillInterval("Dull", CommonDefine.Dull, true, counterMgr.getDullParams());
		}
		
		//dying
		public virtual void triggerDeath() {
			triggerSkillInterval(BossSkill.DeathName, CommonDefine.Death, false, null);
		}
		
		public void triggerBloodDisplay() {
			// Resource, weapon and distant bosses get no blood display.
			if(data.isResource || data.isWeapon || data.isDistant) {
				return;
			}
			triggerSkillInterval(BossSkill.BloodDisplayName, CommonDefine.BloodDisplay, false, null);
		}
		
		public void triggerChase() {
			chaseMgr.triggerSkill();
		}
		public virtual void triggerPrepareChase() {
			// Every chase-family trigger below passes the Transform tag; only the three-argument
			// overload defaults to the Chase tag.
			triggerChase(BossSkill.PrepareChaseName, false, Lowercase.PrepareChase, CommonDefine.Transform);
		}
		public virtual void triggerTransformChase() {
			triggerChase(BossSkill.TransformChaseName, false, Lowercase.TransformChase, CommonDefine.Transform);
		}
		public virtual void triggerTransform() {
			triggerChase(BossSkill.TransformName, false, CCD.Str_Transform, CommonDefine.Transform);
		}
		public virtual void triggerRetransform() {
			triggerChase(BossSkill.RetransformName, false, CCD.Str_RetransForm, CommonDefine.Transform);
		}
		public virtual void triggerRetransformChase() {
			triggerChase(BossSkill.RetransformChaseName, false, Lowercase.RetransformChase, CommonDefine.Transform);
		}
		public virtual void triggerStageChase() {
			triggerChase(BossSkill.StageChaseName, true, CCD.Str_Chase, CommonDefine.Transform);
		}
		public void triggerChase(string className, bool isCommonSkill, string chase) {
			triggerChase(className, isCommonSkill, chase, CommonDefine.Chase);
		}
		public void triggerChase(string className, bool isCommonSkill, string chase, string tag) {
			// The chase manager's current config is only a fallback; it is consulted when no
			// per-stage entry exists and chase is the plain chase name.
			var otherConfig = chaseMgr.getCurrentChaseConfig();
			
			// Looks up config[chase][stageString][chase]. For stage 2 this is the stage "2" entry
			// under the chase key, whose "class" and common-skill flag override the arguments.
			var boss_config = ObjectConvert.toDictionary(data.getOtherConfig(chase));
			var boss_stage_config = DictionaryConvert.dictionaryValue(boss_config, stageString);
			var boss_stage_chase_config = DictionaryConvert.dictionaryValue(boss_stage_config, chase);
			if(boss_stage_chase_config != null) {
				className = DictionaryConvert.stringValue(boss_stage_chase_config, "class");
				isCommonSkill = DictionaryConvert.boolValue(boss_stage_chase_config, CommonDefine.isCommonSkill);
			}
			
			else
			if(chase == Lowercase.Chase) {
				var tempClassName = otherConfig.className;
				if(tempClassName != null) {
					className = tempClassName;
					isCommonSkill = otherConfig.isCommonSkill;
				}
			}
			
			var unitSkillConfig = chaseMgr.getChaseParams();
			var parameters = unitSkillConfig.parameters;
			// The first entry of the chase manager's parameters becomes the skill's parameter
			// dictionary.
			var dic = ObjectConvert.toDictionary(parameters[0]);
			
			// Common skills receive the class name and tag inside that dictionary and are started
			// from the whole unit skill config. Other skills get the dictionary directly as their
			// interval config.
			if(isCommonSkill) {
				dic[CommonDefine.className] = className;
				dic[CommonDefine.tag] = tag;
				triggerCommonSkill(unitSkillConfig);
			} else {
				triggerSkillInterval(className, tag, false, dic);
			}
		}
		
		protected virtual void triggerLivesDisplay() {
			triggerLivesDisplay(data.livesDisplaySkill);
		}
		public void triggerLivesDisplay(string livesDisplayClass) {
			// Resource and distant bosses skip the lives display; weapons still get one, unlike
			// the blood display.
			if(data.isResource || data.isDistant) {
				return;
			}
			var displayObj = new UnitLivesDisplayObject();
			// The display starts full: current and max lives are both set to maxLives.
			displayObj.lives = maxLives;
			displayObj.maxLives = maxLives;
			var unitSkillConfig = new Dictionary<string, object>();
			unitSkillConfig[CCD.Str_Obj] = displayObj;
			
			triggerSkillInterval(livesDisplayClass, CommonDefine.LivesDisplay, true, unitSkillConfig);
		}
		
		public void triggerStageControl() {
			triggerSkillInterval(BossSkill.StageControlName, CommonDefine.StageControl, true, config);
		}
	}
}
