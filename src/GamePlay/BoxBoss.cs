/*
 * A boss variant that never reports itself as an active target and uses minion mass. It caches its
 * spine key on first read. When it dies from damage it turns on all four drop flags before the
 * base suicide. Each of its nine hero, monster and ship contact callbacks disables the physics
 * contact while presolveContactEnemyCount is positive, and then still forwards the contact to the
 * skill manager.
 */
using System.Collections.Generic;

namespace GamePlay
{
	public class BoxBoss : HallBoss
	{
		public override string spineKey
		{
			get
			{
				// A null value means the key is not resolved yet. Once it is set, config changes
				// made later are not picked up.
				if (_spineKey == null)
				{
					// The superBattleBox path walks a nested "spine" config. It takes the first
					// list entry, then that entry's second element as a dictionary, and reads its
					// "key" string. Both indices must exist.
					if (_config.boolValue("superBattleBox"))
					{
						List<object> other = data.getOtherConfig("spine").toList(null);
						List<object> other2 = other[0].toList(null);
						Dictionary<string, object> other3 = other2[1].toDictionary(null);
						_spineKey = other3.stringValue("key");
					}
					else
					{
						_spineKey = data.spineKey;
					}
				}
				return _spineKey;
			}
		}

		protected override float mass
		{
			get
			{
				return global::UnitMass.Minion;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// Turns off the blood bar that HallBoss.Awake switched on. prepareCreate can still
			// turn it back on through the config key "updateBloodUI".
			_needUpdateBloodUI = false;
		}

		public override bool activeTarget()
		{
			return false;
		}

		public override void suicide(bool byDamage)
		{
			// Drops are marked only for deaths caused by damage. When byDamage is false, the flags
			// keep whatever values they already had.
			if (byDamage)
			{
				otherData.UnitDropScore = true;
				otherData.UnitDropGold = true;
				otherData.UnitDropItem = true;
				otherData.UnitDropEnergy = true;
			}
			base.suicide(byDamage);
		}

		public override void presolveContactWithHero(Contact contact)
		{
			// Disabling the contact stops the physical response, but the skill manager still sees
			// every contact.
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.presolveContactWithHero(contact);
		}

		public override void beginContactWithHero(Contact contact)
		{
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.beginContactWithHero(contact);
		}

		public override void endContactWithHero(Contact contact)
		{
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.endContactWithHero(contact);
		}

		public override void presolveContactWithMonster(Contact contact)
		{
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.presolveContactWithMonster(contact);
		}

		public override void beginContactWithMonster(Contact contact)
		{
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.beginContactWithMonster(contact);
		}

		public override void endContactWithMonster(Contact contact)
		{
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.endContactWithMonster(contact);
		}

		public override void presolveContactWithShip(Contact contact)
		{
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.presolveContactWithShip(contact);
		}

		public override void beginContactWithShip(Contact contact)
		{
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.beginContactWithShip(contact);
		}

		public override void endContactWithShip(Contact contact)
		{
			if (presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			skillManager.endContactWithShip(contact);
		}
	}
}
