/*
 * Creates a boss bullet that deals continuous damage through a circular collider. The collider's
 * radius comes from the config "radius" converted with FloatConvert.toMP. The bullet has no
 * contact-space filter and survives for 0.1.
 */
using UnityEngine;
using GamePlay;

namespace GamePlay
{
	public class BossAreaBullet : BossBullet
	{
		public BossAreaBullet ()
		{
		}
		
		protected override void createNode()
		{
			base.createNode ();
		}
		
		protected override void createFixture()
		{
			// The radius in the config is converted with FloatConvert.toMP before the circle is
			// built.
			float r = FloatConvert.toMP (DictionaryConvert.floatValue (_config, "radius"));
			
			CircleCollider2DShape cs = new CircleCollider2DShape (r);
			createFixture (cs);
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();
			
			_damageObject.damageType = DamageType.Continue;
			_checkContactSpaceStrings = null;
			
			triggerSurvive (0.1f);
		}
	}
}
