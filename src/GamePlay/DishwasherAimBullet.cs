/*
 * Creates a boss projectile that runs two independent timers in update. One is an animation phase:
 * a looping intro plays for one animation length, then a second loop plays upright. The other is a
 * movement phase: the bullet follows a line locus until arriveTarget, then stays for "stayTime"
 * before being marked for deletion. Touching a hero, or a monster's hero, applies a deceleration
 * instead of base damage. Deletion plays a final non-looping animation before the node is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using GamePlay;

/// <summary>
/// Animate1 loops "ammo1" for one animation duration. Animate2 then loops "ammo2".
/// </summary>
public enum DishwasherAimBulletAnimeStatus
{
	Animate1,
	Animate2
}

/// <summary>
/// Move follows a line locus. Stay holds position until "stayTime" elapses.
/// </summary>
public enum DishwasherAimBulletStatus
{
	Move,
	Stay
}

namespace GamePlay
{
	public class DishwasherAimBullet : BossBullet
	{
		private float _currentAnimeDelay;
		private float _animeDelay;
		
		private float _currentDelay;
		private float _delay;
		private DishwasherAimBulletAnimeStatus _animeStatus;
		private DishwasherAimBulletStatus _status;
		
		public DishwasherAimBullet ()
		{
		}
		
		
		/// <summary>
		/// Each assignment resets the animation timer. Only Animate1 sets _animeDelay, taken from
		/// the length of the "ammo1" animation.
		/// </summary>
		private DishwasherAimBulletAnimeStatus animeStatus
		{
			get { return _animeStatus; }
			set
			{
				_animeStatus = value;
				_currentAnimeDelay = 0;
				
				if (_animeStatus == DishwasherAimBulletAnimeStatus.Animate1)
				{
					var ts = sa.setAnimationForTrack (0, "ammo1", true, 0);
					
					_animeDelay = ts.Animation.Duration;
				}
				
				else if (_animeStatus == DishwasherAimBulletAnimeStatus.Animate2)
				{
					sa.setAnimationForTrack (0, "ammo2", true, 0);
					
					// Angle fixing is turned off and the node is rotated back to 0, so the second
					// loop plays without following the path direction.
					_fixAngleType = FixAngleType.None;
					node.rotateTo (0, 1);
				}
			}
		}
		
		
		/// <summary>
		/// Each assignment resets the stay timer. This setter starts the line locus for Move, or
		/// cancels it and loads "stayTime" for Stay.
		/// </summary>
		private DishwasherAimBulletStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
				_currentDelay = 0;
				
				if (_status == DishwasherAimBulletStatus.Move)
				{
					triggerLocus (_config, LocusType.Line);
				}
				
				else if (_status == DishwasherAimBulletStatus.Stay)
				{
					removeFixNextFuncLocus ();
					_delay = DictionaryConvert.floatValue (_config, "stayTime");
				}
			}
		}
		
		protected override void prepareCreate()
		{
			base.prepareCreate ();
			
			this._animeType = UnitAnimeType.Skeleton;
			this._animeSkeletonName = "eft_ammo_92";
			this._checkContactSpaceStrings = null;
			this._deleteAnimeType = BulletDeleteAnimeType.Valid;
			this._needUpdateFixture = true;
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();
			
			// Both phases are started after base.createExtraParts. Their setters use sa and the
			// locus helpers.
			animeStatus = DishwasherAimBulletAnimeStatus.Animate1;
			status = DishwasherAimBulletStatus.Move;
		}
		
		protected override void createNode()
		{
			base.createNode ();
			
			if (DictionaryConvert.containsKey (_config, "radius"))
			{
				// The scale is the configured radius divided by 2.5. For example, a radius of 5
				// gives a scale of 2. Without "radius" the scale is left unchanged.
				this.scale = DictionaryConvert.floatValue (_config, "radius") / 2.5f;
			}
		}
		
		protected override void presolveDelete ()
		{
			// The base runs first. The node-deletion flag is cleared after it, so the node stays
			// alive while "ammo3" plays.
			base.presolveDelete ();
			
			//由delete中的removeFromParent进行统一的删除
			this._needDeleteNode = false;
			
			var ts = sa.setAnimationForTrack (0, "ammo3", false, 0);
			// The node is removed once the "ammo3" animation has had its full duration.
			node.runRemoveAction (ts.Animation.Duration);
		}
		
		public override void update(float dt)
		{
			base.update (dt);
			
			// Both timers advance on every frame independently. Animate2 and Move have no timer of
			// their own.
			if (_animeStatus == DishwasherAimBulletAnimeStatus.Animate1)
			{
				_currentAnimeDelay += dt;
				if (_currentAnimeDelay >= _animeDelay)
				{
					animeStatus = DishwasherAimBulletAnimeStatus.Animate2;
				}
			}
			
			if (_status == DishwasherAimBulletStatus.Stay)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					// Once the stay time has passed, deleteLater is set again on every later
					// frame.
					this.deleteLater = true;
				}
			}
		}
		
		/// <summary>
		/// Reaching the target ends movement and starts the stay countdown.
		/// </summary>
		public override void arriveTarget (Skill skill)
		{
			status = DishwasherAimBulletStatus.Stay;
		}
		
		/// <summary>
		/// This override never calls the base. Contact therefore only slows a hero for "duration"
		/// seconds (default 3). A monster redirects the effect to its hero, and any other group is
		/// ignored.
		/// </summary>
		public override void triggerTargetDamageByContact (Unit unit, Contact contact)
		{
			Unit targetUnit = null;
			if (unit.group == UnitGroup.Hero)
			{
				targetUnit = unit;
			}
			else if (unit.group == UnitGroup.Monster)
			{
				var monster = (Monster)unit;
				targetUnit = monster.hero;
			}
			else
			{
				return ;
			}
			
			float duration = DictionaryConvert.floatValue (_config, "duration", 3);
			var hero = (Hero)targetUnit;
			hero.triggerDecelerate (new Dictionary<string, object> {
				{ "duration" , duration }
			});
			
		}

		/// <summary>
		/// Contacts with a unit whose runtime type name is "HeroDecelerateBullet" are dropped
		/// before the base handling.
		/// </summary>
		public override void beginContactBySingle(Contact contact)
		{
			var typeName = contact.otherUnit.GetType().Name;

			if (typeName == "HeroDecelerateBullet") {
				return ;
			}
			
			base.beginContactBySingle (contact);
		}
	}
}
