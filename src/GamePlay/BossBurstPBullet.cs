/*
 * Creates a boss bullet that arcs to a target point along a one-segment Bezier curve. On arrival
 * it splits into a ring of BossBurstCBullet children. arriveTarget only sets a flag and marks the
 * bullet for deletion. The children are spawned later in presolveDelete, and only when that flag
 * is set. The parent builds each child's config from its own "child" section, plus its position,
 * source, skill and "number" → "child" data.
 */
using UnityEngine;
using System.Collections.Generic;
using GamePlay;

namespace GamePlay
{
	public class BossBurstPBullet : BossBullet
	{
		/// <summary>
		/// This is set only by arriveTarget. A bullet removed for any other reason is deleted
		/// without splitting.
		/// </summary>
		private bool _needSplit;
		public BossBurstPBullet ()
		{
		}

		protected override object numberConfig
		{
			get
			{
				// Numbers come from "number" → "parent" → "normal". The result is null when either
				// level is missing.
				Dictionary<string, object> dic = DictionaryConvert.dictionaryValue (DictionaryConvert.dictionaryValue (_config, "number"), "parent");
				if (dic != null)
				{
					return DictionaryConvert.dictionaryValue (dic, "normal");
				}
				return null;
			}
			set
			{
				base.numberConfig = value;
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate ();
			
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_13";
		}
		
		protected override void createNode()
		{
			base.createNode ();
			
			sa.setAnimationForTrack (0, "ammo1", true, 0);
		}

		protected override void createExtraParts()
		{
			base.createExtraParts ();
			
			_checkContactSpaceStrings = null;
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			
			// This builds the Bezier control point. The point is the midpoint of start and target,
			// pushed sideways by half their distance along the start-to-target angle turned by
			// FC.PI_2. The sign of that turn follows tan(rad). Example: start (0,0) and target
			// (4,0) give cv (2,0) and h 2. tan(0) is 0, which is not greater than 0, so the turn
			// is negative.
			Vector3 sv = this.bodyCenter;
			Vector3 sv2 = DictionaryConvert.vector3Value (_config, "targetVec");
			Vector3 cv = (sv + sv2) * 0.5f;
			float h = Vector3.Distance (sv, sv2) * 0.5f;
			List<Vector3> vs = new List<Vector3> ();
			float rad = Vector3Convert.radian (sv, sv2);
			rad += (Mathf.Tan (rad) > 0 ? 1 : -1) * FC.PI_2;
			vs.Add (new Vector3 (cv.x + h * Mathf.Cos (rad), cv.y + h * Mathf.Sin (rad)));
			vs.Add (sv2);
			// The "vs" list holds the control point followed by the end point. The config itself
			// is then used as the only curve segment.
			_config ["vs"] = vs;

			Dictionary<string, object> dic = new Dictionary<string, object> ();
			dic ["curve"] = new List<Dictionary<string, object>> { _config };
			dic ["needRotate"] = true;
			triggerLocus (dic, LocusType.Bezier);
		}

		protected override void presolveDelete ()
		{
			// Splitting happens only after the target was reached.
			if (_needSplit)
			{
				soundManager.addSound ("BossBurstSplit");
				
				Dictionary<string, object> childConfig = DictionaryConvert.dictionaryValue (_config, "child");
				if (childConfig != null)
				{
					// A count of zero or less skips the loop, so no children are made.
					int count = DictionaryConvert.intValue (childConfig, "count");
					
					float startAngle = FloatConvert.toRadian (DictionaryConvert.floatValue (childConfig, "startAngle"));
					// When "enemy" is present, the first child aims at the enemy's damage center
					// and the configured startAngle is ignored.
					if (DictionaryConvert.containsKey (_config, "enemy"))
					{
						Unit enemy = getEnemyByConfig ();
						startAngle = Vector3Convert.radian (damageCenter, enemy.damageCenter);
					}
					
					// Children are spaced evenly around a full turn. For example, a count of 4
					// gives four headings each FC.PIX2/4 apart, starting at startAngle.
					float deltaAngle = FC.PIX2/count;
					for (int i = 0; i < count; i ++) {
						// Each child gets its own dictionary, built from DictionaryConvert.copy of
						// "child", before the per-child keys are written.
						var newChildConfig = DictionaryConvert.copy (childConfig);
						newChildConfig ["point"] = position;
						newChildConfig ["targetRadian"] = startAngle + deltaAngle*i;
						newChildConfig ["sourceUnit"] = sourceUnit;
						newChildConfig ["skillId"] = skillId;
						
						if (DictionaryConvert.containsKey (_config, "number"))
						{
							newChildConfig ["number"] = ObjectConvert.toDictionary (_config ["number"]) ["child"];
						}
						
						if (DictionaryConvert.containsKey (_config, "collisionBox"))
						{
							newChildConfig ["collisionBox"] = _config ["collisionBox"];
						}
						
						newChildConfig ["spineKey"] = "eft_ammo_13";
						newChildConfig ["track"] = "ammo2";
						newChildConfig ["loop"] = true;
						
						// These "spineKey", "track" and "loop" values are the ones that
						// BossBurstCBullet.createNode reads.
						unitMgr.createUnit (UnitGroup.Bullet, "BossBurstCBullet", newChildConfig);
					}
				}
				
				_deleteAnimeType = BulletDeleteAnimeType.Valid;
			}
			
			// The base deletion runs after the children exist, whether or not a split occurred.
			base.presolveDelete ();
		}

		public override void arriveTarget (Skill skill)
		{
			_needSplit = true;
			
			// Deletion is deferred here. The split is done in presolveDelete, which checks
			// _needSplit.
			this.deleteLater = true;
		}
	}
}
