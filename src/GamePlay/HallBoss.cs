/*
 * Base for hall bosses. setIndex reads the stage score to decide the Score resource flag. Creation
 * and display loading trigger skills that the config lists. Death and removal are passed to a
 * BossExitObject. Awake sets _needUpdateBloodUI to true; a subclass may clear it, and
 * prepareCreate lets the config key "updateBloodUI" override it. While the flag is set, hurt and
 * cure report health fractions to the battle reward bar, which is started in loadDisplay and
 * stopped in presolveDelete.
 */
using System.Collections.Generic;

namespace GamePlay
{
	public class HallBoss : Boss
	{
		protected bool _needUpdateBloodUI;

		private BossExitObject _exitObject;

		public override void setIndex(int index)
		{
			base.setIndex(index);
			BattleData battleData = (BattleData)baseNode.baseData;
			// The score is looked up by this boss's index and the current time value of the
			// battle.
			BossStageScoreObject enemyScore = battleData.bossTeamData.getEnemyScore(this.index, battleData.timeObj.intValue);
			if (unitData == null || enemyScore == null)
			{
				return;
			}
			BossUnitData bossUnitData = (BossUnitData)unitData;
			float baseValue = enemyScore.baseValue;
			// A zero base value strips the Score flag. A nonzero value sets the flag and stores
			// the score object. For example, a flag already set with baseValue 0 is cleared, and
			// scoreObj is left untouched.
			if (FloatConvert.isZero(baseValue) && (bossUnitData.resourceType & BossResourceType.Score) != 0)
			{
				bossUnitData.resourceType &= ~global::BossResourceType.Score;
			}
			else if (!FloatConvert.isZero(baseValue))
			{
				if ((bossUnitData.resourceType & BossResourceType.Score) == 0)
				{
					bossUnitData.resourceType |= global::BossResourceType.Score;
				}
				bossUnitData.scoreObj = enemyScore;
				if (enemyScore.relyHealth)
				{
					// Score that depends on health turns on score drops.
					otherData.UnitDropScore = true;
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_needUpdateBloodUI = true;
			_exitObject = new BossExitObject(this);
		}

		public override void createNow(Dictionary<string, object> parameters)
		{
			base.createNow(parameters);
			// The boss activates as soon as creation finishes.
			triggerActivate();
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();
			_needUpdateBloodUI = DictionaryConvert.boolValue(_config, "updateBloodUI", _needUpdateBloodUI);
		}

		protected override void createNode()
		{
			base.createNode();
			BossUnitData bossUnitData = (BossUnitData)unitData;
			setAnimeType(bossUnitData.basicObj.animeType, "basePose");
			setAnimeType(string.Empty, "walk");
			loadDisplay("display");
			// The resource display runs only if setIndex or the data left some resource flag set.
			if (bossUnitData != null && bossUnitData.resourceType != BossResourceType.None)
			{
				triggerSkillInterval("ResourceDisplay", global::CommonDefine.ResourceDisplay, true);
			}
			// The boss starts invisible.
			opacity = 0f;
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			needUpdateFixture = true;
			// Each boss skill whose key appears in _config triggers its function, with that config
			// value passed as the skill's dictionary.
			foreach (BossSkillConfigObject createBossSkillConfigObj in global::SingletonData<DataUtils>.Instance.createBossSkillConfigObjs)
			{
				object value;
				if (_config.TryGetValue(createBossSkillConfigObj.key, out value))
				{
					triggerSkillInterval(createBossSkillConfigObj.func, global::CommonDefine.Display, false, value.toDictionary(null));
				}
			}
			initStatData();
		}

		protected override void loadDisplay()
		{
			base.loadDisplay();
			if (_needUpdateBloodUI)
			{
				// This is paired with eventRewardStop in presolveDelete. Both are gated by the
				// same flag.
				battleUI.eventRewardStart();
			}
			triggerStageControl();
			foreach (BossSkillConfigObject loadDisplayBossSkillConfigObj in global::SingletonData<DataUtils>.Instance.loadDisplayBossSkillConfigObjs)
			{
				object value;
				if (_config.TryGetValue(loadDisplayBossSkillConfigObj.key, out value))
				{
					triggerSkillInterval(loadDisplayBossSkillConfigObj.func, global::CommonDefine.Display, false, value.toDictionary(null));
				}
			}
			triggerSkillInterval("DropScoreDisplay", global::CommonDefine.Display);
			loadDisplay("loadDisplay");
			skillManager.loadDisplay();
		}

		protected override void presolveDelete()
		{
			base.presolveDelete();
			if (_needUpdateBloodUI)
			{
				battleUI.eventRewardStop();
			}
			// The exit notification is posted here, before deleteExtraParts clears
			// _exitObject.unit.
			_exitObject.postRemoveNotification();
		}

		protected override void deleteExtraParts()
		{
			// The exit object is unlinked before the base teardown runs.
			_exitObject.unit = null;
			base.deleteExtraParts();
		}

		public override bool hurtWithObj(HurtObj obj)
		{
			if (obj.contact != null)
			{
				string otherColliderName = obj.contact.otherColliderName;
				// Hits on any collider other than the body deal no damage. A bullet that causes
				// such a hit gets an Invalid delete animation.
				if (!StringConvert.equals(otherColliderName, global::Lowercase.Body))
				{
					Bullet bullet = obj.contact.ownUnit as Bullet;
					if (bullet != null)
					{
						bullet.deleteAnimeType = BulletDeleteAnimeType.Invalid;
					}
					return false;
				}
			}
			if (!base.hurtWithObj(obj))
			{
				return false;
			}
			if (_needUpdateBloodUI)
			{
				// The change is reported as a fraction of maxLives, with its sign flipped for
				// hurts. For example, actualChange 50 with maxLives 1000 sends -0.05, while a cure
				// of 50 sends 0.05.
				battleUI.eventRewardChange(obj.actualChange * -1f / maxLives);
			}
			return true;
		}

		public override bool cureWithObj(CureObj obj)
		{
			if (!base.cureWithObj(obj))
			{
				return false;
			}
			if (_needUpdateBloodUI)
			{
				battleUI.eventRewardChange(obj.actualChange / maxLives);
			}
			return true;
		}

		public override void bossDamage(Contact contact)
		{
			base.bossDamage(contact);
		}

		public override void bossDeath()
		{
			base.bossDeath();
			statDeath();
			_exitObject.bossDeath();
		}

		public override void bossDie()
		{
			base.bossDie();
			// The boss is marked for deferred deletion after the base die logic runs.
			deleteLater = true;
		}

		protected override void triggerLivesDisplay()
		{
			string livesDisplaySkill = data.livesDisplaySkill;
			if (_needUpdateBloodUI)
			{
				// When the reward bar shows health, the lives display from the config is replaced
				// with SimpleLivesDisplay.
				livesDisplaySkill = "SimpleLivesDisplay";
			}
			triggerLivesDisplay(livesDisplaySkill);
		}

		public override void triggerDeath()
		{
			// Death, win and fail all first remove every skill except those tagged in
			// BossDeathRemoveSkillsExceptTags.
			skillManager.removeSkillsExceptTags(DataUtils.BossDeathRemoveSkillsExceptTags);
			base.triggerDeath();
		}

		public virtual void triggerWin()
		{
			skillManager.removeSkillsExceptTags(DataUtils.BossDeathRemoveSkillsExceptTags);
			triggerSkillInterval("Win", global::CommonDefine.Display);
		}

		public virtual void triggerFail()
		{
			skillManager.removeSkillsExceptTags(DataUtils.BossDeathRemoveSkillsExceptTags);
			triggerSkillInterval("Fail", global::CommonDefine.Display);
		}
	}
}
