/*
 * Adds a horizontal flip to the bone-following effect so that it faces the same way as heroNode.
 */
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class HeroGunFireNode:GunFireNode
	{
		public UnitNode heroNode;
		public HeroGunFireNode ()
		{
		}

		protected override void locateGunFire(){
			base.locateGunFire();

			if(!visible){
				return;
			}

			UnitNode hero = heroNode;
			if(hero == null){
				return;
			}

			// Abs(x)/x keeps only the sign, so a hero scaleX of -0.8 gives -1 and 1.2 gives 1.
			this.scaleX = Mathf.Abs(hero.scaleX)/hero.scaleX;
		}

		public override void onDisable ()
		{

			heroNode = null;

			base.onDisable ();
		}
	}
}
