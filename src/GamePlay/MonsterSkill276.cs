/*
 * Runs a looping round object throughout the effect phase and turns its "parabola" bullet entries
 * into parabolic bullets fired from the "shoot" bone. The horizontal span and height of the arc
 * come from the entry's "length" and "distance" values, scaled by the battle space box width and
 * height. The arc heads in the direction the monster faces.
 */
using Hashtable = System.Collections.Hashtable;
using Vector3 = UnityEngine.Vector3;
using Rect = UnityEngine.Rect;
using Mathf = UnityEngine.Mathf;
using Dictionary = System.Collections.Generic.Dictionary<string, object>;

namespace GamePlay
{
	public class MonsterSkill276 : MonsterToHeroSkill
	{
		public MonsterSkill276()
		{
		}

		protected override void playAnimateAction()
		{
			this._effectDelay = 0f;
		}

		protected override void playEffectAction()
		{
			Monster monster = (Monster)this.unit;
			monster.track = MonsterTrack.PetSkill1;
			this._skillDelay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(this._config, "stop", null), "effectTime", 0f);
			// Looping keeps the round object running for the whole effect phase, and updateEffect
			// passes each frame's dt on to it.
			this._roundObject.loop = true;
			this._roundObject.start();
		}

		protected override void updateEffect(float dt)
		{
			base.updateEffect(dt);
			this._roundObject.update(dt);
		}

		private Vector3 bulletFollowPoint()
		{
			Monster monster = (Monster)this.unit;
			return monster.sa.getBonePosition(monster.baseNode, "shoot");
		}

		private void createBullet(Dictionary bulletObj)
		{
			Monster monster = (Monster)this.unit;
			Dictionary bulletConfig = DictionaryConvert.copy<string, object>(bulletObj);
			bulletConfig["nodeFixAngle"] = 0;
			bulletConfig["bodyFixRadian"] = 0;
			Vector3 point = this.bulletFollowPoint();
			bulletConfig["point"] = point;
			bulletConfig["sourceUnit"] = this.unit;
			bulletConfig["skillId"] = this.skillId;
			bulletConfig["spineKey"] = "eft_ammo_73";
			bulletConfig["collisionBox"] = DataUtils.bulletNormalCollisionBox;
			// "number" is copied from the skill config only when it is present there, so otherwise
			// the entry's own value is left in place.
			if (this._config.ContainsKey("number"))
			{
				bulletConfig["number"] = this._config["number"];
			}
			// scaleX divided by its absolute value gives +1 when facing right and -1 when facing
			// left.
			float facing = monster.node.scaleX / Mathf.Abs(monster.node.scaleX);
			BattleData battleData = (BattleData)monster.baseNode.baseData;
			Rect spaceBox = battleData.spaceBox;
			Vector3 startVec = point;
			// Example: length 0.4 and distance 0.2 in a 1000 by 500 space box, starting at x 100
			// and facing right, give a travelLength of 400, a vertex at (300, start y + 100) and a
			// target at (500, start y), so the vertex lies midway and the target is at the
			// starting height.
			float travelLength = DictionaryConvert.floatValue<string, object>(bulletObj, "length", 0f) * spaceBox.width;
			float x = startVec.x + facing * (travelLength * 0.5f);
			float y = startVec.y + DictionaryConvert.floatValue<string, object>(bulletObj, "distance", 0f) * spaceBox.height;
			bulletConfig["radian"] = FC.PI_2;
			bulletConfig["startVec"] = startVec;
			bulletConfig["vertex"] = new Vector3(x, y);
			bulletConfig["targetVec"] = new Vector3(startVec.x + facing * travelLength, startVec.y);
			base.unitMgr.createUnit(UnitGroup.Bullet, "MonsterParabolaBullet", bulletConfig, -1);
		}

		public override void createOtherBullet(Dictionary bulletObj, string key)
		{
			// Any key other than "parabola" is ignored.
			if (key == "parabola")
			{
				this.createBullet(bulletObj);
			}
		}
	}
}
