/*
 * Creates the child bullet that BossBurstPBullet spawns when it splits. It plays a skeleton
 * animation whose track and loop flag come from the config, then flies in a straight line.
 */
using UnityEngine;
using System.Collections.Generic;
using GamePlay;

namespace GamePlay
{
	public class BossBurstCBullet : BossBullet
	{
		public BossBurstCBullet ()
		{
		}
		
		protected override object numberConfig
		{
			get
			{
				// Numbers come from "number" → "normal". The result is null when "number" is
				// absent. A spawned child receives the parent's "number" → "child" as its
				// "number", so it reads "child" → "normal".
				Dictionary<string, object> dic = DictionaryConvert.dictionaryValue (_config, "number");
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
		}
		
		protected override void createNode()
		{
			base.createNode ();
			
			// The "track" key is read directly, not through a default-returning helper, so the
			// config must provide it. BossBurstPBullet sets it to "ammo2".
			sa.setAnimationForTrack (0, ObjectConvert.toString (_config ["track"]), DictionaryConvert.boolValue (_config, "loop"), 0);
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();
			
			// The whole config is passed to the line locus, so the child's "targetRadian" sets its
			// heading.
			triggerLocus (config, LocusType.Line);
		}
	}
}
