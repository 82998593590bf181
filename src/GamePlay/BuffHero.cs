/*
 * A hero-group battle unit whose pre-create, body and fixture steps do nothing, and whose unit
 * data comes from the buff data handler.
 */
using UnityEngine;

namespace GamePlay {
    public class BuffHero : BattleUnit {
        public BuffHero() {}

		public override string unitType {
			get {
				return "BuffHero";
			}
		}

		override protected void Awake() {
			base.Awake();

			group = UnitGroup.Hero;
			sourceGroup = group;
			_animeType = UnitAnimeType.None;

			unitData = BuffDataHandler.Instance.unitData;
		}
		
		override protected void prepareCreate() {
			
		}

		override protected void createBody() {
			
		}

		override protected void createFixture() {
			
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			// Reassigned after the base step so the unit ends in the hero group whatever that step
			// set.
			group = UnitGroup.Hero;
			sourceGroup = group;
		}
	}
}
