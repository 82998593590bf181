/*
 * Each update rebuilds a unit's collider as one strip from its damage center to a point on an
 * ellipse with semi-axes a and b, and stretches the node vertically to match.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class SlashChangeShape : ChangeShape
	{
		private float _width;
		private float _a;
		private float _b;
		
		public SlashChangeShape ()
		{
		}
		
		public override void initialize (Dictionary<string,object> parameters)
		{
			base.initialize(parameters);
			_width = parameters.floatValue("width", 0);
			_a = parameters.floatValue("a", 0);
			_b = parameters.floatValue("b", 0);
		}

        public override void update(float dt)
		{
			base.update (dt);

            unit.forceDestroyAllFixtures();
			float radian = unit.radian;
            Vector3 damageCenter = unit.damageCenter;

			float x1 = _a * Mathf.Cos(radian - FC.PI_2)  + damageCenter.x;
			float y1 = _b * Mathf.Sin(radian - FC.PI_2)  + damageCenter.y;
			// Example: a 100, b 50 and unit radian pi give an end point 50 above the center, so r
			// is 50.
			float r = (Vector3.Distance(damageCenter, new Vector3(x1, y1)));
            createFixture(new Vector3(0, r * 0.5f), _width * 0.5f, r * 0.5f);
            unit.node.scaleY = r / unit.node.contentSize.y;
		}
	}
}
