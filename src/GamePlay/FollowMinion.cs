/*
 * Spawns extra boss waves while a boss lives, both by health thresholds checked each update and by
 * named skills beginning or ending. Each trigger looks up a wave id's extra config in the boss
 * team data and hands it to ruleMgr.createBoss.
 */
namespace GamePlay
{
	using System;
	using System.Collections.Generic;
	
	internal class FollowMinionObject
	{
		public FollowMinionObject()
		{
		}

		public float rate;

		public string waveId;
	}

	public class FollowMinion : SkillInterval
	{
		public FollowMinion() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_config = parameters;
			_healthObjs = new List<FollowMinionObject>();
			if ((_config.ContainsKey("health"))) {
				List<object> healthConfigs = _config["health"].toList(null);
				foreach (Dictionary<string, object> config in healthConfigs) {
					FollowMinionObject healthObj = new FollowMinionObject();
					healthObj.waveId = config.stringValue("waveId", null);
					healthObj.rate = config.floatValue("rate");
					_healthObjs.Add(healthObj);
				}
				// Thresholds are kept in ascending rate order so update finds the lowest one above
				// the current health rate.
				_healthObjs.Sort(delegate(FollowMinionObject x, FollowMinionObject y) {
					return x.rate.CompareTo(y.rate);
				});
			}
			Dictionary<string, object> skillConfig = _config.dictionaryValue("skill");
			_startObjs = skillConfig.listValue("start");
			_stopObjs = skillConfig.listValue("stop");
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
		}

		public override void update(float dt)
		{
			base.update(dt);
			if ((0 == _healthObjs.Count)) {
				return;
			}
			string waveId = null;
			// Health rate compared against the thresholds; a threshold exactly equal to it does
			// not fire.
			float rate = unit.currentLives / unit.maxLives;
			foreach (FollowMinionObject healthObj in _healthObjs) {
				if ((rate < healthObj.rate)) {
					waveId = healthObj.waveId;
					break;
				}
			}
			// Every threshold above the rate is dropped, so a big drop fires only the lowest
			// crossed wave: with 0.3 and 0.6 and health falling from 1 to 0.2, only the 0.3 wave
			// spawns and both are removed.
			if ((waveId != null)) {
				_healthObjs.RemoveAll(delegate(FollowMinionObject x) {
					return x.rate > rate;
				});
				this.createMinion(waveId);
			}
		}

		public override void stop()
		{
			base.stop();
		}

		public override bool isDone()
		{
			// Never finishes by itself; it runs until something stops it.
			return false;
		}

		public override void skillBegin(UnitSkillNameObject obj)
		{
			base.skillBegin(obj);
			this.skillTrigger(_startObjs, obj.actualSkillName);
		}

		public override void skillEnd(UnitSkillNameObject obj)
		{
			base.skillEnd(obj);
			this.skillTrigger(_stopObjs, obj.actualSkillName);
		}

		private void skillTrigger(List<object> triggerConfigs, string skillName)
		{
			if ((triggerConfigs == null)) {
				return;
			}
			// Only the first entry whose name equals the actual skill name fires.
			object matched = triggerConfigs.Find(delegate(object entry) {
				Dictionary<string, object> config = entry.toDictionary(null);
				string name = config.stringValue("name", null);
				return (name == skillName);
			});
			if ((matched != null)) {
				Dictionary<string, object> config = matched.toDictionary(null);
				string waveId = config.stringValue("waveId", null);
				this.createMinion(waveId);
			}
		}

		private void createMinion(string waveId)
		{
			BattleData baseData = unit.baseNode.baseData as BattleData;
			Dictionary<string, object> data = baseData.bossTeamData.getExtraConfig(waveId);
			// The wave config is passed wrapped under a "config" key.
			Dictionary<string, object> config = new Dictionary<string, object>{
				{
					"config",
					data
				}
			};
			ruleMgr.createBoss(config);
		}

		private Dictionary<string, object> _config;

		private List<FollowMinionObject> _healthObjs;

		private List<object> _startObjs;

		private List<object> _stopObjs;
	}
}
