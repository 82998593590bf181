/*
 * Shared base for the shadow dragon skills. It keeps the list and count of minions created through
 * call bullets, plays one shot sound for each round batch that contains a shot bullet, and maps a
 * shot bullet's relative y into the battle area.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class ShadowDragonSkill : StageCounter
	{
		protected List<Unit> _minions;
		protected int _minionCount;
		
		public ShadowDragonSkill () : base() {}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_minions = new List<Unit>();
		}
		
		#region bullet
		
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			if (key == "call") {
				createCall(bulletObj);
			}
		}
		
		public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
		{
			base.roundCreateBullet(bulletObjs, roundObject);

			bool haveShoot = false;
			// Each batch entry is a tag looked up in the config's bullet table, and one sound
			// plays even when several entries are shots.
			foreach (string tag in bulletObjs) {
				Dictionary<string, object> bulletObj = _config.dictionaryValue("bullet").dictionaryValue(tag);
				string type = bulletObj.stringValue("type");
				if (type == "shot") {
					haveShoot = true;
				}
			}
			if (haveShoot) {
				soundManager.addSound("BossCounterShadowDragonShoot");
			}
		}
		
		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["className"] = "ShadowDragonShotBullet";
			
			if (!parameters.ContainsKey("y")) {
				return;
			}
			float y = parameters["y"].toFloat();
			Vector3 point = parameters.vector3Value("point");
			
			BattleData data = (BattleData)unit.baseNode.baseData;
			Rect spaceBox = data.spaceBox;
			
			// y is a fraction of the space box height: with y 0.5, height 600 and box y 100, the
			// bullet is placed at 400, and x is kept.
			parameters["point"] = new Vector3(point.x, y * spaceBox.height + spaceBox.y);
		}
		
		private void createCall(Dictionary<string, object> bulletObj)
		{
			soundManager.addSound("BossCounterShadowDragonBatAppear");
			// The counter is passed by ref so the creation step can raise it.
			createCall(bulletObj, ref _minionCount, _minions);
		}
		
		#endregion
	}
}
