/*
 * Base for the witch's circling bullets. It records the spawn center, the turning speed and the
 * starting angle, starts a smoke particle effect on the battle back node, and each frame checks
 * whether the bullet has left leaveBox. Bullets of one group share an associatedUnits list, and
 * the whole group is deleted together only once every member reports that it has left.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MiredWitchBullet : BossBullet
	{
		protected float _currentDelay;
		protected float _delay;
		protected float _startRadius;
		protected float _targetRadius;
		protected float _currentRadius;
		protected float _diffRadius;
		protected bool _isLeaveBox;
		List<MiredWitchBullet> _associatedUnits;
		/// <summary>
		/// The other members of the group read this flag. Each bullet refreshes its own flag in its
		/// update, so a peer's value may still be from the previous frame, depending on update
		/// order.
		/// </summary>
		public bool isLeaveBox;
		protected Vector3 _startPoint;
		protected float _angleSpeed;

		public List<MiredWitchBullet> associatedUnits
		{
			set { _associatedUnits = value; }
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();

			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_77";

			_needUpdateFixture = false;
		}

		protected override void createNode()
		{
			base.createNode();
			sa.setAnimationForTrack(0, "ammo1", true);
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			_checkContactSpaceStrings = null;
			// This is the center the subclasses orbit around, taken once the body exists.
			_startPoint = bodyCenter;
			_angleSpeed = DictionaryConvert.floatValue(_config, "rotateSpeed");
			rotation = FloatConvert.toAngle(DictionaryConvert.floatValue(_config, "startRadian"));
			var paticleData = new Dictionary<string, object>();
			paticleData["bone"] = "root";
			paticleData["hasParticle"] = true;
			paticleData["name"] = "eft_smoke_14.plist";
			paticleData["fixRotation"] = false;
			paticleData["positionType"] = 0;
			paticleData["parentNode"] = baseNode.getChild(ShowTag.BattleBackAnimateNode, false);
			var trigger = new TriggerSkillParamsObject();
			trigger.className = "HeroParticleDisplay";
			trigger.tag = CommonDefine.NinjaSmokeDisplay;
			trigger.parameters = paticleData;
			triggerFixNextFuncSkill(trigger);
		}

		public override void update(float dt)
		{
			base.update(dt);
			checkLeaveBox();
		}

		protected override void deleteExtraParts()
		{
			_associatedUnits = null;
			base.deleteExtraParts();
		}

		protected void checkLeaveBox()
		{
			if (deleteLater)
			{
				return;
			}
			isLeaveBox = !leaveBox.Contains(bodyCenter);
			bool deleteAll = true;
			// Any member still inside the box keeps the whole group alive.
			foreach (var unit in _associatedUnits)
			{
				if (unit.isLeaveBox)
				{
					continue;
				}
				deleteAll = false;
				break;
			}

			if (deleteAll)
			{
				foreach (var unit in _associatedUnits)
				{
					unit.deleteLater = true;
				}
				// Clearing the shared list means later checks by the other members loop over
				// nothing and mark no one a second time.
				_associatedUnits.Clear();
			}
		}
	}
}
